/*
 * Defines the error types thrown by the contour builder and the export. Each carries an integer
 * code that selects a localized resource text for Message, and the shared base also packs that
 * code into the exception's HResult. ExportToLiraException also fills a place string into its
 * message text. Codes are plain enum values: ContourException counts from 700 and
 * ExportToLiraException from 600.
 */
using System;
using System.Resources;

namespace RalriZo.Exceptions
    {
    /// <summary>
    /// Raised while chaining curves into closed contours; Message is picked from the resource
    /// strings by Code and is empty for a code the switch does not list.
    /// </summary>
    class ContourException : CodeException
        {
        public enum Coz
            {
            /// <summary>
            /// Later members take consecutive values, so kErrArc is 701, kErrClose 702 and kNoFlat
            /// 703; inserting a member shifts the codes after it.
            /// </summary>
            kUnclPrevCont = 700,
            kErrArc,
            kErrClose,
            kNoFlat
            }


        public override string Message
            {
            get
                {
                string s = "";
                switch (Code)
                    {
                    case (int)Coz.kUnclPrevCont: s = RalriZo.Properties.Resources.ERR_CONTCLOSED; break;
                    case (int)Coz.kErrArc: s = RalriZo.Properties.Resources.ERR_CONTARC; break;
                    case (int)Coz.kErrClose: s = RalriZo.Properties.Resources.ERR_CONTCLOSE; break;
                    case (int)Coz.kNoFlat: s = RalriZo.Properties.Resources.ERR_CONTNOFLAT; break;
                    }
                return s;
                }
            }

        public ContourException(Coz Code) : base((int)Code)
            {
            }
        }

    public class ExportToLiraException : CodeException
        {
        public enum Coz
            {
            /// <summary>
            /// Members after kUnbCompare are numbered consecutively from 600, so kUnbCenter is 601
            /// and kUnkSecType 602. These numbers also end up in HResult, so reordering or
            /// inserting members changes the reported codes.
            /// </summary>
            kUnbCompare = 600,
            kUnbCenter,

            kUnkSecType,

            kNoNameNoDims,

            kProfNX,

            kNoMatProperties,

            kSteelNX,

            kDefMatProperties,


            kUnkLCase,

            kUnkLoadHost,

            kVarLoadMultHost,

            kUnkFixHost,

            kDiffFixLen,

            kPlateNotFlat,

            kProfExists,

            kSteelExists,

            kIfcNotSupported,

            kErrorOpenVisor,
            kErrorOpenSapfir,
            kErrorOpenSapfir2Files,
            kErrorNoLiraKmFile,
            kErrorOpen0Files,

            kPlateNoCurves,

            kErrorConvLoadFromLcs,

            kProfExistsDimsDiff
            }

        /// <summary>
        /// Text substituted into the resource message by String.Format; it is not null after
        /// construction.
        /// </summary>
        private string m_strPlace;


        public override string Message
            {
            get
                {
                string s = "";
                switch (Code)
                    {
                    // kUnbCompare and kUnbCenter share the same message text.
                    case (int)Coz.kUnbCompare: s = RalriZo.Properties.Resources.ERR_UNBCENTR; break;
                    case (int)Coz.kUnbCenter: s = RalriZo.Properties.Resources.ERR_UNBCENTR; break;
                    case (int)Coz.kUnkSecType: s = RalriZo.Properties.Resources.ERR_UKSECTYPE; break;
                    case (int)Coz.kNoNameNoDims: s = RalriZo.Properties.Resources.OPTIONS_NONAMEDIMS; break;
                    case (int)Coz.kProfNX: s = RalriZo.Properties.Resources.ERR_PROFNX; break;

                    case (int)Coz.kNoMatProperties: s = RalriZo.Properties.Resources.ERR_NOMATPROPS; break;
                    case (int)Coz.kSteelNX: s = RalriZo.Properties.Resources.ERR_STEELNX; break;
                    case (int)Coz.kDefMatProperties: s = RalriZo.Properties.Resources.ERR_DEFMATPROPS; break;

                    case (int)Coz.kUnkLCase: s = RalriZo.Properties.Resources.ERR_UNKLCASE; break;
                    case (int)Coz.kUnkLoadHost: s = RalriZo.Properties.Resources.ERR_UNKLDHOST; break;
                    case (int)Coz.kVarLoadMultHost: s = RalriZo.Properties.Resources.ERR_VARLOADMULTHOST; break;
                    case (int)Coz.kUnkFixHost: s = RalriZo.Properties.Resources.ERR_UNKFIXHOST; break;
                    case (int)Coz.kDiffFixLen: s = RalriZo.Properties.Resources.ERR_DIFFFIXLEN; break;
                    case (int)Coz.kPlateNotFlat: s = RalriZo.Properties.Resources.ERR_PLATENOTFLAT; break;

                    case (int)Coz.kProfExists: s = RalriZo.Properties.Resources.ERR_PROFEXISTS; break;
                    case (int)Coz.kSteelExists: s = RalriZo.Properties.Resources.ERR_STEELEXISTS; break;
                    case (int)Coz.kIfcNotSupported: s = RalriZo.Properties.Resources.ERR_IFCNOTSUPPORTED; break;

                    case (int)Coz.kErrorOpenVisor: s = RalriZo.Properties.Resources.ERR_OPENVISOR; break;
                    case (int)Coz.kErrorOpenSapfir: s = RalriZo.Properties.Resources.ERR_OPENSAPFIR; break;
                    case (int)Coz.kErrorOpenSapfir2Files: s = RalriZo.Properties.Resources.ERR_OPENSAPFIR2FILES; break;
                    case (int)Coz.kErrorNoLiraKmFile: s = RalriZo.Properties.Resources.ERR_NOLIRAKM; break;
                    case (int)Coz.kErrorOpen0Files: s = RalriZo.Properties.Resources.ERR_OPEN0FILES; break;

                    case (int)Coz.kPlateNoCurves: s = RalriZo.Properties.Resources.ERR_NOCURVES; break;
                    case (int)Coz.kErrorConvLoadFromLcs: s = RalriZo.Properties.Resources.ERR_CONV_LOAD_FROM_LCS; break;

                    case (int)Coz.kProfExistsDimsDiff: s = RalriZo.Properties.Resources.ERR_PROF_DIMS_DIFFER; break;
                    }

                // Resource texts may hold a {0} placeholder for the place. A code with no case
                // leaves s empty, and formatting the empty string gives an empty message.
                s = String.Format(s, m_strPlace);

                return s;
                }
            }


        public ExportToLiraException(Coz eCode, string strPlace) : base((int)eCode)
            {
            m_strPlace = strPlace;

            // A null place is stored as an empty string so that the message formatting has a value
            // to insert.
            if (m_strPlace == null)
                {
                m_strPlace = "";
                }
            }
        }


    /// <summary>
    /// Base for coded exceptions: the constructor derives HResult from Code, so both start out
    /// describing the same error.
    /// </summary>
    public abstract class CodeException : Exception
        {
        public int Code;

        const uint FACILITY_ITF = 4;

        const uint SEVERITY = 3;

        /// <summary>
        /// Sets the top bit and facility 4 above the code in the low bits; for example, code 600
        /// (0x258) gives 0x80040258.
        /// </summary>
        public static uint MakeHResult(int Code)
            {
            return (uint)(0x80000000 | (FACILITY_ITF << 16) | Code);
            }

        public CodeException(int code)
            {
            this.Code = code;

            this.HResult = (int)MakeHResult(code);
            }

        /// <summary>
        /// Private parameterless constructor, so derived classes have to pass a code through the
        /// int constructor.
        /// </summary>
        private CodeException()
            {
            }
        }
    }
