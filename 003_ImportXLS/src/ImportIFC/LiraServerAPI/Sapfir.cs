using System;
using LiraCADlib;

namespace ImportXLS
{
    /// <summary>
    /// Цель класса сформировать меньшее количество точек входа в LiraCADlib и обеспечить "одну-точку-выхода" для всех функций API. 
    /// 
    /// Это будущий стандартный заголовочный файл API, который объединит разрозненные заголовки.
    /// </summary>
    public partial class Sapfir
    {
        static LiraCADlib.IApplication m_pSapApp = null;
        static LiraCADlib.IAutoDocument m_pAutoDocument = null;
        static LiraCADlib.IAutoProject m_pSapfirPrj = null;
        static LiraCADlib.IAutoEngine m_pSapfirEngine = null;

        /// <summary>
        /// Read by GetActiveStorey and NewStorey; Clear resets it to 0.
        /// </summary>
        public static System.Int32 m_IdPrj = 0; // 0: текущего проекта, нет - индкс открытого проекта
        public static bool m_IsEngine = false;        // режим EngineSapfir

        public static Int32 cur_len_GUI = TM.LANG_RUSSIAN;           // Язык текущего пользовательского интерфейса (родной язык)

        /// <summary> Установить указатель на СУБД ПК ЛИРА-САПР </summary>
        public static void SetApplication(LiraCADlib.IApplication DispApp)
        {
            try
            {
                if (m_pSapApp == null)
                {
                    // Only a COM object is cached, so a managed implementation leaves the pointer
                    // null. A null argument throws into the catch.
                    if (DispApp.GetType().IsCOMObject)
                        m_pSapApp = DispApp as IApplication;
                }
                else
                {
                    // Reading a property probes the cached COM pointer. If the server is gone the
                    // call throws, and the catch drops the pointer.
                    Int32 iUnit = m_pSapApp.TypeModel;
                }
            }
            catch
            {
                m_pSapApp = null;
            }
        }

        /// <summary> Получить указатель на СУБД ПК ЛИРА-САПР </summary>
        public static LiraCADlib.IApplication GetApplication()
        {
            try
            {
                // если указатель не установлен через SetApplication, то получить его через COM-сервер
                if (m_pSapApp == null)
                {
                    // Starts the server from a fixed CLSID. If the type is not found the pointer
                    // stays null, and a failed creation is caught the same way.
                    System.Type DocType = System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new System.Guid("B2DA25A5-4ABD-4128-B1AD-5D44313FFA09"));
                    if (DocType != null)
                    {
                        m_pSapApp = (LiraCADlib.Application)System.Activator.CreateInstance(DocType);
                        if (m_pSapApp != null)
                            m_pSapApp.Visible = 1;
                    }
                }
                else
                {
                    // Same liveness probe as in SetApplication. A failure clears the pointer and
                    // null is returned.
                    Int32 iUnit = m_pSapApp.TypeModel;
                }
            }
            catch
            {
                m_pSapApp = null;
            }
            return m_pSapApp;
        }
        /// <summary> Получить указатель на IAutoDocument
        ///           Выполнить инициализацию интерфейса: EngineSapfir или обычный COM-сервер </summary>
        public static LiraCADlib.IAutoDocument GetDocument()
        {
            try
            {
                // In engine mode the document given to SetDocument is returned without the
                // liveness probe.
                if (m_IsEngine && m_pAutoDocument != null)
                {
                    // из EngineSapfir
                    return m_pAutoDocument;
                }
                else
                {
                    // из COM-сервер
                    LiraCADlib.IApplication pSapApp = GetApplication();
                    if (pSapApp != null)
                    {
                        // 1) Подключится к документу через СУБД, если указатель не установлен через SetDocument
                        if (m_pAutoDocument == null)
                        {
                            m_pAutoDocument = pSapApp.GetActiveDoc() as LiraCADlib.IAutoDocument;
                        }
                        // 2) Доступ к документу через существующий указатель
                        else
                        {
                            // Probes the cached document. A dead reference falls into the catch
                            // and is cleared.
                            Int32 iType = m_pAutoDocument.TypeModel;
                        }
                    }
                }
            }
            catch
            {
                m_pAutoDocument = null;
            }
            // Losing the document also drops the cached project, so GetProject cannot return a
            // project of a document that is gone.
            if (m_pAutoDocument == null)
            {
                m_pSapfirPrj = null;
            }
            return m_pAutoDocument;
        }

        /// <summary> Установить для объдинения через границу COM-процесса ссылку на IAutoDocument из EngineSapfir </summary>
        public static void SetDocument(LiraCADlib.IAutoDocument pDoc)
        {
            m_pAutoDocument = pDoc;
        }

        /// <summary> Получить для объдинения через границу COM-процесса ссылку на IAutoProject </summary>
        public static LiraCADlib.IAutoProject GetProject(Int32 ID_prj)
        {
            try
            {
                if (m_IsEngine && m_pSapfirPrj != null)
                {
                    // из EngineSapfir
                    return m_pSapfirPrj;
                }
                else
                {
                    // из COM-сервер
                    LiraCADlib.IAutoDocument pSapDoc = GetDocument();
                    if (pSapDoc != null)
                    {
                        // 1) Подключится к проекту через СУБД
                        if (ID_prj != 0)
                        {
                            m_pSapfirPrj = pSapDoc.GetProjectByID(ID_prj) as LiraCADlib.IAutoProject;
                        }
                        if (m_pSapfirPrj == null)
                        {
                            m_pSapfirPrj = GetActiveProject();
                        }
                    }
                }
            }
            catch
            {
                m_pSapfirPrj = null;
            }
            return m_pSapfirPrj;
        }

        /// <summary> Установить для объединения через границу COM-процесса ссылку на IAutoProject </summary>
        public static void SetProject(LiraCADlib.IAutoProject pProj)
        {
            m_pSapfirPrj = pProj;
        }

        /// <summary> Получить для объединения через границу COM-процесса ссылку на IAutoProject </summary>
        public static LiraCADlib.IAutoProject GetActiveProject()
        {
            try
            {
                LiraCADlib.IAutoDocument pSapDoc = GetDocument();
                if (pSapDoc != null)
                {
                    // 1) Подключится к активному проекту
                    m_pSapfirPrj = pSapDoc.GetActiveProject() as LiraCADlib.IAutoProject;
                    // When there is no active project one is created, so GetProject and
                    // GetActiveProject may add a project to the document.
                    if (m_pSapfirPrj == null)
                    {
                        m_pSapfirPrj = NewProject() as LiraCADlib.IAutoProject;
                    }
                }
            }
            catch
            {
                m_pSapfirPrj = null;
            }
            return m_pSapfirPrj;
        }

        /// <summary> Создать проект </summary>
        public static LiraCADlib.IAutoProject NewProject()
        {
            try
            {
                LiraCADlib.IAutoDocument pSapDoc = GetDocument();
                if (pSapDoc != null)
                {
                    m_pSapfirPrj = pSapDoc.NewProject() as LiraCADlib.IAutoProject;
                }
            }
            catch
            {
                m_pSapfirPrj = null;
            }
            return m_pSapfirPrj;
        }


        /// <summary> Получить активный этаж для создания объектов - аналог GetActiveStoreyId </summary>
        public static LiraCADlib.IAutoStorey GetActiveStorey()
        {
            LiraCADlib.IAutoStorey pActStorey = null;
            LiraCADlib.IAutoDocument pSapDoc = GetDocument();
            if (pSapDoc != null)
            {
                // There is no try here, so COM errors reach the caller. A fallback storey gets
                // only a name, IDS_STOREY followed by " 1"; unlike NewStorey, no level or height
                // is set.
                pActStorey = pSapDoc.GetActiveStorey() as LiraCADlib.IAutoStorey;
                if (pActStorey == null)
                {
                    LiraCADlib.IAutoProject pSapPrj = GetProject(m_IdPrj);
                    if (pSapPrj == null)
                        pSapPrj = NewProject() as LiraCADlib.IAutoProject;
                    if (pSapPrj != null)
                        pActStorey = pSapPrj.NewStorey(StringTable.IDS_STOREY + " 1") as LiraCADlib.IAutoStorey;
                }
            }
            return pActStorey;
        }

        /// <summary> Получить или создать этаж по уровню </summary>
        public static LiraCADlib.IAutoStorey GetStorey(LiraCADlib.IAutoDocument AutoDocument, LiraCADlib.IAutoProject pProject, Double level)
        {
            LiraCADlib.IAutoStorey pStorey = null;
            if (AutoDocument != null && pProject != null)
            {
                // Fallback order is the storey at this level, then the first POS_BASE_MODEL_LEVEL
                // storey, then the active one, so the result may lie at another level. Only when
                // all are null is a storey 3.0 high created at level and made active.
                pStorey = pProject.FindStoreyByLevel(level) as LiraCADlib.IAutoStorey;
                if (pStorey == null)
                    pStorey = pProject.GetFirstStorey((Int32)TM.POS_BASE_MODEL_LEVEL) as LiraCADlib.IAutoStorey;
                if (pStorey == null)
                    pStorey = AutoDocument.GetActiveStorey() as LiraCADlib.IAutoStorey;
                if (pStorey == null)
                {
                    // NewStorey creates it in GetProject(m_IdPrj), which is not necessarily
                    // pProject.
                    pStorey = NewStorey(level, 3.0, StringTable.IDS_STOREY + " 1") as LiraCADlib.IAutoStorey; // default high
                    if (pStorey != null)
                        pStorey.SetActive();
                }
            }
            return pStorey;
        }

        /// <summary> Создать этаж с отметкой level и высотой height </summary>
        public static LiraCADlib.IAutoStorey NewStorey(Double level, Double height, String name)
        {
            LiraCADlib.IAutoStorey pStorey = null;
            LiraCADlib.IAutoProject pSapPrj = GetProject(m_IdPrj);
            if (pSapPrj != null)
            {
                pStorey = pSapPrj.NewStorey(name) as LiraCADlib.IAutoStorey;
                if (pStorey != null)
                {
                    pStorey["Level"] = level;
                    pStorey["Height"] = height;
                }
            }
            return pStorey;
        }

        public Sapfir()
        {
        }
        /// <summary>
        /// Finalizing any instance clears the static state shared by all callers, so cached
        /// connections drop whenever the GC collects a Sapfir object.
        /// </summary>
        ~Sapfir()
        {
            Clear();		// установить указатель на COM-сервер конструктивных элементов в "0"
        }

        /// <summary>
        /// Engine mode is switched off as well, so afterwards every getter reconnects through the
        /// COM server.
        /// </summary>
        public static void Clear()
        {
            if (m_pSapfirPrj != null)
            {
                m_pSapfirPrj = null;
            }
            if (m_pAutoDocument != null)
            {
                m_pAutoDocument = null;
            }
            if (m_pSapApp != null)
            {
                m_pSapApp = null;
            }
            m_IdPrj = 0;
            m_IsEngine = false;
        }
    }
}
