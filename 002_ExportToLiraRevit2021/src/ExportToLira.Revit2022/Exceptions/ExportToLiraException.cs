namespace Exceptions
{
	using System;
	using MessageStrings = RalriZo.Properties.Resources;

	/// <summary>
	/// Codes lie in 600..624. Message texts are format strings that take m_strPlace as {0}.
	/// </summary>
	public class ExportToLiraException : CodeException
	{
		/// <summary>
		/// Exceptions`s code
		/// </summary>
		public enum Coz
		{
			/// <summary>
			/// Unbound geometrical curve
			/// </summary>
			kUnbCompare = 600,

			/// <summary>
			/// Unbound geometrical curve
			/// </summary>
			kUnbCenter = 601,

			/// <summary>
			/// Unknown section type
			/// </summary>
			kUnkSecType = 602,

			/// <summary>
			/// No all profile dimensions have names
			/// </summary>
			kNoNameNoDims = 603,

			/// <summary>
			/// No profile into x*x format
			/// </summary>
			kProfNX = 604,

			/// <summary>
			/// No material properties founded
			/// </summary>
			kNoMatProperties = 605,

			/// <summary>
			/// No steel into x*x format
			/// </summary>
			kSteelNX = 606,

			/// <summary>
			/// Material properties defined by default
			/// </summary>
			kDefMatProperties = 607,

			/// <summary>
			/// Unknown load case
			/// </summary>
			kUnkLCase = 608,

			/// <summary>
			/// Unknown load host
			/// </summary>
			kUnkLoadHost = 609,

			/// <summary>
			/// Variable loads conflicts with multiple host
			/// </summary>
			kVarLoadMultHost = 610,

			/// <summary>
			/// Unknown fix node host
			/// </summary>
			kUnkFixHost = 611,

			/// <summary>
			/// differ fixation length for host
			/// </summary>
			kDiffFixLen = 612,

			/// <summary>
			/// Plate not flat errors
			/// </summary>
			kPlateNotFlat = 613,

			/// <summary>
			/// Profile already exists
			/// </summary>
			kProfExists = 614,

			/// <summary>
			/// Steel already exists
			/// </summary>
			kSteelExists = 615,

			/// <summary>
			/// Not supported ifc-file (ifcopenshell not funk)
			/// </summary>
			kIfcNotSupported = 616,

			/// <summary>
			/// Problem with opening VisorFiles files
			/// </summary>
			kErrorOpenVisor = 617,

			/// <summary>
			/// Problem with opening Sapfir files
			/// </summary>
			kErrorOpenSapfir = 618,

			/// <summary>
			/// Problem with opening 2 Sapfir files - sapb... and sapc...
			/// </summary>
			kErrorOpenSapfir2Files = 619,

			/// <summary>
			/// No LIRA-KM file
			/// </summary>
			kErrorNoLiraKmFile = 620,

			/// <summary>
			/// No file selected to open
			/// </summary>
			kErrorOpen0Files = 621,

			/// <summary>
			/// Plate Contour with no curves
			/// </summary>
			kPlateNoCurves = 622,

			/// <summary>
			/// Conversion load from LCS error
			/// </summary>
			kErrorConvLoadFromLcs = 623,

			/// <summary>
			/// Profile exists with different dimensions.
			/// </summary>
			kProfExistsDimsDiff = 624

		}

		/// <summary>
		/// The String for insertion into message text  
		/// </summary>
		string m_strPlace;

		/// <summary>
		/// Message
		/// </summary>
		public override string Message
		{
			get
			{
				string sMessage = "";
				switch (Code)
				{
					// kUnbCompare and kUnbCenter both show the same text.
					case (int)Coz.kUnbCompare: // Unbound geometrical curve
						sMessage = MessageStrings.ERR_UNBCENTR;
						break;
					case (int)Coz.kUnbCenter: // Unbound geometrical curve
						sMessage = MessageStrings.ERR_UNBCENTR;
						break;
					case (int)Coz.kUnkSecType: // Unknown section type
						sMessage = MessageStrings.ERR_UKSECTYPE;
						break;
					case (int)Coz.kNoNameNoDims: // No all profile dimensions have names
						sMessage = MessageStrings.OPTIONS_NONAMEDIMS;
						break;
					case (int)Coz.kProfNX: // No profile into x*x format
						sMessage = MessageStrings.ERR_PROFNX;
						break;
					case (int)Coz.kNoMatProperties: // No material properties founded
						sMessage = MessageStrings.ERR_NOMATPROPS;
						break;
					case (int)Coz.kSteelNX: // No steel into x*x format
						sMessage = MessageStrings.ERR_STEELNX;
						break;
					case (int)Coz.kDefMatProperties: // Material properties defined by default
						sMessage = MessageStrings.ERR_DEFMATPROPS;
						break;
					case (int)Coz.kUnkLCase: // Unknown load case
						sMessage = MessageStrings.ERR_UNKLCASE;
						break;
					case (int)Coz.kUnkLoadHost: // Unknown load host
						sMessage = MessageStrings.ERR_UNKLDHOST;
						break;
					case (int)Coz.kVarLoadMultHost: // Variable loads conflicts with multiple host
						sMessage = MessageStrings.ERR_VARLOADMULTHOST;
						break;
					case (int)Coz.kUnkFixHost: // Unknown fix node host
						sMessage = MessageStrings.ERR_UNKFIXHOST;
						break;
					case (int)Coz.kDiffFixLen: // differ fixation length for host
						sMessage = MessageStrings.ERR_DIFFFIXLEN;
						break;
					case (int)Coz.kPlateNotFlat: // Plate not flat errors
						sMessage = MessageStrings.ERR_PLATENOTFLAT;
						break;
					case (int)Coz.kProfExists: // Profile already exists
						sMessage = MessageStrings.ERR_PROFEXISTS;
						break;
					case (int)Coz.kSteelExists: // Steel already exists
						sMessage = MessageStrings.ERR_STEELEXISTS;
						break;
					case (int)Coz.kIfcNotSupported: // Not supported ifc-file (ifcopenshell not funk)
						sMessage = MessageStrings.ERR_IFCNOTSUPPORTED;
						break;
					case (int)Coz.kErrorOpenVisor: // Problem with opening VisorFiles files
						sMessage = MessageStrings.ERR_OPENVISOR;
						break;
					case (int)Coz.kErrorOpenSapfir: // Problem with opening Sapfir files
						sMessage = MessageStrings.ERR_OPENSAPFIR;
						break;
					case (int)Coz.kErrorOpenSapfir2Files: // Problem with opening 2 Sapfir files - sapb... and sapc...
						sMessage = MessageStrings.ERR_OPENSAPFIR2FILES;
						break;
					case (int)Coz.kErrorNoLiraKmFile: // No LIRA-KM file
						sMessage = MessageStrings.ERR_NOLIRAKM;
						break;
					case (int)Coz.kErrorOpen0Files: // No file selected to open
						sMessage = MessageStrings.ERR_OPEN0FILES;
						break;
					case (int)Coz.kPlateNoCurves: // Plate Contour with no curves
						sMessage = MessageStrings.ERR_NOCURVES;
						break;
					case (int)Coz.kErrorConvLoadFromLcs: // Conversion load from LCS error
						sMessage = MessageStrings.ERR_CONV_LOAD_FROM_LCS;
						break;
					case (int)Coz.kProfExistsDimsDiff: // Profile exists with different dimensions
						sMessage = MessageStrings.ERR_PROF_DIMS_DIFFER;
						break;
				}
				// string.Format throws FormatException if a resource text contains stray braces or
				// a placeholder index above {0}. A code outside Coz formats the empty string and
				// returns "".
				sMessage = string.Format(sMessage, m_strPlace);
				return sMessage;
			}
		}

		public ExportToLiraException(Coz eCode, string strPlace) : base((int)eCode)
		{
			m_strPlace = strPlace;
			// null becomes "" so {0} is filled with nothing rather than null.
			if (m_strPlace == null) m_strPlace = "";
		}

	}
}
