/*
 * Declares value structs, enums and interfaces in namespace KM that match types in a COM type
 * library, so managed code can exchange geometry, loads, supports, materials and steel section
 * data with a COM component. The structs use sequential layout, and some use Pack = 4, so their
 * field order and packing set the native memory layout. Reordering or retyping fields would shift
 * every later offset. The interfaces are called through COM, and they pass these structs by value
 * or by ref pointer. The TypeIdentifier attributes let the runtime treat each type as equivalent
 * to the same-named type under the library's scope GUID.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace KM
{
  /// <summary>
  /// Collection interface whose COM enumerator makes foreach work through IEnumerable. Because it
  /// is ComImport, declaration order fixes each member's slot, so members must not be reordered.
  /// </summary>
  [ComImport]
  [Guid("A84C7579-2CFB-456F-8D99-E22F8AD3C629")]
  [TypeIdentifier()]
  [DefaultMember("Item")]
  public interface IKmPlates : IEnumerable
  {
    /// <summary>
    /// Each argument is marshaled as a VARIANT. If a C# caller omits an argument, Type.Missing is
    /// passed, and the component receives it as a not-supplied VARIANT.
    /// </summary>
    [DispId(1610743811)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    KmPlate Add(
      [Optional] [In] [MarshalAs(UnmanagedType.Struct)] object Sec,
      [Optional] [In] [MarshalAs(UnmanagedType.Struct)] object Cont,
      [Optional] [In] [MarshalAs(UnmanagedType.Struct)] object Ucs,
      [Optional] [In] [MarshalAs(UnmanagedType.Struct)] object Align,
      [Optional] [In] [MarshalAs(UnmanagedType.Struct)] object IsStructural);
  }

  [ComImport]
  [Guid("7598CD65-4B7C-4FBA-AC73-6D5418477ACF")]
  [TypeIdentifier()]
  public interface IKmUcs
  {
    /// <summary>
    /// Only a setter is declared, so Origin can be written from here but not read.
    /// </summary>
    [DispId(1610743808)]
    Point3D Origin
    {
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In] set;
    }

    /// <summary>
    /// XAxis is declared as an explicit set_/get_ method pair that shares one DispId instead of as
    /// a property. The setter takes the vector by ref, so it is passed as a pointer. Keep the pair
    /// in this order, because it sets their slots.
    /// </summary>
    [DispId(1610743810)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void set_XAxis([In] ref Vector3D pVal);

    [DispId(1610743810)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    Vector3D get_XAxis();

    [DispId(1610743812)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void set_YAxis([In] ref Vector3D pVal);

    [DispId(1610743812)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    Vector3D get_YAxis();

    /// <summary>
    /// Read-only here: no setter is declared for ZAxis.
    /// </summary>
    [DispId(1610743814)]
    Vector3D ZAxis { [DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

    /// <summary>
    /// Write-only here: a TransMatrix of 16 doubles is handed over by value.
    /// </summary>
    [DispId(1610743817)]
    TransMatrix TransformationMatrix
    {
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In] set;
    }

    /// <summary>
    /// The point is passed by pointer, and the result comes back as a new Point3D. UcsFrom is
    /// optional.
    /// </summary>
    [DispId(1610743819)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    Point3D Transform(
      [In] ref Point3D PointToTransform,
      [Optional] [In] [MarshalAs(UnmanagedType.Interface)] KmUcs UcsFrom);

    [DispId(1610743820)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    Vector3D TransformVector(
      [In] ref Vector3D VectorToTransform,
      [Optional] [In] [MarshalAs(UnmanagedType.Interface)] KmUcs UcsFrom);

    [DispId(1610743825)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void DoTranslate([In] double dx, [In] double dy, [In] double dz);

    /// <summary>
    /// Rotation defaults to 0.0, so callers may pass only the two points.
    /// </summary>
    [DispId(1610743828)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetFromPoints([In] ref Point3D Pt1, [In] ref Point3D Pt2, [In] double Rotation = 0.0);

    [DispId(1610743831)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    KmUcs Clone();
  }

  /// <summary>
  /// Declared as IUnknown-only, so it has no IDispatch and no DispIds. SetItem is reached only
  /// through its vtable slot, the first one after IUnknown's three methods.
  /// </summary>
  [ComImport]
  [Guid("619EFDBB-E5E4-46B2-B2C5-EA5DEB4AD2DB")]
  [TypeIdentifier()]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IKmXData
  {
    /// <summary>
    /// Val is marshaled as a VARIANT, so any value type that converts to a VARIANT can be stored
    /// under a one-byte key.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetItem([In] byte Key, [In] [MarshalAs(UnmanagedType.Struct)] object Val);
  }

  /// <summary>
  /// Beam record: section type, standard dimensions, up to six steel components, a text field, a
  /// position line and an angle.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  [Guid("25F7533C-5C08-400A-872B-593D7F1D0810")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmBeamData")]
  public struct KmBeamData
  {
    public short IsSteelSec;
    public KmLiraSectionConfigEnum StdType;
    public KmLiraSectionDimensions StdDims;
    public int SteelCompCnt;

    /// <summary>
    /// Marshaled as a fixed inline block of 6 KmShapeData. The struct's native size therefore does
    /// not depend on SteelCompCnt.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public KmShapeData[] SteelComp;

    /// <summary>
    /// Marshaled as a BSTR, so the string crosses the boundary as a COM-allocated copy.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string SteelStr;
    public Line3D Pos;
    public double Fi;
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmBeamPos")]
  [Guid("E238136A-65EE-41B1-8639-621A212098EC")]
  public struct KmBeamPos
  {
    public KmBeamPositionEnum Position;
    public double Fi;
    public Point3D Beg;
    public Point3D End;
    public Vector3D OffsetBeg;
    public Vector3D OffsetEnd;
  }

  [Guid("0CF7C7DD-6843-4013-B79F-A9BC5A6807F8")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmBeamPositionEnum")]
  public enum KmBeamPositionEnum
  {
    beamposCenter,
    beamposCenterleft,
    beamposCentertop,
    beamposCenterright,
    beamposCenterbottom,
    beamposTopleft,
    beamposBottomleft,
    beamposTopright,
    beamposBottomright,
  }

  /// <summary>
  /// sectUnknown has value 0, so a zero-initialized KmShapeData reports its Type as sectUnknown.
  /// </summary>
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmBeamSectionComponentEnum")]
  [Guid("6F3001EA-6935-4E5A-8F15-ACBECB937E2F")]
  public enum KmBeamSectionComponentEnum
  {
    sectUnknown,
    sectAngleEqual,
    sectAngleUneq,
    sectISection,
    sectChannel,
    sectPlate,
    sectTee,
    sectPipe,
    sectTubeSquare,
    sectTubeRect,
    sectCLike,
    sectRound,
    sectSquare,
    sectCable,
    sectZ,
    sectHat,
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmBrepFacet")]
  [Guid("55B334F3-BCFF-4880-9EE6-33A71F40E96B")]
  public struct KmBrepFacet
  {
    /// <summary>
    /// Exactly three inline vertices of 24 bytes each, 72 bytes in all, followed by an interface
    /// pointer to the facet's KmUcs.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public Point3D[] Vertex;
    [MarshalAs(UnmanagedType.Interface)]
    public KmUcs Ucs;
    public short SolidNo;
    public short FaceNo;
  }

  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmContourTypeEnum")]
  [Guid("50943F4B-9D6C-4979-81CF-810D1BA0152C")]
  public enum KmContourTypeEnum
  {
    /// <summary>
    /// kmcontourOuter is 0, so a default-initialized value means an outer contour.
    /// </summary>
    kmcontourOuter,
    kmcontourHole,
    kmcontourNonClosed,
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmFixityAreaData")]
  [Guid("0AFB36C9-6FF6-43D4-91DB-EC6179802600")]
  public struct KmFixityAreaData
  {
    /// <summary>
    /// The fixity structs grow from 3 to 4 to 6 doubles. Code that fills one must use the exact
    /// struct the called method expects.
    /// </summary>
    public double FX;
    public double FY;
    public double FZ;
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmFixityLineData")]
  [Guid("4D05DA69-0464-4E1C-AF5F-52E603ABA1CD")]
  public struct KmFixityLineData
  {
    public double FX;
    public double FY;
    public double FZ;
    public double FUX;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("C3B27DD0-6393-4F59-B578-063833068876")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmFixityPointData")]
  public struct KmFixityPointData
  {
    public double FX;
    public double FY;
    public double FZ;
    public double FUX;
    public double FUY;
    public double FUZ;
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmGuessPlatesFromSurfParams")]
  [Guid("529C137A-423A-4182-B968-C5C2B8619E11")]
  public struct KmGuessPlatesFromSurfParams
  {
    /// <summary>
    /// With default packing, the short at offset 8 is followed by 6 padding bytes. fStep lands at
    /// offset 16, and the struct size is 24.
    /// </summary>
    public double fThickness;
    public short bIsVertical;
    public double fStep;
  }

  [Guid("11748265-BFAF-41B9-BF9E-3C23CA771C3C")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmLiraSectionConfigEnum")]
  public enum KmLiraSectionConfigEnum
  {
    /// <summary>
    /// Values jump from 7 to 47 and are not contiguous. default(KmLiraSectionConfigEnum) is
    /// KmSectRect (0), not KmSectUndefined.
    /// </summary>
    KmSectUndefined = -1, // 0xFFFFFFFF
    KmSectRect = 0,
    KmSectTee = 1,
    KmSectTeeUpset = 2,
    KmSectISection = 3,
    KmSectChannel = 4,
    KmSectBox = 5,
    KmSectPipe = 6,
    KmSectBeam = 7,
    KmSectCross = 47, // 0x0000002F
    KmSectAngle = 48, // 0x00000030
    KmSectTeeNoSymm = 49, // 0x00000031
    KmSectTeeNoSymmUpset = 50, // 0x00000032
  }

  /// <summary>
  /// Pack = 4 with seven floats gives a 28-byte struct with no padding.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmLiraSectionDimensions")]
  [Guid("867A929F-D8EB-4EB9-8FE2-52E86502AEF8")]
  public struct KmLiraSectionDimensions
  {
    public float H;
    public float B;
    public float H1;
    public float H2;
    public float H3;
    public float B1;
    public float B2;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("6A9A92D2-82A3-494B-A797-0333CFCF66F5")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmLoadAreaData")]
  public struct KmLoadAreaData
  {
    /// <summary>
    /// Offsets: ForceDir 0, Force 24, IsProjective 32, IsHosted 34, Lcs 35. Padding brings the size
    /// to 40.
    /// </summary>
    public Vector3D ForceDir;
    public double Force;
    public short IsProjective;
    public byte IsHosted;
    public byte Lcs;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("C480CE44-5A57-4B24-8F41-0B82EA478D2B")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmLoadAreaData2")]
  public struct KmLoadAreaData2
  {
    /// <summary>
    /// The first five fields repeat KmLoadAreaData in the same order and types, so the two structs
    /// share their first 36 bytes. Force1 follows at offset 40.
    /// </summary>
    public Vector3D ForceDir;
    public double Force;
    public short IsProjective;
    public byte IsHosted;
    public byte Lcs;
    public double Force1;
    public double Force2;
    public double Force3;
    public Point2D Pt1;
    public Point2D Pt2;
    public Point2D Pt3;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("9D629B44-2FCC-4A65-B7A8-6BC0D023E5C3")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmLoadLineData")]
  public struct KmLoadLineData
  {
    public Vector3D ForceDir;
    public Vector3D MomentDir;
    public double Force1;
    public double Force2;
    public double Moment1;
    public double Moment2;
    public short IsProjective;
    public byte IsHosted;
    public byte Lcs;
    public Line3D Pos;
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmLoadPointData")]
  [Guid("9DD85EEA-9478-48CB-84F5-64D8FF2021B3")]
  public struct KmLoadPointData
  {
    public Vector3D ForceDir;
    public Vector3D MomentDir;
    public double Force;
    public double Moment;
    public Point3D Pos;
    /// <summary>
    /// A trailing byte after the Point3D, so the struct is padded up to a multiple of 8.
    /// </summary>
    public byte Lcs;
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmMaterialData")]
  [Guid("BD0112FD-F1DE-4D5E-BD55-DAE1DD085853")]
  public struct KmMaterialData
  {
    public double E;
    public double v;
    public double G;
    public double ro;
    public double A;
  }

  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmPlateAlignEnum")]
  [Guid("D5E8B1D0-C713-45D1-B57F-844F60CB1C89")]
  public enum KmPlateAlignEnum
  {
    /// <summary>
    /// kmplatealignTop is 0 and is the default value.
    /// </summary>
    kmplatealignTop,
    kmplatealignBottom,
    kmplatealignMiddle,
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("30C07682-6688-4B14-AE5F-CA05BB3475F9")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmPlateData")]
  public struct KmPlateData
  {
    /// <summary>
    /// Conts is typed as System.Array, so its element type is not fixed by this declaration.
    /// </summary>
    public Array Conts;
    [MarshalAs(UnmanagedType.Interface)]
    public KmUcs Ucs;
    public double Thickness;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("1161ED80-33A8-4B6C-97F8-602B929AABCE")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmResistanceData")]
  public struct KmResistanceData
  {
    public double Ry;
    public double Ru;
    public double Ryn;
    public double Run;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("903110E9-961D-4174-9288-A9ED9C185ADA")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.KmShapeData")]
  public struct KmShapeData
  {
    /// <summary>
    /// Type is a 4-byte enum followed by a 2-byte short, so H starts at offset 8 after padding.
    /// </summary>
    public KmBeamSectionComponentEnum Type;
    public short IsColdFormed;
    public double H;
    public double B;
    public double Tw;
    public double Tf;
    public double R;
    public double r1;
    public double D;
    public double A;
    public double P;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("D2C237CC-9801-48C2-99A2-F591BD4509F3")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.Line2D")]
  public struct Line2D
  {
    public Point2D Pt1;
    public Point2D Pt2;
  }

  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.Line3D")]
  [StructLayout(LayoutKind.Sequential)]
  [Guid("278CC2CA-F119-45E1-A7A8-C811C8BA500A")]
  public struct Line3D
  {
    public Point3D Pt1;
    public Point3D Pt2;
  }

  [Guid("31531D24-CB9F-4269-965C-C4A7899BB2E3")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.LiraDirEnum")]
  public enum LiraDirEnum
  {
    /// <summary>
    /// Values run 0 to 8 in declaration order. The same name is reused by a different enum in
    /// namespace RalriZo.
    /// </summary>
    kLiraDir_Base,
    kLiraDir_Settings,
    kLiraDir_Res,
    kLiraDir_Help,
    kLiraDir_Dbase,
    kLiraDir_TextData,
    kLiraDir_Data,
    kLiraDir_Work,
    kLiraDir_Rez,
  }

  [StructLayout(LayoutKind.Sequential)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.Point2D")]
  [Guid("1AD1CD28-F612-4C42-BA87-A230087EEB9E")]
  public struct Point2D
  {
    public double x;
    public double y;
  }

  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.Point3D")]
  [GuidAttribute("117773E4-9F18-4ED1-A0F7-F312D564A520")]
  [StructLayout(LayoutKind.Sequential)]
  public struct Point3D
  {
    public double x;
    public double y;
    public double z;
  }

  /// <summary>
  /// Pack = 4 record of 47 floats and one short. 37 floats occupy 148 bytes, AstmGrp sits at 148
  /// and 2 padding bytes follow. Ared starts at 152, and the last 10 floats bring the total size to
  /// 192 bytes.
  /// </summary>
  [Guid("16BC6A71-675B-4ACB-B074-3CEAB9A6DC27")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.SrtProfData3")]
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  public struct SrtProfData3
  {
    public float Wt;
    public float Per;
    public float H;
    public float Bf;
    public float Bfn;
    public float Tfn;
    public float Tw;
    public float Tf;
    public float Hef;
    public float Bef;
    public float Befn;
    public float R;
    public float Rbf;
    public float Hw;
    public float Yu;
    public float Yn;
    public float tg_a;
    public float A;
    public float Ix;
    public float Iy;
    public float Xl;
    public float Xr;
    public float S;
    public float Sy;
    public float Svp;
    public float Snp;
    public float Zx;
    public float Zy;
    public float Ad;
    public float Ad1;
    public float e0;
    public float Imin;
    public float J;
    public float Xt;
    public float Yt;
    public float Cw;
    public float Erp;
    public short AstmGrp;
    public float Ared;
    public float Wx;
    public float Wy;
    public float L0;
    public float Slope;
    public float Slope2;
    public float Rtw;
    public float Au;
    public float Av;
    public float Ys;
  }

  /// <summary>
  /// Twelve floats with Pack = 4, 48 bytes in total.
  /// </summary>
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.SrtProfDims3")]
  [Guid("34D549B4-F06B-4F82-9557-BF13D8404D98")]
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  public struct SrtProfDims3
  {
    public float H;
    public float B;
    public float Tw;
    public float Tf;
    public float R;
    public float r1;
    public float D;
    public float D2;
    public float B2;
    public float Slope;
    public float Slope2;
    public float r2;
  }

  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.SrtProfEnum")]
  [Guid("DEE90950-3075-4D2C-8550-4525446BC86A")]
  public enum SrtProfEnum
  {
    /// <summary>
    /// Named values are multiples of 100, from 100 to 1500. kSrtProf_Custom is 0 even though it is
    /// declared last, so it is the default value.
    /// </summary>
    kSrtProf_UR = 100, // 0x00000064
    kSrtProf_UN = 200, // 0x000000C8
    kSrtProf_DV = 300, // 0x0000012C
    kSrtProf_SV = 400, // 0x00000190
    kSrtProf_LI = 500, // 0x000001F4
    kSrtProf_TV = 600, // 0x00000258
    kSrtProf_TR = 700, // 0x000002BC
    kSrtProf_KK = 800, // 0x00000320
    kSrtProf_KP = 900, // 0x00000384
    kSrtProf_GC = 1000, // 0x000003E8
    kSrtProf_KR = 1100, // 0x0000044C
    kSrtProf_KV = 1200, // 0x000004B0
    kSrtProf_KAN = 1300, // 0x00000514
    kSrtProf_Z = 1400, // 0x00000578
    kSrtProf_P = 1500, // 0x000005DC
    kSrtProf_Custom = 0,
  }

  /// <summary>
  /// Six floats with Pack = 4, 24 bytes in total.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.SrtSteelData")]
  [Guid("F991ADF0-F743-4B57-B340-D4B4826C1739")]
  public struct SrtSteelData
  {
    public float Tmin;
    public float Tmax;
    public float Ryn;
    public float Run;
    public float Ry;
    public float Ru;
  }

  /// <summary>
  /// Sixteen doubles, 128 bytes, named m{row}{column}. Only this field order fixes their positions
  /// in memory.
  /// </summary>
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.TransMatrix")]
  [Guid("BBE0C656-64BA-43BD-BB08-CAB71AED42F3")]
  [StructLayout(LayoutKind.Sequential)]
  public struct TransMatrix
  {
    public double m11;
    public double m12;
    public double m13;
    public double m14;
    public double m21;
    public double m22;
    public double m23;
    public double m24;
    public double m31;
    public double m32;
    public double m33;
    public double m34;
    public double m41;
    public double m42;
    public double m43;
    public double m44;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("CE9AFCF5-D400-4E39-AFA4-BC9C6CB139A2")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.Vector2D")]
  public struct Vector2D
  {
    public double x;
    public double y;
  }

  [StructLayout(LayoutKind.Sequential)]
  [Guid("BE7D69C7-3F4E-40AD-A110-7C0A72565A42")]
  [TypeIdentifier("B2FE1917-E421-4154-BDEC-DF718DBA382E", "KM.Vector3D")]
  public struct Vector3D
  {
    public double x;
    public double y;
    public double z;
  }
}
