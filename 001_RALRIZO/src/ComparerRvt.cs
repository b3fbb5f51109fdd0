/*
 * Orders Revit objects for sorting. Points compare by X, then Y, then Z. Point lists compare first
 * by the size that ExportToLira.GetSize reports, then pair by pair. Elements compare with null
 * ranked below non-null, then by name, by the ExportToLira.Value of the id, or both. The struct
 * and the IComparer classes wrap these static Rez results by casting them to Int32, so the sign
 * they return follows Rez's underlying values.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RalriZo
{

struct RvtBeamSection: IComparable<RvtBeamSection>
{
	public FamilySymbol	Symb;
	public Material	Mat;
    int IComparable<RvtBeamSection>.CompareTo(RvtBeamSection Obj)
	{
		// A section orders by family symbol id first and breaks ties by material id; a null symbol
		// or material ranks below a non-null one.
		int i = (Int32)ComparerRvt.CompById( Symb, Obj.Symb );
		if( i == 0 )
			i = (Int32)ComparerRvt.CompById( Mat, Obj.Mat );
		return i;
	}
}


class ComparerRvt : Comparer
{

public static Rez Comp( XYZ P1, XYZ P2 )
    {
	Rez Res = Comp( P1.X, P2.X );
	if( Res == Rez.kEq )
	    {
	    Res = Comp( P1.Y, P2.Y );
	    if( Res == Rez.kEq )
	        Res = Comp( P1.Z, P2.Z );
		}
	return Res;
    }

/// <summary>
/// Sizes decide first. Only equal-size lists are walked in step, and the walk stops at the first
/// unequal pair: with pairs (0,0,0)/(0,0,0) and then (1,0,0)/(2,0,0), the result is Comp(1,2).
/// </summary>
public static Rez Comp( IList<XYZ> A1, IList<XYZ> A2 )
    {
	Rez Res = Comp( ExportToLira.GetSize(A1), ExportToLira.GetSize(A2) );
	if( Res == Rez.kEq )
	    {
		IEnumerator<XYZ> En1 = A1.GetEnumerator();
		IEnumerator<XYZ> En2 = A2.GetEnumerator();
		// If every walked pair is equal, Res keeps the kEq from the size check.
		while( En1.MoveNext() && En2.MoveNext() )
		    {
			XYZ P1 = En1.Current;
			XYZ P2 = En2.Current;
			Res = Comp( P1, P2 );
			if( Res != Rez.kEq )
                break;
			}
		}
	return Res;
    }
	
public static Rez Comp( Element E1, Element E2 )
    {
	Rez Res;
	// Two nulls are equal, and a lone null ranks lower.
	if( E1 == null && E2 == null )
	    Res = Rez.kEq;
	else if( E1 != null && E2 == null )
	    Res = Rez.kGt;
	else if( E1 == null && E2 != null )
	    Res = Rez.kLt;
	else
	    {
        // Equal names fall back to the id value, so distinct elements that share a name still get
        // an order.
        Res = Comp( E1.Name, E2.Name );
        if(  Res == Rez.kEq )
            Res = Comp( ExportToLira.Value( E1.Id ), ExportToLira.Value( E2.Id ) );
		}
	return Res;
    }

/// <summary>
/// Same null rule as Comp, but names only, so same-named elements compare equal.
/// </summary>
public static Rez CompByName( Element E1, Element E2 )
    {
	Rez Res;
	if( E1 == null && E2 == null )
	    Res = Rez.kEq;
	else if( E1 != null && E2 == null )
	    Res = Rez.kGt;
	else if( E1 == null && E2 != null )
	    Res = Rez.kLt;
	else
        Res = Comp( E1.Name, E2.Name );
	return Res;
    }
	
public static Rez CompById( Element E1, Element E2 )
    {
	Rez Res;
	if( E1 == null && E2 == null )
	    Res = Rez.kEq;
	else if( E1 != null && E2 == null )
	    Res = Rez.kGt;
	else if( E1 == null && E2 != null )
	    Res = Rez.kLt;
	else
        Res = Comp( ExportToLira.Value( E1.Id ), ExportToLira.Value( E2.Id ) );
	return Res;
    }

}


class RvtComparer:
	  IComparer<FloorType>
	, IComparer<WallType>
	, IComparer<LoadCase>
    , IComparer<Element>
    , IComparer<Tuple<Material,double>>
{
int IComparer<FloorType>.Compare(FloorType F1, FloorType F2)
    {return (Int32)ComparerRvt.Comp( F1, F2 );}
int IComparer<WallType>.Compare(WallType F1, WallType F2)
    {return (Int32)ComparerRvt.Comp( F1, F2 );}
int IComparer<LoadCase>.Compare(LoadCase F1, LoadCase F2)
    {return (Int32)ComparerRvt.CompById( F1, F2 );}
int IComparer<Element>.Compare(Element F1, Element F2)
    {return (Int32)ComparerRvt.CompById( F1, F2 );}
/// <summary>
/// Orders by material id first, then by the number.
/// </summary>
int IComparer<Tuple<Material,double>>.Compare(Tuple<Material,double> F1, Tuple<Material,double> F2)
    {
	Int32 i = (Int32)ComparerRvt.CompById( F1.Item1, F2.Item1 );
	if( i == 0 )
		i = (Int32)ComparerRvt.Comp( F1.Item2, F2.Item2 );
	return i;
	}
}

class LoadCaseComparer:
	  IComparer<LoadCase>
{
int IComparer<LoadCase>.Compare(LoadCase F1, LoadCase F2)
    {
	Int32 i, j;
	i = F1.Number;
	j = F2.Number;
	// Different case Numbers order by Number; equal Numbers fall back to Comp on name and then id.
	if( i != j )
		return i - j;
	else
		return (Int32)ComparerRvt.Comp( F1, F2 );
	}
}

class ExceptionComparer:
	  IComparer<System.Exception>
{
int IComparer<System.Exception>.Compare(System.Exception A, System.Exception B)
    {return (Int32)Comparer.Comp( A.Message, B.Message );}
}
}
