/*
 * Converts mesh files by extension. A .poly contour is read and written with CpolyConductor. A
 * .mesh file is read with CmeshConductor and any other input with CobjConductor, and the nodes and
 * elements go to CstlConductor for .stl output or to CobjConductor for any other extension. Exit
 * code 0 means written, 1 a failed read or write, and 2 wrong arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using mshConductor;

// MeshConvert <input .mesh|.obj|.poly> <output .obj|.stl|.poly>
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("usage: MeshConvert <input .mesh|.obj|.poly> <output .obj|.stl|.poly>");
            return 2;
        }
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        string inExt = Path.GetExtension(args[0]).ToLower(), outExt = Path.GetExtension(args[1]).ToLower();
        List<mshNode> nodes;
        List<ElementLira> elements = null;
        List<string> errors;
        bool ok;
        // Both sides must be .poly; a .poly paired with any other extension is refused with code
        // 2.
        if (inExt == ".poly" || outExt == ".poly")
        {
            if (inExt != outExt)
            {
                Console.WriteLine("a .poly contour converts only to .poly");
                return 2;
            }
            CpolyConductor poly = new CpolyConductor(mshConductorLeng.eng);
            // The && skips WriteFile when ReadFile fails, and the counts print either way.
            ok = poly.ReadFile(args[0]) && poly.WriteFile(args[1]);
            Console.WriteLine("nodes " + poly.NodeArr.Count + ", segments " + poly.SegmentArr.Count);
            return Report(ok, poly.ErrorArr);
        }
        if (inExt == ".mesh")
        {
            CmeshConductor mesh = new CmeshConductor(mshConductorLeng.eng);
            ok = mesh.ReadFile(args[0]);
            nodes = mesh.NodeArr; elements = mesh.ElementLiraArr; errors = mesh.ErrorArr;
        }
        else
        {
            CobjConductor obj = new CobjConductor(mshConductorLeng.eng);
            ok = obj.ReadFile(args[0]);
            nodes = obj.NodeArr; elements = obj.ElementLiraArr; errors = obj.ErrorArr;
        }
        // The counts are printed before the read result is checked, so they also show on a failed
        // read.
        Console.WriteLine("read: nodes " + nodes.Count + ", elements " + elements.Count);
        if (!ok)
        {
            return Report(ok, errors);
        }
        if (outExt == ".stl")
        {
            CstlConductor stl = new CstlConductor(mshConductorLeng.eng) { NodeArr = nodes, ElementLiraArr = elements };
            return Report(stl.WriteFile(args[1]), stl.ErrorArr);
        }
        // Any output extension other than .stl, not only .obj, is written by the OBJ writer.
        CobjConductor writer = new CobjConductor(mshConductorLeng.eng) { NodeArr = nodes, ElementLiraArr = elements };
        return Report(writer.WriteFile(args[1]), writer.ErrorArr);
    }

    static int Report(bool ok, List<string> errors)
    {
        foreach (string e in errors)
        {
            Console.WriteLine("  " + e);
        }
        Console.WriteLine(ok ? "written" : "failed");
        return ok ? 0 : 1;
    }
}
