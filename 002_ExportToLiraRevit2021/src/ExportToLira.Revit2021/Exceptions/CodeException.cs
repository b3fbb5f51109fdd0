namespace Exceptions
{
	public abstract class CodeException : System.Exception
	{
		public int Code;

		/// <summary>
		/// Facility code of interface errors
		/// </summary>
		private const uint FACILITY_ITF = 0x4;

		/// <summary>
		/// Severity
		/// </summary>
		private const uint SEVERITY = 0x3;

		public static uint MakeHResult( int Code )
		{
			// Sets the failure bit, puts facility 4 in bits 16 and up, and ORs in the code
			// unmasked. Example: code 700 gives 0x800402BC. Codes above 0xFFFF spill into the
			// facility bits.
			return	0x80000000 | (FACILITY_ITF << 16) | (uint)Code;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Code">Code of exception</param>
		public CodeException( int code )
		{
			Code = code;
			HResult = (int)MakeHResult(code);
		}

		/// <summary>
		/// Default construct
		/// </summary>
		private CodeException() { }
	}
}
