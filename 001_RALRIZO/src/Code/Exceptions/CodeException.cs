/*
 * Abstract base for exceptions that carry a numeric Code: the constructor stores it and sets
 * HResult to 0x80000000 | (4 << 16) | code, so code 600 gives 0x80040258.
 */
using System;

namespace Exceptions
{
    public abstract class CodeException : Exception
    {
        public int Code;

        private const uint FACILITY_ITF = 4;
        private const uint SEVERITY = 3;

        public static uint MakeHResult(int Code)
        {
            return 0x80000000u | (FACILITY_ITF << 16) | (uint)Code;
        }

        public CodeException(int code)
        {
            Code = code;
            HResult = (int)MakeHResult(code);
        }

        private CodeException() { }
    }
}
