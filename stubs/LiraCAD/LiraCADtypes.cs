// Stand-in declarations of the LIRA-CAD automation types that ImportXLS uses and the decompiled
// LiraCADlib.cs does not hold; only the members that the plug-in calls. The stand-in engine
// behind them is LiraCAD.Engine (Engine.cs).
namespace LiraCADlib
{
    // Приложение ЛИРА-САПР: LIRA-CAD hands it to the plug-in through SafImport.dll
    public interface IApplication
    {
        int TypeModel { get; }
        int Visible { set; }
        int IsEscProgressBar { get; }
        void SetProgress(int step);
        void PutDisplayString(int pane, string text, int flags);
        void EnableProgressBar(int enable, int range);
        object GetActiveDoc();
        AutoSolver GetSolver();
    }

    public interface Application : IApplication
    {
    }

    public interface AutoModel
    {
        dynamic this[string name] { get; set; }
        AutoMatrix GetMatrix();
        IAutoStorey GetParentStorey();
        AutoModel NewHole(int type);
        void SetGlbContour(object[] points);
        void AddParameter(string name, object[] values, int type, int flags);
    }

    public interface AutoPolyLine
    {
        int Closed { get; set; }
        void AddLine(int type, object[] points);
        void SetPoints(object[] points);
        void GetPoints(ref object points);
        void SetZ(double z);
        void Invert();
        void MultMatr(AutoMatrix matrix);
        void GetBox(ref object box);
        void GetNormal(ref object normal);
    }

    public interface AutoMultiContour
    {
        dynamic this[string name] { get; set; }
        void SetStandartSection(object[] idSection, object[] values);
        void CleanBaseModel(int what);
        object GetContour();
        void FindStandartSection(ref object param);
        void SetMnParam(object[] values, int mode);
    }

    public interface AutoMatrix
    {
        void Translate(double dx, double dy, double dz, int mode);
        void SetReperVNormBack(double x, double y, double z, int mode);
        void MultVector(ref double x, ref double y, ref double z);
    }

    public interface AutoSolver
    {
        AutoVectContour CutContourPl(AutoPolyLine contour, AutoPolyLine cutter, int operation);
    }

    public interface AutoVectContour
    {
        int CountLine { get; }
        AutoPolyLine GetLine(int index);
    }
}
