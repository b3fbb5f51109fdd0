/*
 * Drives an external application through late-bound COM calls made with Type.InvokeMember. RunApp
 * takes the required major version from the registry product string and then tries three ways to
 * reach the application: it attaches to a running instance of that version and edition, or
 * launches the executable found through the registry and polls for its COM object, or creates one
 * from the ProgID. It throws if all three fail. The resulting object is kept in m_SapfirApp, which
 * every accessor starts on demand, and the document, material and dialog wrappers each hold one
 * COM object and forward calls to it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Exceptions;

/// <summary>
/// Взаимодействие с САПФИР-ЖБ.
/// </summary>
namespace RalriZo
{
#pragma warning disable 1591

    internal class SapfirApplication
    {
        #region Логика создания объекта

        /// <summary>
        /// Null until RunApp succeeds; the accessors test this field to start the application
        /// lazily.
        /// </summary>
        object m_SapfirApp = null;
        bool m_bMakeSapfirVisible = true;

        /// <summary>
        /// The constructor only records the visibility flag; the application is not started until
        /// RunApp or an accessor runs.
        /// </summary>
        public SapfirApplication(bool bMakeSapfirVisible)
        {
            m_bMakeSapfirVisible = bMakeSapfirVisible;
        }

        /// <summary>
        /// Runs on the finalizer thread and calls ReleaseLockedApp with the same tag that
        /// SetLockedApp received, but only if a connection was stored.
        /// </summary>
        ~SapfirApplication()
        {
            if (m_SapfirApp != null)
                m_SapfirApp.GetType().InvokeMember("ReleaseLockedApp",
                    BindingFlags.InvokeMethod, null, m_SapfirApp, new object[] { "RalriZo" });
        }
        
        public void RunApp()
        {
            // Получение версии программы САПФИР, необходимой для запуска, по бинарному коду устройства защиты
            int iSapfirVer = 0;
            string strKey = Utility.GetLiraRegistryProduct();
            // The version is the last run of digits in the product string, found by scanning back
            // to its last digit and then to the start of that run; e.g. a string ending in Pro12
            // gives 12, and one with no digits leaves the version at 0.
            for (int i = strKey.Length - 1; i >= 0; --i)
            {
                if (Char.IsDigit(strKey[i]))
                {
                    int slashend = i;
                    while (slashend != 0 && char.IsDigit(strKey[slashend - 1])) slashend--;
                    iSapfirVer = int.Parse(strKey.Substring(slashend, i - slashend + 1));
                    break;
                }
            }
            int iSapfirVersion = iSapfirVer;

            string strSapfirProgId = "LiraCAD.Application." + iSapfirVersion.ToString() + ".0";
            // The edition counts as demo when the last four characters equal demo, ignoring case.
            bool bDemoVersion = (0 == strKey.Substring(strKey.Length - 4, 4).ToLower().CompareTo("demo"));

            object SapfirApp = null;

            // попытка переключения на уже запущенную программу САПФИР при совпадении типа и версии
            try
            {
                // GetActiveObject looks the ProgID up in the running object table and throws when
                // nothing is registered there, which the catch below turns into null.
                SapfirApp = System.Runtime.InteropServices.Marshal.GetActiveObject(
                    strSapfirProgId);
                string strSapfirVersion = (string)SapfirApp.GetType().InvokeMember(
                    "AppVersion", BindingFlags.GetProperty, null, SapfirApp, null);
                        // формат значения: 5.0 ХХХХХ
                int uPtr;
                // AppVersion is parsed as major digits, one separator and minor digits; e.g. 5.1
                // followed by text gives major 5 and minor 1 and passes the 5.1 check, while 5.0
                // is rejected. A mismatch only nulls the object, so parsing continues and any
                // exception still falls to the catch.
                for (uPtr = 0; uPtr < strSapfirVersion.Length; ++uPtr)
                    if (!Char.IsDigit(strSapfirVersion[uPtr])) break;
                int iVerFromStr = System.Int32.Parse(strSapfirVersion.Substring(0, uPtr));
                if (iVerFromStr != iSapfirVersion)
                {
                    SapfirApp = null;
                }
                uPtr += 1;
                int uStart = uPtr;
                for (; uPtr < strSapfirVersion.Length; ++uPtr)
                    if (!Char.IsDigit(strSapfirVersion[uPtr])) break;
                int uIrd = System.Int32.Parse(strSapfirVersion.Substring(uStart, uPtr - uStart));
                if (iVerFromStr < 5 || (iVerFromStr == 5 && uIrd < 1))    // новые функции доступны только с версии 5.1
                {
                    SapfirApp = null;
                }
                // The running instance must be the same edition as the product: its version text
                // has to end with one of four localized study-version suffixes exactly when the
                // product string ends in demo.
                bool bSapfirDemoVersion =
                    strSapfirVersion.EndsWith("Study version.") ||
                    strSapfirVersion.EndsWith("Версия для изучения.") ||
                    strSapfirVersion.EndsWith("Версія для вивчення.") ||
                    strSapfirVersion.EndsWith("Wersja edukacyjna.");
                if (bDemoVersion != bSapfirDemoVersion)
                {
                    SapfirApp = null;
                }
            }
            catch (Exception)
            {
                SapfirApp = null;
            }

            // определение запущена ли уже нужная версия программы с помощью отдельного процесса
            if (SapfirApp == null)
            {
                // формирование полного пути к ключу для операционной системы как 32-х,
                // так и 64-х разрядной, которая работает на 64-х разрядном оборудовании;
                // разрядность определяется по суффиксу папки "x64" в базовой папке ЛИРА
                string strRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\";
                bool bX64 = false;
                // Bitness is taken from the base directory: a path ending in \x64 selects the
                // Wow6432Node branch of the registry key.
                string strLiraDir = Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Base);
                string strPostfix64 = strLiraDir.Substring(strLiraDir.Length - 4).ToLower();
                if (strPostfix64 == @"\x64")
                    bX64 = true;
                if (bX64)
                    strRegKey += @"Wow6432Node\";
                // The key is the version-specific settings key, with a study-version suffix for
                // the demo edition; a missing key or value leaves the directory empty and skips
                // the launch.
                strRegKey += @"JALTAVIO\LIRA-CAD " + iSapfirVersion.ToString();
                if (bDemoVersion)
                    strRegKey += @" (Study Version)";
                strRegKey += @"\Settings";
                string strSapfirDir = (string)Registry.GetValue(strRegKey, "RootDirectory", "") ?? "";

                if (strSapfirDir != "")
                {
                    string strApp = strSapfirDir;
                    strApp = strApp.TrimEnd(new char[] { '\\' });
                    if (bX64 && !bDemoVersion)  // В демоверсии программы с 32-х разрядной и 64-х разрядной еще лежат в одном каталоге
                        strApp += @"\x64";
                    strApp += @"\LiraCAD.exe";
                    var StartInfo = new System.Diagnostics.ProcessStartInfo();
                    StartInfo.FileName = strApp;
                    StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                    StartInfo.Arguments = "/Automation";
                    // With UseShellExecute false, FileName is started directly as an executable
                    // with the /Automation argument; a failed start is ignored and leaves ProcAuto
                    // null.
                    StartInfo.UseShellExecute = false;
                    System.Diagnostics.Process ProcAuto = null;
                    try { ProcAuto = System.Diagnostics.Process.Start(StartInfo); }
                    catch { }

                    if (ProcAuto != null)
                    {
                        int iCount = 0;
                        const int iSleepTime = 100;
                        // Polls every 100 ms while iCount, which grows by the sleep time, stays
                        // below 100000; the wait therefore lasts about 1000 polls, roughly 100
                        // seconds, before falling through to ProgID creation.
                        while (iCount < 100000)
                        {
                            try
                            {
                                SapfirApp = System.Runtime.InteropServices.Marshal.GetActiveObject(strSapfirProgId);
                            }
                            catch
                            { }
                            if (SapfirApp != null)
                            {
                                // The lock is taken only once the instance is found; if the wait
                                // runs out, SapfirApp stays null.
                                SapfirApp.GetType().InvokeMember("SetLockedApp",
                                    BindingFlags.InvokeMethod, null, SapfirApp, new object[] { "RalriZo" });
                                break;
                            }

                            System.Threading.Thread.Sleep(iSleepTime);
                            iCount += iSleepTime;
                        }
                    }
                }
            }

            // создание экземпляра программы САПФИР на основе типа ID
            if (SapfirApp == null)
            {
                try
                {
                    // GetTypeFromProgID returns null for an unregistered ProgID and CreateInstance
                    // then throws; the catch leaves SapfirApp null so that the error below is
                    // raised.
                    Type t = Type.GetTypeFromProgID(strSapfirProgId);
                    SapfirApp = System.Activator.CreateInstance(t);
                }
                catch
                {
                }
                if (SapfirApp == null)
                    throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpenSapfir);
                string strSapfirVersion = (string)SapfirApp.GetType().InvokeMember(
                    "AppVersion", BindingFlags.GetProperty, null, SapfirApp, null);
                int uPtr;
                for (uPtr = 0; uPtr < strSapfirVersion.Length; ++uPtr)
                    if (!Char.IsDigit(strSapfirVersion[uPtr])) break;
                // Only the major number is compared on this path; the minor version and edition
                // checks made when attaching are not repeated.
                if (System.Int32.Parse(strSapfirVersion.Substring(0, uPtr)) != iSapfirVersion)
                {
                    throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpenSapfir);
                }
                // Подавление диалога Save program state and close
                SapfirApp.GetType().InvokeMember("SetLockedApp",
                    BindingFlags.InvokeMethod, null, SapfirApp, new object[] { "RalriZo" });
            }

            if (SapfirApp == null)
                throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpenSapfir);

            // Visible is set to 1 before the object is stored, so m_SapfirApp is assigned only
            // after every check has passed.
            SapfirApp.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, SapfirApp, new object[] { 1 });
            m_SapfirApp = SapfirApp;
        }
        #endregion

        #region Доступ к объектам

        public SapfirDocument NewDocument()
        {
            if (m_SapfirApp == null) RunApp();
            // NewDocument throws when the call returns null, whereas the other accessors return
            // null for a missing result.
            object Doc = m_SapfirApp.GetType().InvokeMember("NewDocument",
                                BindingFlags.InvokeMethod, null, m_SapfirApp, null);
            if (Doc == null) throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpenSapfir);
            return new SapfirDocument(Doc);
        }

        public SapfirDocument GetActiveDoc()
        {
            if (m_SapfirApp == null)
                RunApp();
            object Doc = m_SapfirApp.GetType().InvokeMember("GetActiveDoc",
                                BindingFlags.InvokeMethod, null, m_SapfirApp, null);            
            return Doc != null ? new SapfirDocument(Doc) : null;
        }

        public SapfirMaterialsDialog GetMaterialDlg()
        {
            if (m_SapfirApp == null)
                RunApp();
            object Dlg = m_SapfirApp.GetType().InvokeMember("GetMaterialDlg", 
                BindingFlags.InvokeMethod, null, m_SapfirApp, null);            
            return Dlg != null ? new SapfirMaterialsDialog(Dlg) : null;
        }

        public void ImportFile(string strFileName)
        {
            if (m_SapfirApp == null)
                RunApp();
            m_SapfirApp.GetType().InvokeMember("ImportFile", BindingFlags.InvokeMethod, null, m_SapfirApp, 
                new object[] { strFileName });            
        }

        public SapfirMaterials GetSetMaterials()
        {
            if (m_SapfirApp == null)
                RunApp();
            object Mats = m_SapfirApp.GetType().InvokeMember("GetSetMaterials", 
                BindingFlags.InvokeMethod, null, m_SapfirApp, null);            
            return Mats != null ? new SapfirMaterials(Mats) : null;
        }
        #endregion
    }

    internal class SapfirMaterials
    {
        object m_SapfirAppMats = null;

        public SapfirMaterials(object Mats)
        {
            m_SapfirAppMats = Mats;
        }

        public int GetCount()
        {
            return (int)m_SapfirAppMats.GetType().InvokeMember("CountMaterials",
                        BindingFlags.GetProperty, null, m_SapfirAppMats, null);
        }

        public SapfirMaterial GetMaterialByIndex(int iIndex)
        {
            // Each call wraps whatever object comes back in a new SapfirMaterial, and nothing is
            // cached.
            return new SapfirMaterial(m_SapfirAppMats.GetType().InvokeMember("GetMaterialByIndex",
                BindingFlags.InvokeMethod, null, m_SapfirAppMats, new object[] { iIndex }));
        }
    }

    internal class SapfirMaterial
    {
        public SapfirMaterial(object Mat)
        {
            m_SapfirMat = Mat;
        }

        public string GetName()
        {
            return (string)m_SapfirMat.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, m_SapfirMat, null);
        }

        object m_SapfirMat = null;
        #region вспомогательные функции

        /// <summary>
        /// Inside this class the nested enum named Type hides System.Type, so Type here means this
        /// enum.
        /// </summary>
        enum Type
        {
            MAT_NONE = 0,
            MAT_ZBK = 1,
            MAT_BETON = 2,
            MAT_STEEL = 3,
            MAT_ARM_STEEL = 4,
            MAT_ALUMINUN = 5,
            MAT_BRICK = 6,
            MAT_WOOD = 7,
            MAT_GLASS = 8
        };

        private Type GetMatType()
        {
            // Parameter is an indexed COM property read with the key M_TYPEMAT, and the boxed
            // result is cast straight to the enum, so its integer must match the values above.
            object retObj = m_SapfirMat.GetType().InvokeMember("Parameter",
                            BindingFlags.GetProperty, null, m_SapfirMat, new object[] { "M_TYPEMAT" });
            return (Type)retObj;
        }
        #endregion

        public bool HasAnalysisData()
        {
            Type MType = GetMatType();
            // Only the MAT_ZBK (1) and MAT_BRICK (6) types report analysis data.
            return MType == Type.MAT_ZBK || MType == Type.MAT_BRICK;
        }
    }

    internal class SapfirMaterialsDialog
    {
        #region Конструктор
        object m_SapfirMatsDlg = null;

        public SapfirMaterialsDialog(object Dlg)
        {
            m_SapfirMatsDlg = Dlg;
        }
        #endregion

        #region Вспомогательные типы
        public enum ModeEnum
        {
            MD_SIMPLE_MAT = 1,     // Simple materials
            MD_LAYER_MAT = 2,      // Composite materials
            MD_SIMPLE_AND_LAYER_MAT = 3 // Simple and composit materials
        };
        #endregion

        #region Функции доступа

        public void SetMode(ModeEnum eMode)
        {
            // The mode is sent as a long, e.g. MD_SIMPLE_AND_LAYER_MAT becomes 3L.
            m_SapfirMatsDlg.GetType().InvokeMember("SetMode",
                BindingFlags.InvokeMethod, null, m_SapfirMatsDlg, new object[] { (long)eMode });
        }

        public void EnableSaveButton(bool bEnable)
        {
            // The flag is sent as an integer: 1 for true and 0 for false.
            m_SapfirMatsDlg.GetType().InvokeMember("EnableSaveBtn",
                BindingFlags.InvokeMethod, null, m_SapfirMatsDlg, new object[] { bEnable ? 1 : 0 });
        }

        public int DoModal()
        {
            // Returns the dialog's integer result, unboxed from the COM call.
            return (int)m_SapfirMatsDlg.GetType().InvokeMember("DoModal",
                                    BindingFlags.InvokeMethod, null, m_SapfirMatsDlg, null);
        }
        #endregion
    }

    internal class SapfirDocument
    {
        #region Конструкторы
        object m_SapfirDoc = null;

        public SapfirDocument(object Doc)
        {
            m_SapfirDoc = Doc;
        }        
        #endregion

        #region Методы

        public void ImportRevitModel(string strIfcFileName, string strLiraKmFileName)
        {
            Object[] args = new Object[2] { strIfcFileName, strLiraKmFileName };

            // The COM method returns an integer, and 0 is treated as a failure to import the two
            // files.
            if ((int)m_SapfirDoc.GetType().InvokeMember("ImportRevitModel", BindingFlags.InvokeMethod, null, m_SapfirDoc, args) == 0)
                throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpenSapfir2Files);
        }
        #endregion
    }
#pragma warning restore 1591
}
