// RevitHost: plays Revit's part for the RalriZo add-in, and no more. It writes LIRA-SAPR's folders and product to
// the registry (as LIRA's setup does), reads the add-in manifest and loads the assembly, calls App.OnStartup,
// opens a model file through the Revit stand-in, runs the command class named on the command line as a ribbon
// button does, and runs the message loop while a form is open. --press names controls that a user would use,
// in order ("buttonExport2", "m_LbErrs=0", "checkBoxExportIfc=true"); message boxes are then printed and closed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;

namespace RevitHost
{
    public static class Host
    {
        /// <summary>
        /// Must equal the key KmLiraDirectories reads, or every folder the add-in asks for comes
        /// back as "".
        /// </summary>
        const string LiraKey = @"HKEY_CURRENT_USER\Software\JALTAVIO\LIRA-SAPR";

        // LIRA-SAPR installed in Dir: Settings, Dbase, Help below it, models in Dir/Data
        public static void SetUpLira(string Dir)
        {
            // Values are folders below Dir. For example, with Dir C:\Lira, Settings is
            // C:\Lira\Settings, Res (empty) is C:\Lira itself, and TextData, Data, Work and Rez
            // all share C:\Lira\Data.
            var dirs = new Dictionary<string, string>
            {
                { "Base", Dir }, { "Settings", "Settings" }, { "Res", "" }, { "Help", "Help" }, { "Dbase", "Dbase" },
                { "TextData", "Data" }, { "Data", "Data" }, { "Work", "Data" }, { "Rez", "Data" },
            };
            // Value names are the LiraDirEnum names without their "kLiraDir_" prefix. Base is
            // written as Dir unchanged.
            foreach (var d in dirs)
                Registry.SetValue(LiraKey + @"\Directories", d.Key, d.Key == "Base" ? Dir : Path.Combine(Dir, d.Value));
            Registry.SetValue(LiraKey, "Product", "LIRA-SAPR 2024");
            // Only Data is created, because the add-in writes models there. Settings, Dbase and
            // Help must already exist if they are needed.
            Directory.CreateDirectory(Path.Combine(Dir, "Data"));
        }

        // Windows' folder, which holds explorer.exe, on the PATH
        public static void SetUpWindows()
        {
            string win = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Windows");
            // The folder goes ahead of the rest of PATH, so its explorer.exe is found before any
            // other.
            Environment.SetEnvironmentVariable("PATH", win + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        // the add-in's assembly and its application class, as the manifest names them (paths relative to it)
        public static IExternalApplication LoadAddIn(string AddinFile, out Assembly Asm)
        {
            // The manifest's root wraps the AddIn element, and only the first AddIn is used.
            XElement addIn = XElement.Load(AddinFile).Element("AddIn");
            // Manifests use backslashes, so they are turned into this platform's separator.
            string path = addIn.Element("Assembly").Value.Trim().Replace('\\', Path.DirectorySeparatorChar);
            // The assembly path is resolved against the manifest's folder, not the working
            // directory.
            Asm = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(AddinFile)), path));
            // A class name that is not in the assembly gives null here.
            return (IExternalApplication)Asm.CreateInstance(addIn.Element("FullClassName").Value.Trim());
        }

        // Revit's main window, the owner of the add-in's modeless forms
        public static Form MainWindow;

        public static UIApplication OpenModel(string ModelFile)
        {
            // One main window is kept for all models. The message loop ignores it, so it never
            // keeps the loop running.
            if (MainWindow == null)
            {
                MainWindow = new Form { Text = "Revit (stand-in)", WindowState = FormWindowState.Minimized };
                MainWindow.Show();
            }
            var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            app.ActiveUIDocument = new UIDocument(app.Application.OpenDocumentFile(ModelFile));
            return app;
        }

        public static Result RunCommand(Assembly Asm, string ClassName, UIApplication App, out string Message)
        {
            var cmd = (IExternalCommand)Asm.CreateInstance(ClassName);
            Message = "";
            try
            {
                return cmd.Execute(new ExternalCommandData(App), ref Message, new ElementSet());
            }
            catch (Exception e)   // Revit shows what a command throws, and the command fails
            {
                Message = e.Message;
                return Result.Failed;
            }
        }

        // the message loop while a form is open; Presses are done one a tick, then the forms left are printed and closed
        public static void RunMessageLoop(IList<string> Presses, TextWriter Log)
        {
            // With no presses the queue is empty and the timer never closes forms. The loop then
            // lasts until the user closes them.
            var todo = new Queue<string>(Presses ?? new string[0]);
            int waited = 0;
            // This WinForms timer ticks on this thread, inside DoEvents below.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                List<Form> forms = Application.OpenForms.Cast<Form>().Where(f => f != MainWindow).ToList();
                // Open message boxes are handled before any press, so a press that raises a box
                // waits until that box is closed.
                Form box = forms.FirstOrDefault(f => f.GetType().FullName.Contains("MessageBox"));
                if (box != null)
                {
                    // This is read by reflection. Where the box's type has no such field, only the
                    // caption is logged.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Log.WriteLine("Message: " + box.Text + ": " + (text != null ? text.GetValue(box) : ""));
                    box.Close();
                }
                else if (todo.Count != 0)
                {
                    // A control not found yet is retried every tick. After 51 misses, about 5 s at
                    // 100 ms, the press is dropped without a log line.
                    if (Press(forms, todo.Peek(), Log) || ++waited > 50)
                    {
                        todo.Dequeue();
                        waited = 0;
                    }
                }
                else if (Presses != null)
                    foreach (Form f in forms)
                    {
                        // This runs only when presses were given and all of them are done. Closing
                        // every form ends the loop below.
                        Log.WriteLine("Form: " + f.Text);
                        foreach (ListBox lb in All(f).OfType<ListBox>())
                            foreach (object item in lb.Items)
                                Log.WriteLine("  " + lb.Name + ": " + item);
                        f.Close();
                    }
            };
            timer.Start();
            // The loop ends as soon as only MainWindow is open. If the command opened no form, it
            // returns at once and the presses are never made.
            while (Application.OpenForms.Cast<Form>().Any(f => f != MainWindow))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            timer.Stop();
            timer.Dispose();
        }

        static IEnumerable<Control> All(Control c)
        {
            // Depth first, each control before its children.
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
        }

        static bool Press(List<Form> Forms, string What, TextWriter Log)
        {
            // Splits at the first '=' only, so a value may itself contain '='.
            string[] nv = What.Split(new[] { '=' }, 2);
            // This takes the first control with that name over all open forms.
            Control c = Forms.SelectMany(All).FirstOrDefault(k => k.Name == nv[0]);
            if (c == null)
                return false;
            // Every enclosing tab page is selected, as a user would have to do before reaching the
            // control.
            for (Control p = c; p != null; p = p.Parent)
                if (p is TabPage)
                    ((TabControl)p.Parent).SelectedTab = (TabPage)p;
            Log.WriteLine("Press: " + What);
            // A name without a value must be a button; any other control throws here. int.Parse
            // and bool.Parse throw on bad values.
            if (nv.Length == 1)
                ((IButtonControl)c).PerformClick();
            else if (c is ListControl)
                ((ListControl)c).SelectedIndex = int.Parse(nv[1]);
            else if (c is CheckBox)
                ((CheckBox)c).Checked = bool.Parse(nv[1]);
            else
                c.Text = nv[1];
            return true;
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            // Exit code 2 means wrong usage.
            if (args.Length < 1)
            {
                Console.WriteLine("usage: RevitHost <model.xml> [<command class>] [--press control[=value],...] [--addin RalriZo.addin] [--lira <LIRA-SAPR folder>]");
                return 2;
            }
            string Opt(string name, string def)
            {
                int i = Array.IndexOf(args, name);
                // An option given last, with no value after it, gets the default.
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : def;
            }
            string press = Opt("--press", null);
            // The command is only the second argument, and only when that is not an option.
            string command = args.Length > 1 && !args[1].StartsWith("--") ? args[1] : null;

            // By default LIRA is placed in the host's own folder.
            Host.SetUpLira(Path.GetFullPath(Opt("--lira", AppDomain.CurrentDomain.BaseDirectory)));
            Host.SetUpWindows();
            Assembly asm;
            IExternalApplication app = Host.LoadAddIn(Opt("--addin", "RalriZo.addin"), out asm);
            var ctl = new UIControlledApplication();
            // OnStartup runs before a model is open, as in Revit.
            Console.WriteLine("OnStartup: " + app.OnStartup(ctl));
            foreach (RibbonPanel p in ctl.GetRibbonPanels())
                Console.WriteLine("Panel: " + p.Name + ": " + string.Join(", ", p.GetItems().Select(i => i.Name)));

            UIApplication uiApp = Host.OpenModel(args[0]);
            Console.WriteLine("Model: " + uiApp.ActiveUIDocument.Document.Title);
            if (command != null)
            {
                string msg;
                Result r = Host.RunCommand(asm, command, uiApp, out msg);
                Console.WriteLine("Result: " + r + (msg != "" ? ", " + msg : ""));
                // Presses are split on commas, so a value cannot contain one.
                Host.RunMessageLoop(press != null ? press.Split(',') : null, Console.Out);
                // The selection is read after the forms are closed, so a selection made through
                // them is printed.
                ICollection<ElementId> sel = uiApp.ActiveUIDocument.Selection.GetElementIds();
                if (sel.Count != 0)
                    Console.WriteLine("Selection: " + string.Join(" ", sel));
            }
            // OnShutdown runs even when the command failed.
            Console.WriteLine("OnShutdown: " + app.OnShutdown(ctl));
            return 0;
        }
    }
}
