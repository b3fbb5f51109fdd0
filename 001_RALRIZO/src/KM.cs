/*
 * Declares managed views of COM interfaces from the KM namespace, each bound to its native
 * interface by the Guid and ComImport attributes, so calls go through runtime COM interop rather
 * than managed bodies. The methods carry InternalCall with the Runtime code type and have no
 * bodies, so the runtime supplies the calls. Structs go in by ref with In, so data flows one way
 * unless Out is also set. Arrays travel as untyped System.Array passed by ref.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;

/// <summary>
/// A generic enumerator contract outside the KM namespace, with no attributes binding it to COM.
/// </summary>
internal interface IEnumeratorT<T>
{
    T Current { get; }

    bool MoveNext();
    void Reset();
}

namespace KM
{
    /// <summary>
    /// TypeIdentifier lets the runtime treat this as equivalent to any other declaration that
    /// carries the same Guid.
    /// </summary>
    [Guid("1D76A58D-3A4C-4FEA-949E-DBF32403615F")]
    [ComImport]
    [TypeIdentifier]
    [CompilerGenerated]
    [DefaultMember("Item")]
    public interface IKmBeams : IEnumerable
    {
        /// <summary>
        /// DispId fixes the identifier used for late-bound calls, so it must match the native
        /// member. If IsStructural is omitted, true is passed.
        /// </summary>
        [DispId(1610743811)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        KmBeam Add([In][MarshalAs(UnmanagedType.Interface)] IKmBeamSection Sec, [In] ref KmBeamPos Pos, [In] bool IsStructural = true);
    }

    [Guid("D174912D-B63E-48A0-9604-F8BC0583ED9F")]
    [ComImport]
    [TypeIdentifier]
    [CompilerGenerated]
    public interface IKmBrepGuesser
    {
        /// <summary>
        /// Axis is marked Optional, so callers in languages that honor Optional may leave it out.
        /// pSecDims is filled only on the way out.
        /// </summary>
        [DispId(1610743808)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GuessBeamBrep([In] ref Array Faces, [In] bool IsSrt, out KmBeamData pSecDims, [In][Optional] ref Line3D Axis);
        /// <summary>
        /// pPlates is both In and Out, so the callee may replace or fill the array that the caller
        /// passes.
        /// </summary>
        [DispId(1610743813)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GuessPlatesFromSurf([In] ref Array Faces, [In] ref KmGuessPlatesFromSurfParams pParams, [Out][In] ref Array pPlates);
    }

    [Guid("5B3FF02A-9C07-429F-9F42-3FB9937B6712")]
    [ComImport]
    [TypeIdentifier]
    [CompilerGenerated]
    public interface IKmContour
    {
        /// <summary>
        /// Returns the contour type itself, marshalled as an interface pointer.
        /// </summary>
        [DispId(1610743815)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IKmContour Clone();
        [DispId(1610743820)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ApproxRounds([In] double Precision);
        [DispId(1610743826)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        Point2D GetCenter();
    }

    [Guid("770FDA22-4DC3-4509-B4C7-6B731C7427D6")]
    [ComImport]
    [TypeIdentifier]
    [CompilerGenerated]
    [DefaultMember("Item")]
    public interface IKmLoads : IEnumerable
    {
        [DispId(1610743812)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        KmLoadPoint AddPointLoad([In] ref KmLoadPointData Data);
        [DispId(1610743813)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        KmLoadLine AddLineLoad([In] ref KmLoadLineData Data, [In][Optional][MarshalAs(UnmanagedType.Interface)] IKmLinkedObj Host);
        [DispId(1610743815)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        KmLoadArea AddAreaLoad([In] ref KmLoadAreaData Data, [In][MarshalAs(UnmanagedType.Interface)] IKmContour Area, [In][MarshalAs(UnmanagedType.Interface)] KmUcs AreaUcs, [In][Optional][MarshalAs(UnmanagedType.Interface)] KmPlate Host);
        /// <summary>
        /// Unlike AddAreaLoad, this takes several contours as an untyped array.
        /// </summary>
        [DispId(1610743816)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        KmLoadArea AddAreaLoad2([In] ref KmLoadAreaData2 Data, [In] ref Array pContours, [In][MarshalAs(UnmanagedType.Interface)] KmUcs Ucs);
    }

    /// <summary>
    /// InterfaceIsIUnknown makes calls go through vtable slots rather than dispatch, so the slots
    /// follow declaration order and members must not be reordered.
    /// </summary>
    [Guid("B7898B50-F45A-491E-AA5A-1F5BD64BDF8B")]
    [ComImport]
    [TypeIdentifier]
    [CompilerGenerated]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IKmPersistStreamInit : IPersist
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InitNew();
    }
}
