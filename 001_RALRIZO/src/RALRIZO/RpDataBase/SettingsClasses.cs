/*
 * Declares internal settings types: a holder for a section interface with a string and an angle, a
 * directory enum, and two settings enums whose members carry DisplayName2 keys.
 */
namespace RalriZo
{
  internal struct KmBeamSection
  {
    public KM.IKmBeamSection Sec;
    public string strSrtSecData;
    public double DeltaFi;
  }

  /// <summary>
  /// Explicit values are declared out of order. Converting to or from KM.LiraDirEnum goes by
  /// number, not by name.
  /// </summary>
  internal enum LiraDirEnum
  {
    kExe = 0,
    kLang = 2,
    kHelp = 3,
    kDb = 4,
    kSett = 1,
    kInBin = 6,
    kInText = 5,
    kOutText = 8,
    kOutBin = 7
  }

  internal enum DoIsc
  {
    [DisplayName2("SETT_NAME_ISC_METHOD_NONE")] kNone,
    [DisplayName2("SETT_NAME_ISC_METHOD_AXES")] kAxes,
    [DisplayName2("SETT_NAME_ISC_METHOD_AXES_EPS")] kAxesEps,
    [DisplayName2("SETT_NAME_ISC_METHOD_AXES_AND_VOLS")] kAxesAndVols,
    [DisplayName2("SETT_NAME_ISC_METHOD_VOLS")] kVols,
    [DisplayName2("SETT_NAME_ISC_METHOD_REAL_VOLS")] kRealVols,
  }

  internal enum IscParlBars
  {
    [DisplayName2("SETT_NAME_ISC_PARL_BARS_1_NODE")] k1Node,
    [DisplayName2("SETT_NAME_ISC_PARL_BARS_2_NODES")] k2Node,
    [DisplayName2("SETT_NAME_ISC_PARL_BARS_0_NODES")] k0Node,
    /// <summary>
    /// An alias for k1Node (value 0) with the same display key, so Enum.GetName(0) may return
    /// either name.
    /// </summary>
    [DisplayName2("SETT_NAME_ISC_PARL_BARS_1_NODE")] kRigidParlBars = k1Node,
  }
}
