/*
 * Exposes Revit curves one at a time through IEnumeratorT<Curve>: one enumerator walks a curve
 * list by index, the other walks an area load loop by loop and curve by curve. Both start before
 * the first item, so MoveNext must return true before Current is read, and Reset returns to that
 * starting state.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RalriZo
    {
    class CurveEnumeratorCurveArray : IEnumeratorT<Curve>
        {

        public IList<Curve> m_Ar;

        public int m_i;


        public CurveEnumeratorCurveArray(IList<Curve> Ar)
            {
            m_Ar = Ar;
            m_i = -1;
            }

        public bool MoveNext()
            {
            m_i++;
            return m_i < m_Ar.GetSize();
            }

        public void Reset()
            {
            m_i = -1;
            }

        public Curve Current
            {
            get
                {
                return m_Ar.GetItem(m_i);
                }
            }

        }


    class CurveEnumeratorAreaLoad : IEnumeratorT<Curve>
        {

        public AreaLoad m_Ld;

        public int m_iLoop;

        public int m_iLoopCurv;


        public CurveEnumeratorAreaLoad(AreaLoad Ld)
            {
            m_Ld = Ld;
            m_iLoop = 0;
            m_iLoopCurv = -1;
            }

        public bool MoveNext()
            {
            m_iLoopCurv++;

            // When the curve index passes the end of the current loop, the position moves to the
            // first curve of the next loop; the result is false once the loop index reaches
            // NumLoops.
            if (m_iLoopCurv >= m_Ld.get_NumCurves(m_iLoop))
                {
                m_iLoop++;
                m_iLoopCurv = 0;
                }

            return m_iLoop < m_Ld.NumLoops;
            }

        public void Reset()
            {
            m_iLoop = 0;
            m_iLoopCurv = -1;
            }

        public Curve Current
            {
            get
                {
                return m_Ld.get_Curve(m_iLoop, m_iLoopCurv);
                }
            }

        }


    }
