using System.Collections.Generic;
using System.Linq;
using LiraCADlib;

namespace ImportXLS
{
    public partial class Import
    {
        // материалы документа по листу StructuralMaterial: имя -> GUID материала ЛИРА-САПР
        private static void CreateMaterials(IApplication pSapApp, IAutoDocument AutoDocument)
        {
            int cnt = SAFComponents.ListStructuralMaterial.Count();
            if (cnt > 0 && AutoDocument != null)
            {
                dynamic pSetMat = AutoDocument.GetSetMaterials();
                for (int i = 0; i < cnt; i++)
                {
                    SAFComponents.StructuralMaterial mat = SAFComponents.ListStructuralMaterial[i];
                    SAFComponents.MapMaterial map = new SAFComponents.MapMaterial();
                    map.NameMaterial = mat.NameMaterial;
                    map.TypeMat = SAFComponents.GetTypeMaterial(mat.Type);
                    map.GUIDMaterial = pSetMat.AddMaterial(mat.NameMaterial, (int)(TM.TYPE_MAT)map.TypeMat);
                    SAFComponents.ListMaterial.Add(map);
                    TM.curElem++;
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
        }

        // TODO issue 7: the model builders below
        static int MakeColumns(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj) { return 0; }
        static int MakeBeams(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC) { return 0; }
        static int MakeHoles(IApplication pSapApp, IAutoProject pProj, IAutoFactory FC) { return 0; }
        static void FindLevelSlab(SAFComponents.StructuralSurfaceMember element, IAutoFactory FC, AutoPolyLine pLn, double nz, IApplication pSapApp) { }
        static int MakeSlab(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, double nz, IApplication pSapApp) { return 0; }
        static int MakeWall(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, IApplication pSapApp, IAutoFactory FC) { return 0; }
        static int MakePrism(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, IApplication pSapApp) { return 0; }
        static int MakePointLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit) { return 0; }
        static int MakeCurveLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit) { return 0; }
        static int MakeSurfaceLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit) { return 0; }
        static int MakePointMoment(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit) { return 0; }
        static int MakeCurveMoment(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit) { return 0; }
        static int MakePointSupport(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj) { return 0; }
        static int MakeCurveConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj) { return 0; }
        static int MakeSurfaceConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj) { return 0; }
        static int MakeCurveRelConnects(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj) { return 0; }
        static int MakeEdgeConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC) { return 0; }
        static int MakeSurfaceEdgeRelConnects(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC) { return 0; }
        static AutoModel CreatePointLoad(IAutoStorey pStorey, double[] coord, string name, bool isVector, SAFComponents.SLoadDirection dir, int unit, double[] vector, double value, string loadCase, string id, List<string> param) { return null; }
        static AutoModel CreateCurveLoad(IAutoStorey pStorey, AutoPolyLine Pl, string name, SAFComponents.SLoadDirection dir, int unit, double v1, double v2, string loadCase, string id, List<string> param, int mode, SAFComponents.SLoadCoordinateSystem cs) { return null; }
        static AutoModel CreateSurfaceLoad(IAutoStorey pStorey, AutoPolyLine Pl, string name, SAFComponents.SLoadDirection dir, int unit, List<double> value, string loadCase, string id, List<string> param) { return null; }
    }
}
