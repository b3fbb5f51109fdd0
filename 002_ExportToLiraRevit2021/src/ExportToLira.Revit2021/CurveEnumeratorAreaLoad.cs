/// <summary>
/// Enumerator of area load curves
/// </summary>
class CurveEnumeratorAreaLoad : IEnumeratorT<Autodesk.Revit.Geometry.Curve>
{
	public Autodesk.Revit.Elements.AreaLoad m_Ld;
	public int m_iLoop;
	public int m_iLoopCurv;

	public CurveEnumeratorAreaLoad( Autodesk.Revit.Elements.AreaLoad Ld )
	{
		m_Ld = Ld;
		m_iLoop = 0;
		m_iLoopCurv = -1;
	}

	public bool MoveNext()
	{
		// m_iLoopCurv starts at -1, so the first call reaches curve 0 of loop 0; passing a loop's
		// last curve moves to curve 0 of the next loop, and enumeration ends after the last loop.
		m_iLoopCurv++;
		if (m_iLoopCurv >= m_Ld.get_NumCurves(m_iLoop))
		{
			m_iLoop++;
			m_iLoopCurv = 0;
		}
		return (m_iLoop < m_Ld.NumLoops);
	}

	public void Reset()
	{
		m_iLoop = 0;
		m_iLoopCurv = -1;
	}

	public Autodesk.Revit.Geometry.Curve Current
	{
		get {
			return m_Ld.get_Curve(m_iLoop, m_iLoopCurv);
		}
	}

};
