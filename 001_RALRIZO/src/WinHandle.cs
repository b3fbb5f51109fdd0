/*
 * Exposes the current process's main window handle as an IWin32Window, for use as a dialog owner.
 */
namespace RalriZo {
    // Для вызова внутрбибл. метода -> ShowDialog(RevitMainWnd())
    public class RevitMainWnd : System.Windows.Forms.IWin32Window {
        static nint m_s_Hwnd = System.IntPtr.Zero;
        public nint Handle {
            get {
                // The handle is cached in a static field shared by all instances, and while it is
                // zero each read retries the lookup.
                if (m_s_Hwnd == System.IntPtr.Zero) {
                    m_s_Hwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                }
                return m_s_Hwnd;
            }
        }
    }
}
