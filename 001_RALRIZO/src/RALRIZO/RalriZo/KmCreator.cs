using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace RalriZo
{
#pragma warning disable 1591

    /// <summary>
    /// Создатель KmUtils библиотек
    /// </summary>
    internal static class KmCreator
    {
        /// <summary>
        /// Declared here but not used by any method of this class.
        /// </summary>
        enum REGKIND
        {
            REGKIND_DEFAULT = 0,
            REGKIND_REGISTER,
            REGKIND_NONE
        }

        #region Платформенные функции (P/Invoke)

        /// <summary>
        /// Получает путь к специальному каталогу, используемому для загрузки библиотек DLL.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [CLSCompliant(false)]
        public static extern UInt32 GetDllDirectoryW(
            [In] UInt32 nBufferLength,
            [Out] StringBuilder lpBuffer
            );

        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [CLSCompliant(false)]
        public static extern UInt32 SetDllDirectoryW(
            [In] string nBufferLength
            );

        /// <summary>
        /// The return code is not checked by New; a failed creation shows up only as a null or
        /// unassigned object.
        /// </summary>
        [DllImport("KM.dll", CharSet = CharSet.Unicode)]
        private static extern int KmCreateInst(
            string ProgId, out object Obj);

        [DllImport("KM.dll")]
        private static extern int DllRegisterTypeLib();

        #endregion

        #region Многопоточность

        /// <summary>
        /// Only one saved slot exists, so Push/Pop cannot be nested: a second Push overwrites the
        /// directory the first one saved.
        /// </summary>
        private static string m_strPrevCurDir = null;

        /// <summary>
        /// Предыдущий системный каталог DLL (используется в некоторых случаях).
        /// Функция GetDllDirectory получает имя текущего каталога в котором будет осуществляться
        /// поиск библиотек dll, не являющихся системными и не указанных в явном виде с указанием
        /// полного пути. Текущий каталог поиска добавляется функцией SetDllDirectory.
        /// </summary>
        private static string m_strPrevDllDir = null;

        /// <summary>
        /// Save current dir and set new current dir.
        /// </summary>
        public static void PushCurrentDirectory()
        {
            // The current directory is saved before it is changed so that PopCurrentDirectory can
            // restore it. Pop must only follow a Push, because a null saved value makes
            // SetCurrentDirectory throw ArgumentNullException.
            m_strPrevCurDir = Directory.GetCurrentDirectory();
            string strCurDir = Utility.GetModuleFolder();
            Directory.SetCurrentDirectory(strCurDir);
            Version osv = Environment.OSVersion.Version;
            // The DLL search directory is saved and redirected only when the OS version is above
            // 5.1, so on older systems only the current directory changes. PopCurrentDirectory
            // repeats the same check so that both calls stay paired.
            if (osv.Major > 5 || (osv.Major == 5 && osv.Minor > 1))
            {
                // The previous DLL directory is read into a 512-character buffer and restored
                // verbatim on Pop.
                StringBuilder sb = new StringBuilder(512);
                GetDllDirectoryW(512, sb);
                m_strPrevDllDir = sb.ToString();
                // Redirecting the DLL directory to the module folder lets later loads by bare
                // name, such as KM.dll, be resolved from that folder.
                SetDllDirectoryW(strCurDir);
            }
        }

        /// <summary>
        ///  Restore previous dir.
        /// </summary>
        public static void PopCurrentDirectory()
        {
            Directory.SetCurrentDirectory(m_strPrevCurDir);
            Version osv = Environment.OSVersion.Version;
            if (osv.Major > 5 || (osv.Major == 5 && osv.Minor > 1))
            {
                SetDllDirectoryW(m_strPrevDllDir);
            }
        }

        /// <summary>
        /// Создает экземпляр COM-класса.
        /// </summary>
        public static object New(string ObjId)
        {
            object obj;
            try
            {
                KmCreateInst(ObjId, out obj);
            }
            catch (MarshalDirectiveException)
            {
                // Mono не маршалирует VARIANT: класс KM из сборки Interop.KM
                obj = Activator.CreateInstance(typeof(KM.KmLiraDirectories).Assembly.GetType("KM." + ObjId.Substring(ObjId.IndexOf('.') + 1)));
            }
            return obj;
        }

        /// <summary>
        /// Регистриует библиотеку из кода программы.
        /// </summary>
        public static int UpdateLiraKmTlbRegistration()
        {
            // The result stays -1 if the native call throws, for example when the DLL or its entry
            // point cannot be loaded. Otherwise the native result is returned unchanged.
            int ret = -1;
            try
            {
                ret = DllRegisterTypeLib();
            }
            catch (Exception)
            {
            }
            return ret;
        }
        #endregion
    }

#pragma warning restore 1591
}
