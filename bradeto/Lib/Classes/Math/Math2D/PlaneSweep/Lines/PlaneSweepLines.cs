/*
 * Reports crossing points among segments by sweeping their endpoint records in PSPointFXComparer
 * order. The first record of a segment opens it and the second closes it. Only segments open at
 * the same time are tested, and each pair is tested at most once.
 */
using System;
using System.Collections;

namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Lines {
	public sealed class PlaneSweep {
		private PlaneSweep () {
		}
		public static PSIntersectPointF[] SweepF (PSLineF[] lines) {
			PSPointF[] points = new PSPointF[2 * lines.Length];
			for (int i = 0; i < lines.Length; i++) {
				points[2 * i] = new PSPointF(lines[i].Line.P1, lines[i]);
				points[2 * i + 1] = new PSPointF(lines[i].Line.P2, lines[i]);
			}
			Array.Sort(points, new PSPointFXComparer());
			Hashtable actualLines = new Hashtable();
			ArrayList intersections = new ArrayList();
			foreach (PSPointF p in points) {
				PSLineF l = p.Line;
				if (!actualLines.ContainsKey(l)) {
					// Testing before adding keeps a segment from being compared with itself.
					AddIntersections(l, actualLines, intersections);
					actualLines.Add(l, null);
				}
				else {
					actualLines.Remove(l);
				}
			}
			PSIntersectPointF[] pairs = new PSIntersectPointF[intersections.Count];
			intersections.CopyTo(pairs);
			return pairs;
		}
		
		private static void AddIntersections (PSLineF line, Hashtable actualLines, ArrayList intersections) {
			foreach (PSLineF l in actualLines.Keys) {
				PointF p = PointF.Null;
				// A crossing that falls on an endpoint of the already open segment l is skipped.
				if (l.Line.Intersects(line.Line, ref p) && p != l.Line.P1 && p != l.Line.P2) {
					intersections.Add(new PSIntersectPointF(line, l, p));
				}
			}
		}
	}
}
