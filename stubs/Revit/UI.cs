// Stand-in for the Revit 2024 application and UI API (Autodesk.Revit.ApplicationServices, .Creation, .UI,
// .UI.Selection, .Attributes, .Exceptions): the session, its active document and selection, external commands
// and events, and the ribbon items an add-in creates (kept as plain data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Automatic, Manual, ReadOnly }
    public enum RegenerationOption { Automatic, Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public Options NewGeometryOptions() { return new Options(); }
        public CategorySet NewCategorySet() { return new CategorySet(); }
        public InstanceBinding NewInstanceBinding(CategorySet cats) { return new InstanceBinding(cats); }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Creation.Application Create { get; } = new Creation.Application();
        public string SharedParametersFilename { get; set; } = "";

        public DefinitionFile OpenSharedParameterFile()
        {
            return File.Exists(SharedParametersFilename) ? new DefinitionFile(SharedParametersFilename) : null;
        }

        // reads a model file of the stand-in's own format (ModelFile.cs)
        public Document OpenDocumentFile(string fileName)
        {
            return ModelFile.Read(fileName);
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        readonly List<ElementId> m_Ids = new List<ElementId>();
        public ICollection<ElementId> GetElementIds() { return m_Ids.ToList(); }

        public void SetElementIds(ICollection<ElementId> ids)
        {
            m_Ids.Clear();
            m_Ids.AddRange(ids);
        }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }
    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }
    public enum ContextualHelpType { None, Url, ContextId, ChmFile }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public class UIDocument
    {
        public UIDocument(Document doc) { Document = doc; }
        public Document Document { get; }
        public Selection.Selection Selection { get; } = new Selection.Selection();
        public ICollection<ElementId> ShownElements { get; private set; } = new List<ElementId>();
        /// <summary>
        /// Only the ids are recorded here for later inspection; Revit also changes the active view
        /// to show and zoom to those elements.
        /// </summary>
        public void ShowElements(ICollection<ElementId> ids) { ShownElements = ids.ToList(); }
    }

    public class UIApplication
    {
        internal static UIApplication s_Current;

        public UIApplication(ApplicationServices.Application app)
        {
            Application = app;
            s_Current = this;
        }

        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication app) { Application = app; }
        public UIApplication Application { get; }
    }

    // an external event runs its handler on the UI thread's message loop, with the session's UIApplication
    public class ExternalEvent : IDisposable
    {
        IExternalEventHandler m_Handler;
        readonly SynchronizationContext m_Ctx;

        ExternalEvent(IExternalEventHandler h, SynchronizationContext ctx) { m_Handler = h; m_Ctx = ctx; }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            return new ExternalEvent(handler, SynchronizationContext.Current ?? new System.Windows.Forms.WindowsFormsSynchronizationContext());
        }

        /// <summary>
        /// Every call posts its own run of the handler and reports Accepted; Revit queues the
        /// handler to run once when it is next idle and answers Pending to a Raise made while an
        /// earlier one has not yet run.
        /// </summary>
        public ExternalEventRequest Raise()
        {
            if (m_Handler == null)
                return ExternalEventRequest.Denied;
            IExternalEventHandler h = m_Handler;
            m_Ctx.Post(_ => h.Execute(UIApplication.s_Current), null);
            return ExternalEventRequest.Accepted;
        }

        public void Dispose() { m_Handler = null; }
    }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType type, string path) { HelpType = type; HelpPath = path; }
        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
        public string HelpTopicUrl { get; set; }
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name, string text) { Name = name; Text = text; }
        public string Name { get; }
        public string Text { get; set; }
    }

    public class ButtonData : RibbonItemData
    {
        object m_Image, m_LargeImage;
        protected ButtonData(string name, string text) : base(name, text) { }
        public System.Windows.Media.ImageSource Image { get { return (System.Windows.Media.ImageSource)m_Image; } set { m_Image = value; } }
        public System.Windows.Media.ImageSource LargeImage { get { return (System.Windows.Media.ImageSource)m_LargeImage; } set { m_LargeImage = value; } }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData d) { Name = d.Name; ItemText = d.Text; }
        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public ContextualHelp ContextualHelp { get; private set; }
        public void SetContextualHelp(ContextualHelp help) { ContextualHelp = help; }
    }

    public class RibbonButton : RibbonItem
    {
        object m_Image, m_LargeImage;

        internal RibbonButton(ButtonData d) : base(d)
        {
            m_Image = d.Image;
            m_LargeImage = d.LargeImage;
        }

        public System.Windows.Media.ImageSource Image { get { return (System.Windows.Media.ImageSource)m_Image; } set { m_Image = value; } }
        public System.Windows.Media.ImageSource LargeImage { get { return (System.Windows.Media.ImageSource)m_LargeImage; } set { m_LargeImage = value; } }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData d) : base(d)
        {
            AssemblyName = d.AssemblyName;
            ClassName = d.ClassName;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class SplitButton : RibbonButton
    {
        readonly List<PushButton> m_Items = new List<PushButton>();
        PushButton m_Current;

        internal SplitButton(SplitButtonData d) : base(d) { }
        public bool IsSynchronizedWithCurrentItem { get; set; }
        public IList<PushButton> GetItems() { return m_Items.ToList(); }

        public PushButton AddPushButton(PushButtonData d)
        {
            var b = new PushButton(d);
            m_Items.Add(b);
            if (m_Current == null)
                m_Current = b;
            return b;
        }

        public PushButton CurrentButton
        {
            get { return m_Current; }
            set { if (m_Items.Contains(value)) m_Current = value; }
        }
    }

    public class RibbonPanel
    {
        readonly List<RibbonItem> m_Items = new List<RibbonItem>();

        internal RibbonPanel(string name) { Name = name; }
        public string Name { get; }
        public IList<RibbonItem> GetItems() { return m_Items.ToList(); }

        public RibbonItem AddItem(RibbonItemData d)
        {
            if (m_Items.Any(i => i.Name == d.Name))
                throw new Exceptions.ArgumentException("An item named " + d.Name + " is already on the panel.");
            RibbonItem item = d is SplitButtonData ? new SplitButton((SplitButtonData)d) : d is PushButtonData ? new PushButton((PushButtonData)d) : new RibbonItem(d);
            m_Items.Add(item);
            return item;
        }
    }

    // the ribbon: tabs by name ("" is the Add-Ins tab) with their panels
    public class UIControlledApplication
    {
        readonly Dictionary<string, List<RibbonPanel>> m_Tabs = new Dictionary<string, List<RibbonPanel>> { { "", new List<RibbonPanel>() } };

        public void CreateRibbonTab(string tabName)
        {
            if (m_Tabs.ContainsKey(tabName))
                throw new Exceptions.ArgumentException("The tab " + tabName + " exists already.");
            m_Tabs[tabName] = new List<RibbonPanel>();
        }

        public List<RibbonPanel> GetRibbonPanels() { return GetRibbonPanels(""); }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            List<RibbonPanel> panels;
            if (!m_Tabs.TryGetValue(tabName, out panels))
                throw new Exceptions.ArgumentException("No tab named " + tabName + ".");
            return panels.ToList();
        }

        public RibbonPanel CreateRibbonPanel(string panelName) { return CreateRibbonPanel("", panelName); }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panels = GetRibbonPanels(tabName);
            if (panels.Any(p => p.Name == panelName))
                throw new Exceptions.ArgumentException("The panel " + panelName + " exists already.");
            var panel = new RibbonPanel(panelName);
            m_Tabs[tabName].Add(panel);
            return panel;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class ElementSet : List<Element> { }
}
