// Stand-in for the LIRA KM kernel (KM.dll COM server): the KM types the decompiled KM.cs / Math.cs name
// and nobody declares. Classes are created by KmCreator.New("Km.<Name>") as KM.<Name>.
using System.Runtime.InteropServices;

namespace KM
{
    [ComImport, Guid("0000010C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersist
    {
    }

    public interface IKmLinkedObj
    {
    }

    public interface IKmBeamSection
    {
    }

    public class KmUcs
    {
    }

    public class KmBeam
    {
    }

    public class KmPlate
    {
    }

    public class KmLoadPoint
    {
    }

    public class KmLoadLine
    {
    }

    public class KmLoadArea
    {
    }
}
