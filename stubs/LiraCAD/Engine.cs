// Stand-in for the LIRA-CAD engine (the SAPFIR automation model behind LiraCADlib): application, document,
// projects, storeys, factory and models. It keeps what a plug-in hands in (contours, sections, parameters,
// materials, load cases and combinations, undo groups) and computes polyline and matrix operations;
// it draws nothing. Engine.Register hands the engine and the application to the SafImport.dll stand-in,
// as LIRA-CAD does before it starts a plug-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using LiraCADlib;

namespace LiraCAD
{
    public class Engine : IAutoEngine
    {
        public readonly LiraApplication App = new LiraApplication();
        public readonly Project TempProject;

        public Engine()
        {
            TempProject = App.Document.NewProject();
        }

        public dynamic GetTempProject()
        {
            return TempProject;
        }

        [DllImport("SafImport.dll")]
        static extern void SafRegister(IntPtr engine, IntPtr application);

        public void Register()
        {
            SafRegister(Marshal.GetComInterfaceForObject(this, typeof(IAutoEngine)),
                Marshal.GetComInterfaceForObject(App, typeof(IApplication)));
        }
    }

    public class LiraApplication : Application
    {
        public readonly Document Document;
        public readonly List<string> Messages = new List<string>();
        public int Progress;
        public int IsEscProgressBar { get; set; }
        public int TypeModel { get; set; }
        public int Visible { get; set; }

        public LiraApplication()
        {
            Document = new Document(this);
        }

        public void SetProgress(int step)
        {
            Progress = step;
        }

        public void PutDisplayString(int pane, string text, int flags)
        {
            Messages.Add(text);
        }

        public void EnableProgressBar(int enable, int range)
        {
        }

        public object GetActiveDoc()
        {
            return Document;
        }

        public AutoSolver GetSolver()
        {
            return new Solver();
        }
    }

    public class Document : IAutoDocument
    {
        public readonly LiraApplication App;
        public readonly List<Project> Projects = new List<Project>();
        public readonly Dictionary<string, object> Params = new Dictionary<string, object> { { "LoadUnit", 0 } };
        public readonly List<Model> Library = new List<Model>();
        public readonly Dictionary<string, string> Materials = new Dictionary<string, string>();
        public readonly List<LoadCase> LoadCases = new List<LoadCase>();
        public readonly List<LoadCombination> LoadCombinations = new List<LoadCombination>();
        public readonly List<string> UndoGroups = new List<string>();
        public int OpenUndoGroups, DrawParam;
        public Project ActiveProject;
        public Storey ActiveStorey;
        readonly Factory factory = new Factory();

        public Document(LiraApplication app)
        {
            App = app;
        }

        public int TypeModel => App.TypeModel;

        public dynamic this[string name]
        {
            get { return Params.TryGetValue(name, out object v) ? v : null; }
            set { Params[name] = value; }
        }

        public dynamic GetApplication()
        {
            return App;
        }

        public Project NewProject()
        {
            Project p = new Project(this, Projects.Count + 1);
            Projects.Add(p);
            if (ActiveProject == null)
                ActiveProject = p;
            return p;
        }

        object IAutoDocument.NewProject()
        {
            return NewProject();
        }

        public object GetProjectByID(int idProject)
        {
            return Projects.FirstOrDefault(p => p.Id == idProject);
        }

        public object GetActiveProject()
        {
            return ActiveProject;
        }

        public object GetActiveStorey()
        {
            return ActiveStorey;
        }

        public void DrawModel(int drawParam)
        {
            DrawParam = drawParam;
        }

        public dynamic GetFactory()
        {
            return factory;
        }

        // набор материалов: имя -> GUID
        public object GetSetMaterials()
        {
            return new MaterialSet(Materials);
        }

        public void BeginGroupUndoParam(int IdCommand, string pathProject, object IdObject)
        {
            UndoGroups.Add(pathProject);
            OpenUndoGroups++;
        }

        public void EndGroupUndo()
        {
            OpenUndoGroups--;
        }

        // сечение копируется в библиотеку проекта и получает M_ID
        public object AddToLibPrj(object pVal)
        {
            Model lib = ((Model)pVal).Copy();
            lib.Params["M_ID"] = Library.Count + 1;
            Library.Add(lib);
            return lib;
        }

        public object GetLibModByID(int idMod)
        {
            return Library.FirstOrDefault(m => Equals(m.Params["M_ID"], idMod));
        }

        public int GetLoadCaseByNameBySaf(string sNameLC, int actionTp, int loadTp, int durTp)
        {
            int i = LoadCases.FindIndex(c => c.Name == sNameLC);
            if (i < 0)
            {
                LoadCases.Add(new LoadCase { Name = sNameLC, ActionType = actionTp, LoadType = loadTp, Duration = durTp });
                i = LoadCases.Count - 1;
            }
            return i + 1;
        }

        public void AddLoadCombinationBySaf(string strName, int dwMode, int idx, double dCoeff, object loadNameVal, object coefVal)
        {
            LoadCombinations.Add(new LoadCombination
            {
                Name = strName,
                LoadCases = ((object[])loadNameVal).Select(o => o.ToString()).ToArray(),
                Factors = ((object[])coefVal).Select(Convert.ToDouble).ToArray()
            });
        }
    }

    public class MaterialSet
    {
        readonly Dictionary<string, string> materials;

        public MaterialSet(Dictionary<string, string> materials)
        {
            this.materials = materials;
        }

        // найти или добавить материал, вернуть его GUID
        public string AddMaterial(string name, int typeMat)
        {
            if (!materials.TryGetValue(name, out string guid))
                materials[name] = guid = new Guid(materials.Count + 1, (short)typeMat, 0, new byte[8]).ToString().ToUpper();
            return guid;
        }
    }

    public class LoadCase
    {
        public string Name;
        public int ActionType, LoadType, Duration;
    }

    public class LoadCombination
    {
        public string Name;
        public string[] LoadCases;
        public double[] Factors;
    }

    public class Project : IAutoProject
    {
        public readonly Document Document;
        public readonly int Id;
        public readonly List<Storey> Storeys = new List<Storey>();
        public readonly Dictionary<int, Model> Models = new Dictionary<int, Model>();
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();

        public Project(Document document, int id)
        {
            Document = document;
            Id = id;
        }

        public int CountStorey => Storeys.Count;

        public dynamic this[string name]
        {
            get { return Params.TryGetValue(name, out object v) ? v : null; }
            set { Params[name] = value; }
        }

        public object GetStoreyByIndex(int indexStorey)
        {
            return indexStorey >= 0 && indexStorey < Storeys.Count ? Storeys[indexStorey] : null;
        }

        public void DelStoreyByIndex(int indexStorey)
        {
            Storey s = Storeys[indexStorey];
            Storeys.RemoveAt(indexStorey);
            if (Document.ActiveStorey == s)
                Document.ActiveStorey = null;
        }

        public object NewStorey(string nameStorey)
        {
            Storey s = new Storey(this, nameStorey);
            Storeys.Add(s);
            return s;
        }

        // b_up != 0: нижний этаж, иначе верхний
        public object GetFirstStorey(int b_up)
        {
            IEnumerable<Storey> byLevel = Storeys.OrderBy(s => s.Level);
            return b_up != 0 ? byLevel.FirstOrDefault() : byLevel.LastOrDefault();
        }

        public object GetModelByID(int idModel)
        {
            return Models.TryGetValue(idModel, out Model m) ? m : null;
        }

        public dynamic GetDocument()
        {
            return Document;
        }

        // этаж с наибольшей отметкой, не выше уровня
        public object FindStoreyByLevel(double level)
        {
            return Storeys.Where(s => s.Level <= level + 1e-6).OrderBy(s => s.Level).LastOrDefault();
        }
    }

    public class Storey : IAutoStorey
    {
        public readonly Project Project;
        public readonly List<Model> Models = new List<Model>();
        public readonly Dictionary<string, object> Params = new Dictionary<string, object> { { "Level", 0.0 }, { "Height", 3.0 } };
        public string Name;

        public Storey(Project project, string name)
        {
            Project = project;
            Name = name;
        }

        public double Level => Convert.ToDouble(Params["Level"]);
        public double Height => Convert.ToDouble(Params["Height"]);
        public int CountModel => Models.Count;

        public dynamic this[string name]
        {
            get { return Params.TryGetValue(name, out object v) ? v : null; }
            set { Params[name] = value; }
        }

        public object NewModel(int TypeModel)
        {
            Model m = new Model(TypeModel) { Storey = this };
            m.Params["M_ID"] = Project.Models.Count + 1;
            Project.Models.Add(Project.Models.Count + 1, m);
            Models.Add(m);
            return m;
        }

        public void GetValueLevel(ref object arrayLevel)
        {
            arrayLevel = new object[] { Level, Height };
        }

        public void SetActive()
        {
            Project.Document.ActiveStorey = this;
        }
    }

    public class Factory : IAutoFactory
    {
        public dynamic NewModel3D(int TypeModel)
        {
            return new Model(TypeModel);
        }

        public dynamic NewModel(int TypeModel)
        {
            return new Model(TypeModel);
        }
    }
}
