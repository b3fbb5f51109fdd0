/*
 * Declares the COM interfaces through which the importer reaches an external application's
 * document, factory, engine, project and storey objects. Each interface is identified to the CLR
 * by its GUID and marked as an embedded type identifier. This means it is treated as equivalent to
 * any other interface carrying the same GUID, without a separate interop assembly. Nothing is
 * implemented here: every member marked InternalCall is routed by the runtime to the COM object,
 * using the dispatch ids given. Navigation methods mostly return IDispatch pointers, typed as
 * object or dynamic, which can be cast to the matching interface declared below.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace LiraCADlib
{
    /// <summary>
    /// With TypeIdentifier, the GUID rather than this assembly decides the interface's identity.
    /// Changing the GUID or a DispId breaks the match with the server object, even though the code
    /// still compiles.
    /// </summary>
    [ComImport]
    [Guid("11361B05-D4ED-4DBD-8570-D4B3C074DDE2")]
    [TypeIdentifier]
    public interface IAutoDocument
    {
        /// <summary>
        /// Only a getter is declared, so assigning TypeModel from C# does not compile.
        /// </summary>
        [DispId(1)]
        int TypeModel
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        /// <summary>
        /// The result is dynamic, so its members are resolved at run time through IDispatch. A
        /// misspelt member surfaces only as a runtime exception, not a compile error.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic GetApplication();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object NewProject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetProjectByID([In] int idProject);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void DrawModel([In] int drawParam);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetActiveProject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetActiveStorey();

        /// <summary>
        /// IndexerName exposes this indexer to COM as a named property called Parameter, while C#
        /// code writes document["name"]. Values cross as VARIANTs in both directions. Because the
        /// type is dynamic, the result needs no cast but is also unchecked at compile time.
        /// </summary>
        [IndexerName("Parameter")]
        [DispId(43)]
        dynamic this[[In][MarshalAs(UnmanagedType.BStr)] string name]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(43)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(43)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(50)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetSetMaterials();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(59)]
        void EndGroupUndo();

        /// <summary>
        /// IdObject is marshalled as a VARIANT, so any boxable value can be passed, while
        /// pathProject travels as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(60)]
        void BeginGroupUndoParam([In] int IdCommand, [In][MarshalAs(UnmanagedType.BStr)] string pathProject, [In][MarshalAs(UnmanagedType.Struct)] object IdObject);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(75)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic GetFactory();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(83)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object AddToLibPrj([In][MarshalAs(UnmanagedType.IDispatch)] object pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(106)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetLibModByID([In] int idMod);

        /// <summary>
        /// Strings are marshalled as BSTRs and the three integers are passed unchanged, with no
        /// range check on this side. The meaning of the returned int is decided by the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(109)]
        int GetLoadCaseByNameBySaf([In][MarshalAs(UnmanagedType.BStr)] string sNameLC, [In] int actionTp, [In] int loadTp, [In] int durTp);

        /// <summary>
        /// loadNameVal and coefVal are sent as VARIANTs. Whatever shape the server expects for them
        /// must be built by the caller, because the declaration accepts any object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(110)]
        void AddLoadCombinationBySaf([In][MarshalAs(UnmanagedType.BStr)] string strName, [In] int dwMode, [In] int idx, [In] double dCoeff, [In][MarshalAs(UnmanagedType.Struct)] object loadNameVal, [In][MarshalAs(UnmanagedType.Struct)] object coefVal);
    }

    [ComImport]
    [Guid("CFD9BAF0-E497-4297-9F36-124EE1E6CE07")]
    [TypeIdentifier]
    public interface IAutoFactory
    {
        /// <summary>
        /// Both factory methods take the model type as a plain int, unchecked here, and return
        /// dynamic, so calls on the new model are late-bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic NewModel3D([In] int TypeModel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic NewModel([In] int TypeModel);
    }

    [ComImport]
    [Guid("11784222-79FC-44B9-8600-B22195879973")]
    [TypeIdentifier]
    public interface IAutoEngine
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(106)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic GetTempProject();
    }

    [ComImport]
    [Guid("495CA34D-BC4E-4B7B-8736-E2B28EBF6285")]
    [TypeIdentifier]
    public interface IAutoProject
    {
        [DispId(2)]
        int CountStorey
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetStoreyByIndex([In] int indexStorey);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void DelStoreyByIndex([In] int indexStorey);

        /// <summary>
        /// Unlike the document's indexer, this one is typed object. Callers must cast or convert
        /// the returned VARIANT value themselves before using it.
        /// </summary>
        [IndexerName("Parameter")]
        [DispId(12)]
        object this[[In][MarshalAs(UnmanagedType.BStr)] string name]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(12)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(12)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// The storey name is sent as a BSTR, and the new storey comes back as a bare IDispatch
        /// object that can be cast to IAutoStorey.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object NewStorey([In][MarshalAs(UnmanagedType.BStr)] string nameStorey);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetFirstStorey([In] int b_up);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetModelByID([In] int idModel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(43)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic GetDocument();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(45)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object FindStoreyByLevel([In] double level);
    }

    [ComImport]
    [Guid("1F7FC094-D8CC-417C-ABD7-E4C4641AE798")]
    [TypeIdentifier]
    public interface IAutoStorey
    {
        [DispId(2)]
        int CountModel
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
        }

        /// <summary>
        /// Same named Parameter property as on the project, again typed object, so each read needs
        /// an explicit conversion.
        /// </summary>
        [IndexerName("Parameter")]
        [DispId(12)]
        object this[[In][MarshalAs(UnmanagedType.BStr)] string name]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(12)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(12)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object NewModel([In] int TypeModel);

        /// <summary>
        /// The VARIANT is passed by reference in both directions. The caller must supply a
        /// variable, not a literal, and reads the server's result from that same variable after the
        /// call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        void GetValueLevel([In][Out][MarshalAs(UnmanagedType.Struct)] ref object arrayLevel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(25)]
        void SetActive();
    }


}
