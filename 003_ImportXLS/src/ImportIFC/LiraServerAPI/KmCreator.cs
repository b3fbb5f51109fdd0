/*
 * Loads COM objects through the native KM.dll while its folder is the current and DLL-search
 * directory. PushCurrentDirectory saves both directories into static fields and points them at the
 * KM folder, and PopCurrentDirectory restores them, so calls must be paired. New creates an object
 * by its ProgId, and UpdateLiraKmTlbRegistration registers the library's type library.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ImportXLS
{
    internal static class KmCreator
    {
        // Точка входа для создания COM-объектов: "LiraCAD.Application"

        private enum REGKIND
        {
            REGKIND_DEFAULT = 0,
            REGKIND_REGISTER = 1,
            REGKIND_NONE = 2
        }

        // Позволяет получить полный путь к библиотеке DLL-загрузки
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern UInt32 GetDllDirectoryW(
            [In] UInt32 nBufferLength,
            [Out] StringBuilder lpBuffer);

        // Позволяет добавить путь к библиотеке DLL-загрузки
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern UInt32 SetDllDirectoryW(
            [In] String nBufferLength);

        [DllImport("KM.dll", CharSet = CharSet.Unicode)]
        static extern Int32 KmCreateInst(String ProgId, out Object Obj);

        [DllImport("KM.dll")]
        static extern Int32 DllRegisterTypeLib();

        /// <summary>
        /// Each saved directory has a single slot, so a second Push before Pop overwrites the first
        /// saved value.
        /// </summary>
        static string m_strPrevCurDir;
        static string m_strPrevDllDir;

        public static void PushCurrentDirectory(string strKmDir)
        {
            m_strPrevCurDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(strKmDir);

            Version ver = System.Environment.OSVersion.Version;
            // Runs only for OS versions above 5.1. For example, 6.1 passes and 5.1 does not.
            if (ver.Major > 5 || (ver.Major == 5 && ver.Minor > 1))
            {
                StringBuilder b = new StringBuilder(512);
                // Reads up to 512 characters of the current DLL directory so that Pop can restore
                // it.
                GetDllDirectoryW(512, b);
                m_strPrevDllDir = b.ToString();
                SetDllDirectoryW(strKmDir);
            }
        }

        public static void PopCurrentDirectory()
        {
            Directory.SetCurrentDirectory(m_strPrevCurDir);

            Version ver = System.Environment.OSVersion.Version;
            if (ver.Major > 5 || (ver.Major == 5 && ver.Minor > 1))
            {
                SetDllDirectoryW(m_strPrevDllDir);
            }
        }

        public static object New(String ObjId)
        {
            object obj;
            try
            {
                // If marshaling throws, the fallback type name is "KM." plus the text after the
                // first dot. For example, "LiraCAD.Application" becomes "KM.Application".
                KmCreateInst(ObjId, out obj);
            }
            catch (MarshalDirectiveException)
            {
                // Mono не маршалирует VARIANT: класс KM из сборки Interop.KM
                obj = Activator.CreateInstance(typeof(KM.KmLiraDirectories).Assembly.GetType("KM." + ObjId.Substring(ObjId.IndexOf('.') + 1)));
            }
            return obj;
        }

        public static int UpdateLiraKmTlbRegistration()
        {
            // Stays -1 if the call throws, for example when KM.dll cannot be loaded. Otherwise it
            // holds the call's result code.
            int hr = -1;
            try
            {
                hr = DllRegisterTypeLib();
            }
            catch (Exception) {}
            return hr;
        }
    }
}
