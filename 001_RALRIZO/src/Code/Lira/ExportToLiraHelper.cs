/*
 * Curve enumerators for multi-pass scans: one indexes a curve list starting at -1, the other
 * chains the curve loops of an area load.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MathD;
using RalriZo;
using System;
using System.Collections.Generic;
using System.Linq;

internal class CurveEnumeratorCurveArray : IEnumeratorT<Curve>
{
    public IList<Curve> m_Ar;
    public Int32 m_i;

    public CurveEnumeratorCurveArray(IList<Curve> Ar)
    {
        m_Ar = Ar;
        m_i = -1;
    }

    public bool MoveNext()
    {
        m_i++;
        return m_i < ExportToLira.GetSize(m_Ar);
    }

    public void Reset() { m_i = -1; }

    public Curve Current { get { return ExportToLira.GetItem(m_Ar, m_i); } }
}

internal class CurveEnumeratorAreaLoad : IEnumeratorT<Curve>
{
    public IList<CurveLoop> m_LdLoops;
    System.Collections.Generic.IEnumerator<Curve> m_LdLoop;
    public Int32 m_iLoop;

    public CurveEnumeratorAreaLoad(AreaLoad Ld) { m_LdLoops = Ld.GetLoops(); m_iLoop = 0; }

    /// <summary>
    /// Must run before the first MoveNext, because the constructor leaves the inner enumerator
    /// unset; it restarts at loop 0, so the load needs at least one loop.
    /// </summary>
    public void Reset() 
    { 
        m_iLoop = 0;
        m_LdLoop = m_LdLoops[m_iLoop].GetEnumerator();
        m_LdLoop.Reset();
    }

    public Curve Current { get { return m_LdLoop.Current; } }

    public bool MoveNext()
    {
        if (m_LdLoop.MoveNext())
            return true;
        else
        { 
            m_iLoop++;
            if (m_iLoop < m_LdLoops.Count)
            {
                m_LdLoop = m_LdLoops[m_iLoop].GetEnumerator();
                m_LdLoop.Reset();
                // Recursing into the next loop skips loops that yield no curves.
                return MoveNext();
            }
            else
                return false;
        }
    }

}
