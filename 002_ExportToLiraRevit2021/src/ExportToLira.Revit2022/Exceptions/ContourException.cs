namespace Exceptions
{
	using MessageStrings = RalriZo.Properties.Resources;

	/// <summary>
	/// Codes lie in 700..703, so HResult runs from 0x800402BC to 0x800402BF.
	/// </summary>
	class ContourException : CodeException
	{
		/// <summary>
		/// Exceptions`s code
		/// </summary>
		public enum Coz
		{
			/// <summary>
			/// Unclosed previous contour
			/// </summary>
			kUnclPrevCont = 700,

			/// <summary>
			/// Unknown arc
			/// </summary>
			kErrArc = 701,

			/// <summary>
			/// Contour is not closed
			/// </summary>
			kErrClose = 702,

			/// <summary>
			/// Not flat lines
			/// </summary>
			kNoFlat = 703
		}

		/// <summary>
		/// Message
		/// </summary>
		public override string Message
		{
			// A code outside Coz yields an empty message.
			get
			{
				string sMessage = "";
				switch (Code)
				{
					case (int)Coz.kUnclPrevCont: // Unclosed previous contour
						sMessage = MessageStrings.ERR_CONTCLOSED;
						break;
					case (int)Coz.kErrArc: // Unknown arc
						sMessage = MessageStrings.ERR_CONTARC;
						break;
					case (int)Coz.kErrClose: // Contour is not closed
						sMessage = MessageStrings.ERR_CONTCLOSE;
						break;
					case (int)Coz.kNoFlat: // Not flat lines
						sMessage = MessageStrings.ERR_CONTNOFLAT;
						break;
				}
				return sMessage;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Code">Code of exception</param>
		public ContourException(Coz Code) : base((int)Code) { }
	}
}
