// Stand-in note: KM.cs and Math.cs are decompiled from an embedded (NoPIA) interop and carry [TypeIdentifier].
// Bound to System.Runtime.InteropServices.TypeIdentifierAttribute, the C# compiler would treat every such type
// of Interop.KM as a local copy that other assemblies may not use; inside namespace KM this plain attribute
// takes the name instead, so RalriZo and ImportXLS can use the KM types.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RalriZo")]
[assembly: InternalsVisibleTo("Tests")]

namespace KM
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Class)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }
}
