// Stand-in note: LiraCADlib.cs is decompiled from an embedded (NoPIA) interop and carries [TypeIdentifier].
// Bound to System.Runtime.InteropServices.TypeIdentifierAttribute, the C# compiler would treat its interfaces in
// Interop.LiraCADlib as local copies that ImportXLS may not use; inside namespace LiraCADlib this plain attribute
// takes the name instead (as KM.TypeIdentifierAttribute does for Interop.KM).
using System;

namespace LiraCADlib
{
    [AttributeUsage(AttributeTargets.Interface)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
    }
}
