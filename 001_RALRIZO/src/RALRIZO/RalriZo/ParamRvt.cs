/*
 * Reads Revit parameter values from elements and materials. The two GetParam overloads find a
 * parameter either by built-in id or by name and group; the built-in lookup sends a Material to
 * the property set of its structural asset. The typed getters wrap these overloads and fall back
 * to 0, or to an id of 0, when nothing is found. GetMaterial resolves an element's structural
 * material from the instance or from its family type, and GetStructClass and IsSrtMat classify
 * that material by its asset's structural class.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RalriZo
{
#pragma warning disable 1591

    /// <summary>
    /// Параметры Revit.
    /// </summary>
    internal static class ParamRvt
    {
        /// <summary>
        /// Revit stores lengths in feet, and multiplying by 304.8 gives millimetres, e.g. 2 ft
        /// becomes 609.6 mm.
        /// </summary>
        public const double FtToMm = 304.8;

        #region Статические методы
                
        public static double FindFi(Element El)
        {
            double fFi = 0;
            // When the element has an analytical counterpart, the parameter is read from that
            // counterpart instead of the physical element; otherwise the element itself is used.
            AnalyticalElement AnExem = ExportToLira.GetAnalyticalModel(El);
            if (AnExem != null) El = AnExem;
            // Returns 0 when the parameter with this raw numeric id is absent.
            return fFi + GetParamDbl(El, (BuiltInParameter)(-1150501));
        }
        
        public static double GetParamSpace(Element El)
        {
            double fSpace = 0.0;
            // Every parameter named Space is added in, so duplicates are summed and an element
            // without one gives 0.
            foreach (Parameter Par in El.Parameters)
            {
                if (Par.Definition.Name == "Space")  //LOC_INS
                    fSpace += Par.AsDouble();
            }
            return fSpace;
        }

        /// <summary>
        /// Возвращает Parameter для Material или Element.
        /// </summary>
        /// <param name="eName">BuiltInParameter</param>
        public static object GetParam(Element El, BuiltInParameter eName)
        {
            object Par = null;
            // Any exception during the lookup is swallowed and reported as null, the same as a
            // missing parameter.
            try
            {
                // Materials keep their structural values in a separate property set element, so
                // the lookup goes through the asset id; a material with no such element yields
                // null.
                if (El is Material)
                {
                    Material Mat = El as Material;
                    PropertySetElement pse = El.Document.GetElement(Mat.StructuralAssetId) as PropertySetElement;
                    if (pse != null) Par = pse.get_Parameter(eName);
                }
                else if (El != null)
                    Par = El.get_Parameter(eName);
            }
            catch (Exception)
            { }
            return Par;
        }
        
        /// <summary>
        /// Возвращает Parameter для String и BuiltInParameterGroup.
        /// </summary>
        public static object GetParam(Element El, string strName, BuiltInParameterGroup eGrp)
        {
            object Par = null;
            if (El != null)
            {
                // The loop does not stop at a match, so when several parameters share the same
                // name and group, the last one wins.
                foreach (Parameter par in El.Parameters)
                {
                    if (eGrp == par.Definition.ParameterGroup &&
                        strName == par.Definition.Name)
                    {
                        Par = par;
                    }
                }
            }
            return Par;
        }

        /// <summary>
        /// Возвращает double для BuiltInParameter параметра.
        /// </summary>
        public static double GetParamDbl(Element El, BuiltInParameter eName)
        {
            double fRet = 0;            
            object Par = null;
            Par = GetParam(El, eName);
            // A missing parameter gives 0, which callers cannot tell apart from a stored zero.
            if (Par != null)
            {
                if (Par is Parameter)
                    fRet = (Par as Parameter).AsDouble();
                else
                    fRet = (double)Par;
            }
            return fRet;
        }

        /// <summary>
        /// Возвращает int для BuiltInParameter-параметра.
        /// </summary>
        public static int GetParamInt(Element El, BuiltInParameter eName)
        {
            int iRet = 0;
            object Par = null;
            Par = GetParam(El, eName);
            if (Par != null)
            {
                if (Par is Parameter)
                    iRet = (Par as Parameter).AsInteger();
                else
                    iRet = (int)Par;
            }
            return iRet;
        }

        public static ElementId GetParamId(Element El, BuiltInParameter eName)
        {
            // The fallback is an id of 0, not ElementId.InvalidElementId, so callers must test for
            // that value.
            ElementId Id = new ElementId(0);
            object Par = null;
            Par = GetParam(El, eName);
            if (Par != null && Par is Parameter)
                Id = (Par as Parameter).AsElementId();
            return Id;
        }

        /// <summary>
        /// Возвращает double для String и BuiltInParameterGroup параметра.
        /// </summary>
        public static double GetParamDbl(Element El, string strName, BuiltInParameterGroup eGrp)
        {
            double fRet = 0;            
            object Par = null;
            Par = GetParam(El, strName, eGrp);
            if (Par != null)
            {
                if (Par is Parameter)
                    fRet = (Par as Parameter).AsDouble();
                else
                    fRet = (double)Par;
            }
            return fRet;
        }

        public static Material GetMaterial(Element El)
        {
            // Parameter(caller) -> MatIdParam -> MatParam -> Material
            FamilySymbol FamSym = El is FamilyInstance ? (El as FamilyInstance).Symbol : null;

            Parameter CallerMatIdParam = El.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
            Parameter FamSymMatIdParam = FamSym != null ? FamSym.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM) : null;

            // The instance parameter is tried before the type parameter, and the first one that
            // resolves to a Material is returned; the result is null if neither does.
            foreach (Parameter MatIdParam in new Parameter[] { CallerMatIdParam, FamSymMatIdParam })
            {
                if (MatIdParam != null)
                {
                    ElementId id = MatIdParam.AsElementId();
                    Material Mat = (Material)El.Document.GetElement(id);
                    if (Mat != null) return Mat;
                }
            }
            return null;
        }

        /// <summary>
        /// Функция определения класса конструкции
        /// </summary>
        /// <param name="El">Элемент Revit</param>
        /// <returns>true, если класс конструкции "Жесткая"</returns>
        public static bool IsSrt(Element El)
        {
            return IsSrtMat(GetMaterial(El));
        }

        public static StructuralAssetClass GetStructClass(Material Mat)
        {
            // Undefined is returned when there is no material, no valid asset id, no document or
            // no readable asset.
            if (Mat != null && Mat.StructuralAssetId != ElementId.InvalidElementId && Mat.Document != null)
            {
                PropertySetElement AssetPSE = Mat.Document.GetElement(Mat.StructuralAssetId) as PropertySetElement;
                if (AssetPSE != null)
                {
                    StructuralAsset OldAsset = AssetPSE.GetStructuralAsset();
                    if (OldAsset != null)
                        return OldAsset.StructuralAssetClass;
                }
            }
            return StructuralAssetClass.Undefined;
        }

        public static bool IsSrtMat(Material Mat)
        {
            if (Mat == null) return false;

            bool bRet = false; // Изотропный материал
            // Only the Metal structural class counts; every other class, Undefined included, gives
            // false.
            if (GetStructClass(Mat) == StructuralAssetClass.Metal) bRet = true;

            return bRet;
        }

        #endregion
    }

#pragma warning restore 1591
}
