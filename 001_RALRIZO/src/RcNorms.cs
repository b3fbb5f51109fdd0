using Autodesk.Revit.DB.Structure;
using KM;
using Autodesk.Revit.DB;

namespace RalriZo
{
    /// <summary>
    /// The numeric values are compared directly: GetPointFixityData treats 0 as fixed and 2 as
    /// spring, so kFixed must stay 0 and kSpring 2.
    /// </summary>
    internal enum RvtFixedEnum
    {
        kFixed,
        kReleased,
        kSpring,
    }

    // значения параметров закрепления (BOUNDARY_DIRECTION_*), которые проверяет экспорт
    internal enum RvtValType
    {
        kFixed = RvtFixedEnum.kFixed,
        kSpring = RvtFixedEnum.kSpring,
    }

    internal enum RvtFixityTypeEnum
    {
        kPoint, kLine, kArea,
    }

    /// <summary>
    /// Values run consecutively from 1, so kSP_63_13330_2012 is 7. Inserting a member renumbers
    /// every later one.
    /// </summary>
    public enum RcNorms
    {
        kSNiP_2_03_01_84 = 1,
        kTSN_102_00,
        kDSTU_3760_98,
        kSNiP_52_01_2003,
        kEurocode_2,
        kTKP_OP_45_5_03,
        kSP_63_13330_2012,
        kDBN_V_2_6_98_2009,
        kSN_RK_EN_1992_1_1_2004_2011,
        kTKP_EN_1992_1_1_2009,
        kSTO_NOSTROY_2_6_15_2011,

    }

    internal static class Rvt2Km
    {
        /// <summary>
        /// Each value equals a constant in ExportToLira (mm is FtToMm, tf is MtnToTf, tf_m is
        /// NtnToTf), so change both together.
        /// </summary>
        public const double mm = 304.8;
        public const double MPa = 3.2808398950131235e-06;
        public const double kN_cm2 = 3.2808398950131235e-07;
        public const double kg_m3 = 1.09761747079641;
        public const double tf = 3.108106553724111e-05;
        public const double tfm = 9.473508775751091e-06;
        public const double tf_m = 0.00010197199979409813;
        public const double tfm_m = 3.108106553724111e-05;
        public const double tf_m2 = 0.00033455380509874713;
        public const double tfm_degree = 9.473508775751091e-06;
        public const double tfm_degree_m = 3.108106553724112e-05;
        public const double tf_m2_m = 0.0010976174707964144;
        public const double g = 9.8066136;
    }

    /// <summary>
    /// Written into the model file as an int, so the order 0, 1, 2 is part of that format.
    /// eTriMesher0 is only an alias of eTriang.
    /// </summary>
    internal enum TriMethodEnum
    {
        eTriang, eQuadAdapt, eQuad,
        eTriMesher0 = eTriang, // картинка mesher0 формы экспорта
    }

    internal struct SteelProf
    {
        public SrtProfEnum eProf; // тип профиля (из списка SrtProfEnum)
        public string strProfSrtFile; // полное имя файла со всеми профилями такого типа
        public string strProf; // сортамент (в терминологии КМД)
        public string strNorms; // нормативный документ
        public string strNote; // примечание (полное название в терминологии КМД)
        public SrtProfDims3 Dims; // размеры (используемого) профиля
        public bool bIsColdFormed; // является ли профиль холодногнутым (гнутосварным)
    }

    // сечение пользователя
    internal struct SteelSecData
    {
        public short iType; // тип формы металлопроката (caldavioU3Profile)
        public SteelProf[] Prof; // параметры профиля. один элемент для одного профиля. для 2-тавра 2 элемента
        public string strSection; // строка сечения пользователя (используется для сечений типа Limit)
    }

    internal struct StdSecData
    {
        public KmLiraSectionConfigEnum eType;
        public KmLiraSectionDimensions Dims;
    }

    internal struct SecData// общее сечение пользователя
    {
        public StdSecData Std; // стандартное сечение
        public SteelSecData Steel; // файл сечения пользователя
        public double Fi; // угол ЛСК
    }

}
