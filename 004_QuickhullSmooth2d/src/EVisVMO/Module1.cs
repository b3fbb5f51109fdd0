/*
 * Sorts one character of numeric input into classes, using the C runtime isdigit via P/Invoke, so
 * a parser can split digits from repeat signs, separators and spaces.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace EVisVMO
{
    internal class Module1
    {
        [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern int isdigit(int p0);

        // 0 - digit or decimal point, 1 - repeat sign, 2 - separator, 3 - space, 99 - anything else
        internal static int NextSym(sbyte ch)
        {
            // Only characters that are neither digits nor a decimal point reach the switch; both
            // of those return 0.
            if (isdigit(ch) == 0 && ch != (sbyte)'.')
            {
                switch (ch)
                {
                    case (sbyte)'x':
                    case (sbyte)'X':
                        return 1;
                    case (sbyte)';':
                    case (sbyte)',':
                        return 2;
                    case (sbyte)' ':
                        return 3;
                }
                return 99;
            }
            return 0;
        }
    }
}
