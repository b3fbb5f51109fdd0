/*
 * Builds planar contours from Revit curves and hands them to KM contour objects, grouped as outer
 * boundaries with their holes. AddCurve scales each curve, moves it into the given UCS and appends
 * it to m_Pts through AppendLine, AppendArc, AppendCircle or AppendPoint, which raise a flag when
 * the chain returns to its first point. DefineContours then converts the finished chain with
 * ToKmConts, clears it and starts the next one. GroupContours orients the results, finds which
 * contours enclose which, and packs each outer contour together with the contours directly inside
 * it as holes.
 */
namespace MathD
{
	using System;
	using System.Collections.Generic;
	using RalriZo;
	using Autodesk.Revit.Geometry;
	using Exceptions;

	/// <summary>
	/// Contour in plane, defined by points and arc points
	/// </summary>
	class Contour
	{
		/// <summary>
		/// Point of contour in 2D space
		/// </summary>
		public struct Vertex
		{
			/// <summary>
			/// Point
			/// </summary>
			public Point2D P;

			/// <summary>
			/// Bulge-factor = tan(  ang / 4 )
			/// (where ang - angle of arc on which P1 and P2 lie, to the next vertex, 0 - to line)
			/// </summary>
			public double fBl;

			/// <summary>
			/// Convert Vertex to Point2D
			/// </summary>
			public static implicit operator Point2D( Vertex V )
			{
				return V.P;
			}
		};
		/// <summary>
		/// Ordered chain of vertices; each vertex's fBl describes the segment from it to the next
		/// vertex, and the last vertex's fBl describes the segment back to the first.
		/// </summary>
		public LinkedList<Vertex> m_Pts;

		public Contour()
		{
			m_Pts = new LinkedList<Vertex>();
		}

		public static Vertex Vert( Point2D Pt )
		{
			Vertex V;
			V.P = Pt;
			V.fBl = 0;
			return V;
		}

		public static Vertex Vert( Point2D Pt, double fBulge)
		{
			Vertex V;
			V.P = Pt;
			V.fBl = fBulge;
			return V;
		}

		public void Clear()
		{
			m_Pts.Clear();
		}

		public void AppendLine( Line2D L, ref bool bIsClosingSegment )
		{
			bIsClosingSegment = false;

			if (m_Pts.Count == 0)
			{
				m_Pts.AddLast(Vert(L.P0));
				m_Pts.AddLast(Vert(L.P1));
			}
			else if (L.P0 == Last() && L.P1 == First() ||
					 L.P1 == Last() && L.P0 == First() )
			{
				// A segment joining the last vertex and the first one, in either direction, closes
				// the chain; no vertex is added, because the edge from the last vertex back to the
				// first is implied.
				bIsClosingSegment = true;
				return;
			}
			else if (L.P0 == Last() && L.P1 != Last())
				m_Pts.AddLast(Vert(L.P1));
			else if (L.P0 != Last() && L.P1 == Last())
				m_Pts.AddLast(Vert(L.P0));
			else if (L.P0 != Last() && L.P1 != Last())
			{
				// A segment touching neither end adds both its endpoints, so the chain reaches
				// L.P0 from the old last vertex by a separate edge.
				m_Pts.AddLast(Vert(L.P0));
				m_Pts.AddLast(Vert(L.P1));
			}
		}

		public void AppendPoint( Point2D P, ref bool bIsClosingSegment )
		{
			bIsClosingSegment = false;

			if (m_Pts.Count == 0)
				m_Pts.AddLast(Vert(P));
			else if (P == First())
			{
				// A point equal to the first vertex closes the chain; a point equal to the last
				// vertex is dropped as a repeat.
				bIsClosingSegment = true;
				return;
			}
			else if (P != Last())
				m_Pts.AddLast(Vert(P));
		}

		public void AppendCircle( Point2D C, double fRadius, ref bool bIsClosingSegment )
		{
			// A circle has to be a contour on its own, so it is accepted only into an empty chain.
			if (m_Pts.Count != 0)
				throw new ContourException(ContourException.Coz.kUnclPrevCont);

			Vector2D E1 = new Vector2D(fRadius, 0);

			// Two vertices at opposite ends of the horizontal diameter, each with bulge 1 =
			// tan(180°/4), give two half circles that together close the circle.
			m_Pts.AddLast(Vert(C - E1, 1));
			m_Pts.AddLast(Vert(C + E1, 1));
			bIsClosingSegment = true;
		}

		public void AppendArc( Line2D L, Point2D C, Point2D Pm, ref bool bIsClosingSegment )
		{
			Vector2D V0 = L.P0 - C;
			Vector2D V1 = L.P1 - C;
			Vector2D Vm = Pm - C;
			// Directions of the start and end points in degrees, within -180..180; the end angle
			// is then moved above the start, so fAng1 - fAng0 is the counterclockwise sweep in
			// 0..360.
			double fAng0 = Math.Atan2(V0.y, V0.x) / Math.PI * 180;
			double fAng1 = Math.Atan2(V1.y, V1.x) / Math.PI * 180;
			if (fAng1 < fAng0)
				fAng1 += 360;
			double fAngm = fAng1 - fAng0;
			// If rotating the start direction by half that sweep misses Pm, the arc runs the other
			// way and the sweep turns negative. E.g. start at 0°, end at 90°: with Pm at 45° the
			// sweep is 90 and fBl = tan(22.5°) ≈ 0.414; with Pm at 225° it is -270 and fBl =
			// tan(-67.5°) ≈ -2.414.
			if (Vector2D.Rotate(V0, fAngm / 2) != Vm)
			{
				fAngm -= 360;
				if (Vector2D.Rotate(V0, fAngm / 2) != Vm)
					throw new ContourException(ContourException.Coz.kErrArc);
			}
			double fBl = Math.Tan(fAngm / 4 / 180 * Math.PI);

			if (m_Pts.Count == 0)
			{
				m_Pts.AddLast(Vert(L.P0, fBl));
				m_Pts.AddLast(Vert(L.P1));
			}
			else if (L.P0 == Last() && L.P1 == First() ||
					 L.P1 == Last() && L.P0 == First())
			{
				bIsClosingSegment = true;
				Vertex V = m_Pts.Last.Value;
				// The bulge belongs to the current last vertex, which starts the closing segment;
				// when that vertex is L.P1, the arc is walked from P1 to P0, so the sign flips.
				V.fBl = (L.P0 == Last()) ? fBl : -fBl;
				m_Pts.Last.Value = V;
			}
			else if (L.P0 == Last() && L.P1 != Last())
			{
				Vertex V = m_Pts.Last.Value;
				V.fBl = fBl;
				m_Pts.Last.Value = V;

				m_Pts.AddLast(Vert(L.P1));
			}
			else if (L.P0 != Last() && L.P1 == Last())
			{
				// The arc is walked from L.P1, the current last vertex, to L.P0, opposite to the
				// direction fBl was computed for, hence the negated bulge.
				Vertex V = m_Pts.Last.Value;
				V.fBl = -fBl;
				m_Pts.Last.Value = V;

				m_Pts.AddLast(Vert(L.P0));
			}
			else if (L.P0 != Last() && L.P1 != Last())
			{
				// A detached arc adds both ends, and the new L.P0 vertex carries the bulge.
				m_Pts.AddLast(Vert(L.P0, fBl));
				m_Pts.AddLast(Vert(L.P1));
			}
		}

		/// <summary>
		/// Last and First fail on an empty chain; the Append methods call them only after checking
		/// Count.
		/// </summary>
		public Vertex Last()
		{
			return m_Pts.Last.Value;
		}

		public Vertex First()
		{
			return m_Pts.First.Value;
		}

		public bool HasBulges()
		{
			bool bHasBulges = false;
			foreach (Vertex V in m_Pts)
				if (V.fBl != 0)
				{
					bHasBulges = true;
					break;
				}
			return bHasBulges;
		}

		/// <summary>
		/// Copies the vertices into a KM contour, adding bulges only when some vertex has one, then
		/// checks whether normalization would change that contour before choosing what to add to
		/// Conts.
		/// </summary>
		public void ToKmConts( LinkedList<KM.KmContour> Conts )
		{
			Array Pts = Array.CreateInstance(typeof(KM.Point2D), m_Pts.Count);
			int i = 0;
			foreach (Vertex V in m_Pts)
			{
				Pts.SetValue((KM.Point2D)V.P, i);
				i++;
			}
			KM.KmContour Cont;
			Cont = (KM.KmContour)KmCreator.New("Km.KmContour");
			Cont.Type = KM.KmContourTypeEnum.KmContGen;
			Cont.SetPoints(ref Pts);
			if (HasBulges())
			{
				i=0;
				foreach (Vertex V in m_Pts)
				{
					Cont.SetBulge(i, V.fBl);
					i++;
				}
			}

			Cont.Type = KM.KmContourTypeEnum.KmContGen;
			// normalize contour
			KM.KmContour ContN = (Cont.Clone() as KM.KmContour);
			ContN.ApproxRounds(1);
			Array CutedConts = Array.CreateInstance(typeof(KM.KmContour), 0);
			KM.KmContour ContN2 = (ContN.Clone() as KM.KmContour);
			ContN2.Normalize( false, ref CutedConts); // для того, чтобы отбросить повторы точек и сегменты с нулевой длиной
			double f = ContN.GetArea();
			double f2 = ContN2.GetArea();
			if (CutedConts.Length == 0 && ContN.Count == ContN2.Count
				&& MatD.Eq(Math.Abs(f), Math.Abs(f2)) )
			{ // ContN имет тот же знак площади, что и исходный контур, не разбивается на части, не имеет повторов и странных сегментов
				// Unchanged shape: the original contour is kept, bulges included, and reversed
				// when needed so that its area is positive.
				if (f < 0)
					Cont.Reverse();
				Conts.AddLast(Cont);
				return;
			}
			// ContN разбивается на несколько контуров либо имеет точки повторов или ненулевые сегметы, но не определён знак площади
			// используем ContN2
			if( Math.Sign(f2) != Math.Sign(f) )
				ContN2.Reverse();

			Conts.AddLast( ContN2 ); // добавляем контур, сохраняя знак площади
			foreach (KM.KmContour ContCut in CutedConts) // добавляем неотсеченные и не пустые контуры
				if (Math.Abs(ContCut.GetArea()) >= 100 )
				{
					// Pieces reach here only with an absolute area of at least 100; each one is
					// reversed when needed so that its area is positive.
					if (ContCut.GetArea() < 0)
						ContCut.Reverse();
					Conts.AddLast(ContCut);
				}
		}

		/// <summary>
		/// Coordinates are multiplied by 304.8 (feet to millimetres) and transformed into Ucs,
		/// where the curve must lie in the z = 0 plane within 1e-05, otherwise kNoFlat is thrown.
		/// </summary>
		public void AddCurve( Curve Curv, KM.KmUcs Ucs, ref bool bContourFinished )
		{
			if (!Curv.IsBound )
				throw new ExportToLiraException(ExportToLiraException.Coz.kUnbCenter, null);

			if (Curv is Line )
			{
				Line L = Curv as Line;
				Line3D L3 = new MathD.Line3D( EndPoint(L, 0), EndPoint(L, 1) );
				L3.P0 = MathKm.Transform(L3.P0 * 304.8, Ucs, null);
				L3.P1 = MathKm.Transform(L3.P1 * 304.8, Ucs, null);
				// A line that collapses to one point adds nothing and leaves the flag untouched.
				if (L3.P0 == L3.P1)
					return;
				if (Math.Abs(L3.P0.z) > 1e-05 ||
					Math.Abs(L3.P1.z) > 1e-05)
					throw new ContourException(ContourException.Coz.kNoFlat);

				Line2D L2;
				L2.P0 = (Point2D)L3.P0;
				L2.P1 = (Point2D)L3.P1;
				AppendLine(L2, ref bContourFinished);
			}
			else if (Curv is Arc)
			{
				Arc A = Curv as Arc;
				Line2D L2;
				L2.P0 = (Point2D)MathKm.Transform((Point3D)EndPoint(A, 0) * 304.8, Ucs, null);
				L2.P1 = (Point2D)MathKm.Transform((Point3D)EndPoint(A, 1) * 304.8, Ucs, null);
				Point2D Pc = (Point2D)MathKm.Transform((Point3D)A.Center * 304.8, Ucs, null);
				Point2D Pm = (Point2D)MathKm.Transform((Point3D)A.Evaluate(0.5, true) * 304.8, Ucs, null);
				// Equal endpoints with the midpoint diametrically opposite the start mean a full
				// circle, which is stored as two bulged vertices instead of an arc.
				if (L2.P0 == L2.P1 && Pc - Pm == -(Pc - L2.P0) )
					AppendCircle(Pc, A.Radius * 304.8, ref bContourFinished);
				else
					AppendArc(L2, Pc, Pm, ref bContourFinished);
			}
			else
			{
				// Any other curve is replaced by its tessellation points, each appended as a
				// straight-edge vertex; AppendPoint resets the flag on each call, so only the last
				// point decides it.
				XYZArray Pts = Curv.Tessellate();
				for (int i = 0, j = ExportToLira.GetSize(Pts); i < j; i++)
				{
					Point3D P = (Point3D)ExportToLira.GetItem(Pts, i);
					P = MathKm.Transform(P * 304.8, Ucs, null);
					if (System.Math.Abs(P.z) > 1e-05)
						throw new ContourException(ContourException.Coz.kNoFlat);
					AppendPoint((Point2D)P, ref bContourFinished);
				}
				ExportToLira.Dispose(Pts);
			}
		}

		/// <summary>
		/// Curves must arrive in chain order: each time a curve closes the current chain, that
		/// chain is converted and a new one begins. Points left over at the end mean an unclosed
		/// chain and throw kErrClose.
		/// </summary>
		public static LinkedList<KM.KmContour[]> DefineContours(CurveArray Curvs, KM.KmUcs Ucs)
		{
			// получаем все контуры
			LinkedList<KM.KmContour> Cs0 = new LinkedList<KM.KmContour>();
			Contour C = new Contour();

			bool bContourFinished = false;
			foreach (Curve Curv in Curvs)
			{
				C.AddCurve(Curv, Ucs, ref bContourFinished);
				if( bContourFinished )
				{
					// ToKmConts reads m_Pts, so it runs before Clear. AppendArc and AppendCircle
					// never set the flag back to false, and a zero-length line leaves it as it is,
					// so it is reset here.
					C.ToKmConts( Cs0 );
					C.Clear();
					bContourFinished = false;
				}
			}
			if (C.m_Pts.Count != 0)
				throw new ContourException(ContourException.Coz.kErrClose);

			return GroupContours( Cs0 );
		}

		/// <summary>
		/// Returns clones whose area, measured on a copy with arcs approximated by
		/// ApproxRounds(10), is positive; the input contours are reversed and retyped the same way,
		/// so callers see them changed.
		/// </summary>
		public static List<KM.KmContour> MakeOuterAndCounterclockwise(List<KM.KmContour> Cs0)
		{
			List<KM.KmContour> Cs = new List<KM.KmContour>();
			foreach (KM.KmContour C in Cs0)
			{
				KM.KmContour Ca = (C.Clone() as KM.KmContour);
				KM.KmContour Caa = (C.Clone() as KM.KmContour);
				Caa.ApproxRounds(10);
				if (Caa.GetArea() < 0)
				{
					Ca.Reverse();
					C.Reverse();
				}
				Ca.Type = KM.KmContourTypeEnum.KmContGen;
				C.Type = KM.KmContourTypeEnum.KmContGen;
				Cs.Add(Ca);

			}
			return Cs;
		}

		/// <summary>
		/// Looks for a point inside OuterCont by stepping off the midpoint of each non-degenerate
		/// edge along its normal by fRStep, trying 100, 10, 1 and so on while the step exceeds
		/// c_fPrecision2D; returns false if no such point lands inside.
		/// </summary>
		static bool FindOuterContourInnerPt( KM.KmContour OuterCont, ref KM.Point2D InnerPt )
		{
			for (double fRStep = 100; fRStep > Point2D.c_fPrecision2D; fRStep /= 10)
			{
				for (int iPt = 0, iPtCount = OuterCont.Count; iPt < iPtCount; iPt++)
				{
					Point2D P0 = OuterCont[iPt];
					Point2D P1 = OuterCont[(iPt + 1) % iPtCount];
					if (P0 == P1)
						continue;

					Vector2D V = P1 - P0;
					Point2D Pm = (P0 + P1)/2;

					Vector2D Vo = V.Rotate90().Norm();

					InnerPt = Pm + Vo * fRStep;
					if( OuterCont.IsPointInside( ref InnerPt ) )
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the indices of the other contours in Cs that contain an inner test point of C
		/// and have a larger area than C, both tested with arcs approximated; if no inner point is
		/// found, C's first vertex is the test point.
		/// </summary>
		static List<int> FindOuterContourNos( KM.KmContour C, List<KM.KmContour> Cs )
		{
			List<int> OuterConts = new List<int>();

			// определяем координаты вспомогательной точки внутри контура
			KM.Point2D TestPt = new KM.Point2D();
			if (!FindOuterContourInnerPt(C, ref TestPt))
				TestPt = C[0];

			for (int i = 0; i < Cs.Count; i++)
			{
				KM.KmContour Ch = Cs[i];
				if (C == Ch)
					continue;
				KM.KmContour Chx = (Ch.Clone() as KM.KmContour);
				Chx.ApproxRounds(10);
				if( !Chx.IsPointInside(ref TestPt) )
					continue;
				KM.KmContour Cmx = (C.Clone() as KM.KmContour);
				Cmx.ApproxRounds(10);
				if (Cmx.GetArea() < Chx.GetArea())
					OuterConts.Add(i);
			}
			return OuterConts;
		}

		/// <summary>
		/// Cs holds oriented clones used only for the containment tests, while Cs0 holds the input
		/// contours that go into the result; the two lists share indices.
		/// </summary>
		public static LinkedList<KM.KmContour[]> GroupContours(LinkedList<KM.KmContour> Cs00)
		{
			// ориентируем контуры Cs0 против часовой стрелки
			List<KM.KmContour> Cs0 = new List<KM.KmContour>(Cs00);
			List<KM.KmContour> Cs = MakeOuterAndCounterclockwise(Cs0);

			// для каждого внутреннего контура определяем, какие внешние контура его включают
			List<int>[] FoundOuters = new List<int>[Cs.Count];
			for (int i = 0; i < Cs.Count; i++)
				FoundOuters[i] = FindOuterContourNos(Cs[i], Cs);

			// выдаём контура сгруппированными по внешним контурам
			LinkedList<KM.KmContour[]> Cs1 = new LinkedList<KM.KmContour[]>();
			for (int i0 = 0; i0 < Cs0.Count; i0++)
			{
				KM.KmContour C = Cs0[i0];
				if (C == null)
					continue;
				// An outer contour takes as holes all remaining contours whose only remaining
				// enclosing contour it is; each hole is retyped and reversed against the outer
				// orientation.
				if (FoundOuters[i0].Count == 0) // это внешний контур
				{
					List<int> RemovedConts = new List<int>();
					RemovedConts.Add(i0);
					List<KM.KmContour> Cs2 = new List<KM.KmContour>();
					Cs2.Add(C);
					for (int i = 0; i < Cs0.Count; i++)
					{
						KM.KmContour Ch = Cs0[i];
						if (i0 == i || Ch == null)
							continue;
						List<int> Outers = FoundOuters[i];
						if (Outers.IndexOf(i0) == -1 || Outers.Count != 1)
							continue;
						Ch.Type = KM.KmContourTypeEnum.KmContHole;
						Ch.Reverse();
						Cs2.Add(Ch);
						Cs0[i] = null;
						RemovedConts.Add(i);
					}
					Cs1.AddLast(Cs2.ToArray());
					// убираем из всех найденных внешних контуров их корректировку на то, что найденные внешние контура уже получили обработку в групповка с внешним контуром
					foreach (List<int> Outers in FoundOuters)
						foreach (int O in RemovedConts)
							Outers.Remove(O);
					Cs0[i0] = null;
					// Removing the used indices lets deeper-nested contours lose their enclosing
					// contours, and i0 = -1 restarts the scan at 0. E.g. A contains B, which
					// contains C: the outer lists are A{}, B{A}, C{A,B}; A takes B as a hole and
					// skips C, after which C's list is empty and C starts its own group.
					i0 = -1;
				}
			}

			return Cs1;
		}

		/// <summary>
		/// Each loop is converted once all its curves are appended, without checking the closing
		/// flag, and the loops are then grouped as for curve arrays.
		/// </summary>
		public static LinkedList<KM.KmContour[]> DefineContours(Autodesk.Revit.Elements.AreaLoad Ld, KM.KmUcs Ucs)
		{
			// получаем все контуры
			LinkedList<KM.KmContour> Cs0 = new LinkedList<KM.KmContour>();
			Contour C = new Contour();

			for (int il = 0, ilc = Ld.NumLoops; il < ilc; il++)
			{
				for (int ic = 0, icc = Ld.get_NumCurves(il); ic < icc; ic++)
				{
					Curve Curv0 = Ld.get_Curve(il, ic);
					bool bDummy = false;

					C.AddCurve(Curv0, Ucs, ref bDummy);
				}
				C.ToKmConts(Cs0);
				C.Clear();
			}
			return GroupContours(Cs0);
		}

		public static XYZ EndPoint( Curve Curv, int i )
		{
			return Curv.get_EndPoint(i);
		}

	};
}
