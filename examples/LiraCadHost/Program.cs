/*
 * Main checks for one argument, sets the thread culture, points the catalogue directories registry
 * value at the dbase folder beside the executable, registers a new Engine and runs the import.
 * Print then dumps what the engine holds. Kinds, Num and Points turn type codes, values and point
 * lists into readable text, and PrintModel walks each model's holes recursively.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using KM;
using LiraCAD;
using Microsoft.Win32;

// LiraCadHost <file.xlsx>: plays LIRA-CAD for the SAF import plug-in. It creates the stand-in engine with an
// empty project, registers it with the SafImport.dll stand-in, calls ImportXLS.Import.NodeImport(path) as
// LIRA-CAD's SafImport.dll does, and prints what the engine then holds.
static class Program
{
    /// <summary>
    /// Type codes missing here print as "type" followed by the code.
    /// </summary>
    static readonly Dictionary<int, string> Kinds = new Dictionary<int, string>
    {
        { 4, "polyline" }, { 10, "wall" }, { 11, "slab" }, { 12, "column" }, { 13, "beam" }, { 30, "hole" },
        { 62, "prism" }, { 128, "other" }, { 22, "moment" }, { 65557, "point force" }, { 131093, "point moment" }, { 262165, "load" }
    };

    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: LiraCadHost <SAF file.xlsx>");
            return 2;
        }
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // LIRA's section catalogues: the samples beside this program
        Registry.SetValue(KmLiraDirectories.RegistryKey + @"\Directories", "Dbase", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dbase"));

        Engine engine = new Engine();
        engine.Register();
        int made = ImportXLS.Import.NodeImport(Path.GetFullPath(args[0]));
        Console.WriteLine("NodeImport returned " + made);
        Print(engine);
        // The exit code is 0 whatever NodeImport returned; only a wrong argument count gives 2.
        return 0;
    }

    static string Num(object v)
    {
        // Arrays print recursively in parentheses and doubles with at most three decimals: 1.23456
        // gives "1.235", 2.0 gives "2", and { 1.0, 2.5 } gives "(1; 2.5)".
        if (v is object[] a)
            return "(" + string.Join("; ", a.Select(Num)) + ")";
        return v is double d ? d.ToString("0.###", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    static string Points(List<double[]> pts)
    {
        // Each point prints as its coordinates in parentheses, separated by commas, and points are
        // separated by spaces, e.g. "(0,0,0) (6,0,0)".
        return string.Join(" ", pts.Select(p => "(" + string.Join(",", p.Select(c => Num(c))) + ")"));
    }

    static void Print(Engine engine)
    {
        Document doc = engine.App.Document;
        foreach (string m in engine.App.Messages)
            Console.WriteLine("message: " + m);
        // The suffix shows whether any undo group was still open once the import returned.
        Console.WriteLine("undo groups: " + string.Join(", ", doc.UndoGroups) + (doc.OpenUndoGroups == 0 ? " (closed)" : " (open)"));
        Console.WriteLine("materials:");
        foreach (var m in doc.Materials)
            Console.WriteLine("  " + m.Key + " " + m.Value);
        Console.WriteLine("sections (project library):");
        foreach (Model s in doc.Library)
        {
            Console.WriteLine("  " + string.Join(", ", s.Params.Select(p => p.Key + "=" + Num(p.Value))));
            foreach (Model c in s.Contours)
                Console.WriteLine("    contour " + Points(c.Points));
        }
        Console.WriteLine("load cases:");
        for (int i = 0; i < doc.LoadCases.Count; i++)
            Console.WriteLine("  " + (i + 1) + " " + doc.LoadCases[i].Name);
        foreach (LoadCombination c in doc.LoadCombinations)
            Console.WriteLine("combination " + c.Name + ": " + string.Join(" + ", c.LoadCases.Zip(c.Factors, (n, f) => Num(f) + "*" + n)));
        foreach (Storey s in engine.TempProject.Storeys)
        {
            Console.WriteLine("storey \"" + s.Name + "\": level " + Num(s.Level) + ", height " + Num(s.Height) + ", " + s.CountModel + " models");
            foreach (Model m in s.Models)
                PrintModel(m, "  ");
        }
    }

    static void PrintModel(Model m, string indent)
    {
        Console.WriteLine(indent + (Kinds.TryGetValue(m.Type, out string kind) ? kind : "type " + m.Type) + " " + Points(m.Points));
        foreach (var p in m.Params)
            Console.WriteLine(indent + "  " + p.Key + " = " + Num(p.Value));
        // Holes are printed as models themselves, two spaces deeper.
        foreach (Model h in m.Holes)
            PrintModel(h, indent + "  ");
    }
}
