/// <summary>
/// Enumerator of curve array
/// </summary>
class CurveEnumeratorCurveArray : IEnumeratorT<Autodesk.Revit.Geometry.Curve>
{
	public Autodesk.Revit.Geometry.CurveArray m_Ar;
	public int m_i;

	public CurveEnumeratorCurveArray( Autodesk.Revit.Geometry.CurveArray Ar )
	{
		m_Ar = Ar;
		// Starting at -1 makes the first MoveNext select item 0, and MoveNext returns false once
		// the index reaches the array size.
		m_i = -1;
	}

	public bool MoveNext()
	{
		m_i++;
		return (m_i < RalriZo.ExportToLira.GetSize(m_Ar));
	}

	public void Reset()
	{
		m_i = -1;
	}

	public Autodesk.Revit.Geometry.Curve Current
	{
		get { return RalriZo.ExportToLira.GetItem(m_Ar, m_i); }
	}

};
