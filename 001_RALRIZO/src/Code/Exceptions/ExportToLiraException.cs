/*
 * Export error identified by one of the Coz codes (600 to 624), which pass through CodeException
 * into HResult. Message picks a localized resource text for the code and fills its {0}
 * placeholder, if the text has one, with the place string given at construction. That place string
 * is stored as an empty string when null.
 */
using System;

namespace Exceptions
{
    public class ExportToLiraException : CodeException
    {
        /// <summary>
        /// Context text inserted into the message; the constructor makes it non-null.
        /// </summary>
        string m_strPlace;

        /// <summary>
        /// Built on every read: the switch maps Code to a resource string, then String.Format
        /// substitutes m_strPlace. A code without a case leaves the text empty, so Message returns
        /// an empty string. A resource text with a placeholder index above 0 would make
        /// String.Format throw FormatException, since only one argument is passed.
        /// </summary>
        public override string Message
        {
            get
            {
                String strMes = "";
                switch (Code)
                {
                    case (int)Coz.kUnbCompare           : strMes = RalriZo.Properties.Resources.ERR_UNBCENTR; break;
                    case (int)Coz.kUnbCenter            : strMes = RalriZo.Properties.Resources.ERR_UNBCENTR; break;
                    case (int)Coz.kUnkSecType           : strMes = RalriZo.Properties.Resources.ERR_UKSECTYPE; break;
                    case (int)Coz.kNoNameNoDims         : strMes = RalriZo.Properties.Resources.OPTIONS_NONAMEDIMS; break;
                    case (int)Coz.kProfNX               : strMes = RalriZo.Properties.Resources.ERR_PROFNX; break;
                    case (int)Coz.kNoMatProperties      : strMes = RalriZo.Properties.Resources.ERR_NOMATPROPS; break;
                    case (int)Coz.kSteelNX              : strMes = RalriZo.Properties.Resources.ERR_STEELNX; break;
                    case (int)Coz.kDefMatProperties     : strMes = RalriZo.Properties.Resources.ERR_DEFMATPROPS; break;
                    case (int)Coz.kUnkLCase             : strMes = RalriZo.Properties.Resources.ERR_UNKLCASE; break;
                    case (int)Coz.kUnkLoadHost          : strMes = RalriZo.Properties.Resources.ERR_UNKLDHOST; break;
                    case (int)Coz.kVarLoadMultHost      : strMes = RalriZo.Properties.Resources.ERR_VARLOADMULTHOST; break;
                    case (int)Coz.kUnkFixHost           : strMes = RalriZo.Properties.Resources.ERR_UNKFIXHOST; break;
                    case (int)Coz.kDiffFixLen           : strMes = RalriZo.Properties.Resources.ERR_DIFFFIXLEN; break;
                    case (int)Coz.kPlateNotFlat         : strMes = RalriZo.Properties.Resources.ERR_PLATENOTFLAT; break;
                    case (int)Coz.kProfExists           : strMes = RalriZo.Properties.Resources.ERR_PROFEXISTS; break;
                    case (int)Coz.kSteelExists          : strMes = RalriZo.Properties.Resources.ERR_STEELEXISTS; break;
                    case (int)Coz.kIfcNotSupported      : strMes = RalriZo.Properties.Resources.ERR_IFCNOTSUPPORTED; break;
                    case (int)Coz.kErrorOpenVisor       : strMes = RalriZo.Properties.Resources.ERR_OPENVISOR; break;
                    case (int)Coz.kErrorOpenSapfir      : strMes = RalriZo.Properties.Resources.ERR_OPENSAPFIR; break;
                    case (int)Coz.kErrorOpenSapfir2Files: strMes = RalriZo.Properties.Resources.ERR_OPENSAPFIR2FILES; break;
                    case (int)Coz.kErrorNoLiraKmFile    : strMes = RalriZo.Properties.Resources.ERR_NOLIRAKM; break;
                    case (int)Coz.kErrorOpen0Files      : strMes = RalriZo.Properties.Resources.ERR_OPEN0FILES; break;
                    case (int)Coz.kPlateNoCurves        : strMes = RalriZo.Properties.Resources.ERR_NOCURVES; break;
                    case (int)Coz.kErrorConvLoadFromLcs : strMes = RalriZo.Properties.Resources.ERR_CONV_LOAD_FROM_LCS; break;
                    case (int)Coz.kProfExistsDimsDiff   : strMes = RalriZo.Properties.Resources.ERR_PROF_DIMS_DIFFER; break;
                }
                // For example, a text containing {0} built with place "Beam 12" returns that text
                // with Beam 12 in place of {0}; built without a place, {0} becomes empty.
                strMes = String.Format(strMes, m_strPlace);
                return strMes;
            }
        }

        /// <summary>
        /// Codes run contiguously from 600; the numeric value is what reaches HResult, so
        /// renumbering a member also changes the HResult reported for it.
        /// </summary>
        public enum Coz : int
        {
            kUnbCompare            = 600,
            kUnbCenter             = 601,
            kUnkSecType            = 602,
            kNoNameNoDims          = 603,
            kProfNX                = 604,
            kNoMatProperties       = 605,
            kSteelNX               = 606,
            kDefMatProperties      = 607,
            kUnkLCase              = 608,
            kUnkLoadHost           = 609,
            kVarLoadMultHost       = 610,
            kUnkFixHost            = 611,
            kDiffFixLen            = 612,
            kPlateNotFlat          = 613,
            kProfExists            = 614,
            kSteelExists           = 615,
            kIfcNotSupported       = 616,
            kErrorOpenVisor        = 617,
            kErrorOpenSapfir       = 618,
            kErrorOpenSapfir2Files = 619,
            kErrorNoLiraKmFile     = 620,
            kErrorOpen0Files       = 621,
            kPlateNoCurves         = 622,
            kErrorConvLoadFromLcs  = 623,
            kProfExistsDimsDiff    = 624,
        }

        /// <summary>
        /// Casts the enum to int for the base, which sets Code and HResult; strPlace defaults to
        /// null and is normalized to an empty string so String.Format in Message always gets a
        /// non-null argument.
        /// </summary>
        public ExportToLiraException(Coz eCode, string strPlace = null) : base((int)eCode)
        {
            m_strPlace = strPlace;
            if (m_strPlace == null)
                m_strPlace = "";
        }
    }
}
