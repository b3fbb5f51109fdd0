/*
 * Orders Revit points, point arrays and elements using the Rez results of the base Comparer, and
 * wraps these orderings as IComparable/IComparer implementations for beam sections, floor and wall
 * types, load cases, elements and exceptions. Every element comparison puts null before non-null;
 * beyond that, elements are ordered by name, by id value, or by name then id. LoadCaseComparer
 * adds a first key, the integer value of a load case parameter, before falling back to name and
 * id.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit;
using Autodesk.Revit.Symbols;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Parameters;
using DBType = Autodesk.Revit.Symbols.FamilySymbol;
using RevitMat = Autodesk.Revit.Elements.Material;




namespace RalriZo
{
    class ComparerRvt : Comparer
    {
        #region Comparers

        #region Basic comparing
        /// <summary>
        /// Lexicographic: Y is compared only when X is equal, Z only when Y is too, so (1,5,0) and
        /// (2,0,0) are decided by X alone.
        /// </summary>
        public static Rez Comp(XYZ P1, XYZ P2)
        {
            Rez Res = Comp(P1.X, P2.X);
            if (Res == Rez.kEq)
            {
                Res = Comp(P1.Y, P2.Y);
                if (Res == Rez.kEq)
                    Res = Comp(P1.Z, P2.Z);
            }
            return Res;
        }
        /// <summary>
        /// Arrays of different size are ordered by size alone; equal-size arrays are compared point
        /// by point and the first unequal pair decides, so arrays with identical points give kEq.
        /// </summary>
        public static Rez Comp(XYZArray A1, XYZArray A2)
        {
            Rez Res = Comp(ExportToLira.GetSize(A1), ExportToLira.GetSize(A2));
            if (Res == Rez.kEq)
            {
                XYZArrayIterator It1 = A1.ForwardIterator();
                XYZArrayIterator It2 = A2.ForwardIterator();
                while (It1.MoveNext() && It2.MoveNext())
                {
                    XYZ P1 = (XYZ)It1.Current;
                    XYZ P2 = (XYZ)It2.Current;
                    Res = Comp(P1, P2);
                    if (Res != Rez.kEq)
                        break;
                }
            }
            return Res;
        }
        /// <summary>
        /// When both are non-null the name decides, and the id value breaks ties between equally
        /// named elements.
        /// </summary>
        public static Rez Comp(Element E1, Element E2)
        {
            Rez Res;
            if (E1 == null && E2 == null)
                Res = Rez.kEq;
            else if (E1 != null && E2 == null)
                Res = Rez.kGt;
            else if (E1 == null && E2 != null)
                Res = Rez.kLt;
            else
            {
                Res = Comp(E1.Name, E2.Name);
                if (Res == Rez.kEq)
                    Res = Comp(ExportToLira.Value(E1.Id), ExportToLira.Value(E2.Id));
            }
            return Res;
        }
        public static Rez CompByName(Element E1, Element E2)
        {
            Rez Res;
            if (E1 == null && E2 == null)
                Res = Rez.kEq;
            else if (E1 != null && E2 == null)
                Res = Rez.kGt;
            else if (E1 == null && E2 != null)
                Res = Rez.kLt;
            else
            {
                Res = Comp(E1.Name, E2.Name);
            }
            return Res;
        }
        public static Rez CompById(Element E1, Element E2)
        {
            Rez Res;
            if (E1 == null && E2 == null)
                Res = Rez.kEq;
            else if (E1 != null && E2 == null)
                Res = Rez.kGt;
            else if (E1 == null && E2 != null)
                Res = Rez.kLt;
            else
            {
                Res = Comp(ExportToLira.Value(E1.Id), ExportToLira.Value(E2.Id));
            }
            return Res;
        }
        #endregion
        #endregion
    }

    //
    // Объединяет параметры, необходимые для задания жёсткостей элементов балочного 
    // типа (балки, колонны, распорки).
    //
    struct RvtBeamSection : IComparable<RvtBeamSection>
    {
        public DBType Symb;          // Тип элемента
        public RevitMat Mat;          // Материал элемента

        #region IComparable<RvtBeamSection> Members

        /// <summary>
        /// Orders sections by type id, then by material id when the types match; a null type or
        /// material sorts before a non-null one.
        /// </summary>
        int IComparable<RvtBeamSection>.CompareTo(RvtBeamSection Obj)
        {
            Comparer.Rez Res = ComparerRvt.CompById(Symb, Obj.Symb);
            if (Res == Comparer.Rez.kEq)
            {
                Res = ComparerRvt.CompById(Mat, Obj.Mat);
            }
            return (int)Res;
        }

        #endregion
    }

    // Для отладочной печати списка конструкций
    class RvtComparer : IComparer<FloorType>, IComparer<WallType>, IComparer<LoadCase>, IComparer<Element>
    {
        /// <summary>
        /// Floor and wall types compare by name then id, load cases and plain elements by id alone.
        /// </summary>
        int IComparer<FloorType>.Compare(FloorType F1, FloorType F2)
        {
            return (int)ComparerRvt.Comp(F1, F2);
        }

        int IComparer<WallType>.Compare(WallType F1, WallType F2)
        {
            return (int)ComparerRvt.Comp(F1, F2);
        }

        int IComparer<LoadCase>.Compare(LoadCase F1, LoadCase F2)
        {
            return (int)ComparerRvt.CompById(F1, F2);
        }
        int IComparer<Element>.Compare(Element F1, Element F2)
        {
            return (int)ComparerRvt.CompById(F1, F2);
        }
    }

    /// <summary>
    /// Компаратор для сравнений загружений показывающий первыми основные, затем дополнительные.
    /// </summary>
    class LoadCaseComparer : IComparer<LoadCase>
    {
        // Параметр загружения, задающий его вид
        private const BuiltInParameter LoadCaseKindParam = (BuiltInParameter)(-1015251);

        int IComparer<LoadCase>.Compare(LoadCase F1, LoadCase F2)
        {
            int Res;
            // The kind is read as an integer from each load case; different kinds are ordered by
            // the difference of their values, e.g. kinds 0 and 1 give -1, so the first case
            // precedes the second, while equal kinds fall back to name and id.
            int Type1 = ParamRvt.GetParamInt(F1, LoadCaseKindParam);
            int Type2 = ParamRvt.GetParamInt(F2, LoadCaseKindParam);
            if (Type1 != Type2)
                Res = Type1 - Type2;
            else
            Res = (int)ComparerRvt.Comp(F1, F2);
            return Res;
        }
    }

    /// <summary>
    /// Компаратор исключений
    /// </summary>
    class ExceptionComparer : IComparer<System.Exception>
    {
        /// <summary>
        /// Only Message is compared, so two distinct exceptions with the same message compare as
        /// equal.
        /// </summary>
        int IComparer<System.Exception>.Compare(Exception A, Exception B)
        {
            return (int)Comparer.Comp(A.Message, B.Message);
        }
    }
}
