/*
 * Provides localized component-model metadata and an object that holds export settings. The three
 * attribute classes look up their display name, description or category text in the resource
 * manager by key, using Properties.Resources.Culture. EnumConverter2 maps enum values to and from
 * the display names found on their fields. SapfirFeaOptions holds tolerance, section, load and
 * norm settings, with their defaults in its fields. Its properties carry these attributes for
 * property-grid style editors, and most setters silently keep the old value when given one outside
 * the allowed range.
 */
using System;
using System.Reflection;
using System.ComponentModel;

using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace RalriZo
{
    /// <summary>
    /// DisplayName атрибут для локализированных отображаемых имен.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DisplayName2Attribute : DisplayNameAttribute
    {
        /// <summary>
        /// The resource key is resolved when the attribute instance is created, using whatever
        /// Properties.Resources.Culture is set at that moment.
        /// </summary>
        public DisplayName2Attribute(string strKey)
            :
            base(Properties.Resources.ResourceManager.GetString(strKey,
            Properties.Resources.Culture))
        {}
    }

    /// <summary>
    /// Description атрибут для локализированных описаний.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Event)]
    public class Description2Attribute : DescriptionAttribute
    {
        public Description2Attribute(string strKey)
            :
            base(Properties.Resources.ResourceManager.GetString(strKey,
            Properties.Resources.Culture))
        { }
    }

    /// <summary>
    /// Category атрибут для локализированных названий категорий.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Event)]
    public class Category2Attribute : CategoryAttribute
    {
        /// <summary>
        /// Like the other two attributes, it passes the localized text to its base class rather
        /// than the key, so the key itself is not kept.
        /// </summary>
        public Category2Attribute(string strKey)
            :
            base(Properties.Resources.ResourceManager.GetString(strKey,
            Properties.Resources.Culture))
        { }
    }

    /// <summary>
    /// Конвертер для поддержки локализации перечислений.
    /// </summary>
    class EnumConverter2 : EnumConverter
    {
        /// <summary>
        /// The enum type is kept so that the conversions can reflect over its fields.
        /// </summary>
        private Type m_enumType;

        /// <summary>
        /// .Ctor.
        /// </summary>
        public EnumConverter2(Type AType)
            : base(AType)
        {
            m_enumType = AType;
        }

        public override bool CanConvertTo(ITypeDescriptorContext Context, Type AType)
        {            
            // Only conversion to string is allowed; that is the form an editor displays and later
            // reads back through ConvertFrom.
            return (AType == typeof(string));
        }

        public override object ConvertTo(ITypeDescriptorContext Context,
            System.Globalization.CultureInfo Culture, object Value, Type AType)
        {
            // The value's field is found by name, and its DisplayNameAttribute, including the
            // DisplayName2 subclass, supplies the text; a field without one falls back to the
            // plain enum name.
            System.Reflection.FieldInfo fi = m_enumType.GetField(Enum.GetName(m_enumType, Value));
            DisplayNameAttribute dna = (DisplayNameAttribute)Attribute.GetCustomAttribute(
                fi, typeof(DisplayNameAttribute));

            if (dna != null)
                return dna.DisplayName;
            else
                return Value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext Context, Type SrcType)
        {
            // Only string input is accepted, which matches ConvertTo.
            return (SrcType == typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext Context, 
            System.Globalization.CultureInfo Culture, object Value)
        {
            // Every field is checked for a display name equal to the text, so a localized label
            // converts back to its member; when none matches, the text is parsed as a member name,
            // and Enum.Parse throws if that fails too.
            foreach (System.Reflection.FieldInfo fi in m_enumType.GetFields())
            {
                DisplayNameAttribute dna = (DisplayNameAttribute)Attribute.GetCustomAttribute(
                    fi, typeof(DisplayNameAttribute));
                if ((dna != null) && ((string)Value == dna.DisplayName))
                    return Enum.Parse(m_enumType, fi.Name);
            }
            return Enum.Parse(m_enumType, (string)Value);
        }
    }

    /// <summary>
    /// Configuration settings for exporting data to SAPFIR.
    /// </summary>
    class SapfirFeaOptions
    {
        #region Поля
        /// <summary>
        /// Tolerance defaults for the equivalencing tab; each one changes only through its
        /// range-checked property.
        /// </summary>
        double m_fEpsIsc = 10; 
        double m_fEpsAng = 2;         
        double m_fStepAppr = 500;     
        double m_fEpsCoinc = 10;      
        double m_fEpsUnion = 10;      
        DoIsc m_eIscMethod = DoIsc.kAxesEps;

        /// <summary>
        /// Section defaults: no bar lengthening, a 30 degree threshold, axis refinement on and
        /// plate refinement off.
        /// </summary>
        double m_fDLenthenBar = 0;          
        double m_fArbAng = 30;              
        bool m_bArbAxes = true;               
        bool m_bArbBars = false;              
        IscParlBars m_eIscParlBars = IscParlBars.kRigidParlBars; 
        double m_fIscBarR = 3;

        /// <summary>
        /// Load defaults; m_iRcNorms starts at 8, inside its allowed range of 0 to 1000.
        /// </summary>
        double m_fLoadDiscr = 200;
        double m_fLoadR = 50;         
        double m_fLoadRm = 100;       
        double m_fLoadL = 250;        
        int m_iRcNorms = 8;           
        bool m_bPassDefMats = false;
        #endregion
                
        #region Настройки вкладки - ЭКВИВАЛЕНТИРОВАНИЕ
        /// <summary>
        /// Погрешность поиска примыканий.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_EPS_ISC")]
        [Description2("SETT_DESCR_EPS_ISC")]
        [Category2("SETT_NAME_EPS")]
        public double fEpsIsc
        {
            // The stored value always lies in the accepted range, since the field default does and
            // the setter rejects anything else.
            get { return m_fEpsIsc; }
            set 
            {                 
                // Values outside 0 to 10000 are ignored without error, e.g. setting -1 keeps the
                // previous 10.
                if (value >= 0 && value <= 10000) 
                    m_fEpsIsc = value;
            }
        }

        /// <summary>
        /// Угол между параллельными осевыми линиями.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_EPS_ANG")]
        [Description2("SETT_DESCR_EPS_ANG")]
        [Category2("SETT_NAME_EPS")]
        public double fEpsAng
        {
            get { return m_fEpsAng; }
            set 
            {
                // The angle is accepted only from 0 to 90, e.g. 120 is dropped and the value stays
                // 2.
                if (value >= 0 && value <= 90) 
                    m_fEpsAng = value;
            }
        }      

        /// <summary>
        /// Минимальное членение наклонного элемента.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [DisplayName2("SETT_NAME_STEP_APPR")]
        [Description2("SETT_DESCR_STEP_APPR")]
        [Category2("SETT_NAME_EPS")]
        public double fStepAppr
        {
            get { return m_fStepAppr; }
            set 
            {
                // Browsable(false) hides this property from the editor, but code can still set it
                // anywhere from 10 to 100000.
                if (value >= 10 && value <= 100000) 
                    m_fStepAppr = value;
            }
        }

        /// <summary>
        /// Погрешность точечного примыкания стержневых элементов.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_EPS_COINC")]
        [Description2("SETT_DESCR_EPS_COINC")]
        [Category2("SETT_NAME_EPS")]
        public double fEpsCoinc
        {
            get { return m_fEpsCoinc; }
            set 
            {
                // The lower bound is 0.01 rather than 0, so a zero coincidence tolerance is
                // refused.
                if (value >= 0.01 && value <= 10000) 
                    m_fEpsCoinc = value;
            }
        }

        /// <summary>
        /// Погрешность преобразования осевых линий поверхностных и объемных элементов.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_EPS_UNION")]
        [Description2("SETT_DESCR_EPS_UNION")]
        [Category2("SETT_NAME_EPS")]
        public double fEpsUnion
        {
            get { return m_fEpsUnion; }
            set 
            {
                // Like fEpsIsc, this accepts 0 to 10000 with a default of 10; 0 is allowed here,
                // although fEpsCoinc forbids it.
                if (value >= 0 && value <= 10000) 
                    m_fEpsUnion = value;
            }
        }
        #endregion

        #region Настройки вкладки - Эквивалентное расчетное сечение
        /// <summary>
        /// Алгоритм формирования эквивалентных сечений.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_ISC_METHOD")]
        [Description2("SETT_DESCR_ISC_METHOD")]
        [Category2("SETT_NAME_ISC")]
        [TypeConverter(typeof(EnumConverter2))]
        public DoIsc eIscMethod
        {
            get { return m_eIscMethod; }
            set
            {
                // The range is checked on the underlying number, 0 to 5, so any value cast into
                // that range is accepted, even one for which DoIsc names no member.
                if (value >= 0 && value <= (DoIsc)5) 
                    m_eIscMethod = value;
            }
        }

        /// <summary>
        /// Удлинение сеченного стержня.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_ISC_BARLTN")]
        [Description2("SETT_DESCR_ISC_BARLTN")]
        [Category2("SETT_NAME_ISC")]
        public double fDLenthenBar
        {
            get { return m_fDLenthenBar; }
            set 
             {
                 // The upper bound is exclusive here, so exactly 10000 is rejected while 0 is
                 // allowed.
                 if (value >= 0 && value < 10000) 
                     m_fDLenthenBar = value;
             }
        }

        /// <summary>
        /// Пороговый угол для уточнения осей в узлах.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_ISC_ARB_ANG")]
        [Description2("SETT_DESCR_ISC_ARB_ANG")]
        [Category2("SETT_NAME_ISC")]
        public double fArbAng
        {
            get { return m_fArbAng; }
            set 
            {
                // The threshold angle is limited to 10 to 90, e.g. 5 is ignored and 30 stays.
                if (value >= 10 && value <= 90) 
                    m_fArbAng = value;
            }
        }

        /// <summary>
        /// Возможность уточнения осей в узлах.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_ISC_ARB_AXES")]
        [Description2("SETT_DESCR_ISC_ARB_AXES")]
        [Category2("SETT_NAME_ISC")]
        public bool bArbAxes
        {
            get { return m_bArbAxes; }
            // The boolean switches have no check, and any value is stored.
            set { m_bArbAxes = value; }
        }

        /// <summary>
        /// Возможность уточнения осей пластин, прилегающих к стержням.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_ISC_ARB_BARS")]
        [Description2("SETT_DESCR_ISC_ARB_BARS")]
        [Category2("SETT_NAME_ISC")]
        public bool bArbBars
        {
            get { return m_bArbBars; }
            set { m_bArbBars = value; }
        }

        /// <summary>
        /// Учет жесткой вставки.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_ISC_PARL_BARS")]
        [Description2("SETT_DESCR_ISC_PARL_BARS")]
        [Category2("SETT_NAME_ISC")]
        [TypeConverter(typeof(EnumConverter2))]
        public IscParlBars eIscParlBars
        {
            get { return m_eIscParlBars; }
            set
            {
                // Accepted underlying values are 0 to 2; the default is kRigidParlBars.
                if (value >= 0 && value <= (IscParlBars)2) 
                    m_eIscParlBars = value;
            }
        }

        /// <summary>
        /// Радиус жестких стержней, учитывающих жесткую вставку.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_ISC_BAR_R")]
        [Description2("SETT_DESCR_ISC_BAR_R")]
        [Category2("SETT_NAME_ISC")]
        public double fIscBarR
        {
            get { return m_fIscBarR; }
            set 
            {
                // Only a lower bound of 1 applies, so very large radii are accepted; the default
                // of 3 already meets it.
                if(value >= 1)
                    m_fIscBarR = value;
            }
        }
        #endregion

        #region Настройки вкладки - Нагрузки
        /// <summary>
        /// Величина дискретизации площадной сосредоточенной нагрузки.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_LOAD_DISCR")]
        [Description2("SETT_DESCR_LOAD_DISCR")]
        [Category2("SETT_NAME_LOAD")]
        public double fLoadDiscr
        {
            get { return m_fLoadDiscr; }
            set 
            {
                // Accepted from 0.1 to 100000, e.g. 0.05 is ignored and the default 200 stays.
                if(value >= 0.1 && value <= 100000)
                    m_fLoadDiscr = value;
            }
        }

        /// <summary>
        /// Оптимальная ширина грузовой площади на призматические элементы.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_LOAD_R")]
        [Description2("SETT_DESCR_LOAD_R")]
        [Category2("SETT_NAME_LOAD")]
        public double fLoadR
        {
            get { return m_fLoadR; }
            set 
            {
                // The lower bound of 0.0001 excludes zero and negative widths while allowing tiny
                // positive ones.
                if(value >= 0.0001 && value <= 10000)
                    m_fLoadR = value;
            }
        }

        /// <summary>
        /// Максимальная ширина грузовой площади при трехграном примыкании на призму.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_LOAD_RM")]
        [Description2("SETT_DESCR_LOAD_RM")]
        [Category2("SETT_NAME_LOAD")]
        public double fLoadRm
        {
            get { return m_fLoadRm; }
            set 
            {
                // Only the lower bound is enforced here, unlike fLoadR and fLoadL, which also cap
                // the value.
                if(value >= 0.0001)
                    m_fLoadRm = value;
            }
        }
        
        /// <summary>
        /// Ширина грузовой площади баковыми замыкаюших пластинами.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName2("SETT_NAME_LOAD_L")]
        [Description2("SETT_DESCR_LOAD_L")]
        [Category2("SETT_NAME_LOAD")]
        public double fLoadL
        {
            get { return m_fLoadL; }
            set 
            {
                // Accepted from 0.0001 to 100000; the default of 250 lies inside that range.
                if(value >= 0.0001 && value <= 100000)
                    m_fLoadL = value;
            }
        }
        #endregion

        #region Настройки вкладки - Нормативные документы
        /// <summary>
        /// Нормативные документы по расчетам железобетонных конструкций.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int iRcNorms
        {
            get { return m_iRcNorms; }
            set 
            {
                // Stored only when it is from 0 to 1000; Browsable(false) hides it from the
                // editor, so it is set from code.
                if(value >= 0 && value <= 1000) 
                    m_iRcNorms = value;
            }
        }
        #endregion

        #region Настройки вкладки - Прочие настройки
        /// <summary>
        /// Игнорирование несоответствия материалов.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool bPassDefMats
        {
            get { return m_bPassDefMats; }
            // Hidden from the editor and unchecked; the default is false.
            set { m_bPassDefMats = value; }
        }
        #endregion
    }
}
