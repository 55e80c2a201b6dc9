using System;

namespace bradeto.Lib.Classes.Math.Math2D {
	/// <summary>
	/// Float counterpart of Polygon. Edge i joins point i to point i+1, and the last edge wraps to
	/// point 0.
	/// </summary>
	public class PolygonF {
		private PointF[] points;
		private LineF[] edges;

		// points is a complete list of vertices going around the polygon once.
		public PolygonF (PointF[] points) {
			
			// A line needs two points, so three is the minimum
			if (points.Length < 3) {
				throw new ArgumentOutOfRangeException("points.Length", points.Length, "A polygon must consist of at least three points.");
			}

			// Stored without copying. The edges are fixed here, so later changes to the array are
			// not reflected in them.
			this.points = points;
			
			int max = points.Length;
			edges = new LineF[max];
			for (int i = 0; i < max; i++) {
				edges[i] = new LineF(points[i], points[(i+1)%max]);
			}
		}
		public int EdgeCount {
			get {
				return points.Length;
			}
		}
		public PointF GetPoint (int index) {
			return points[index];
		}
		public LineF GetEdge (int index) {
			return edges[index];
		}
		public bool Contains (PointF p) {
			// A vertex of the polygon is always contained
			foreach (PointF vertex in points) {
				if (p.Equals(vertex)) {
					return true;
				}
			}
			// Signed turning angle around p, summed in float. A point inside a triangle collects
			// about 2PI, one outside about 0.
			float a = 0f;
			VectorF prev = new VectorF(p, points[EdgeCount-1]);
			for (int i = 0; i < EdgeCount; i++) {
				VectorF cur = new VectorF(p, points[i]);
				float alpha = prev.AngleTo(cur);
				// Exactly PI only when p lies on the edge between the two vertices. Float rounding
				// can miss this, and the point then falls to the sum test.
				if (alpha == (float) System.Math.PI) {
					return true;
				}
				if (alpha > (float) System.Math.PI) {
					// Turns above PI become the equivalent turn in the opposite direction.
					alpha -= 2 * (float) System.Math.PI;
				}
				a += alpha;
				prev = cur;
			}
			// Windows of +-PI around +-2PI tolerate float error and either orientation. Double
			// winding, about 4PI, is rejected.
			return (a >= (float) System.Math.PI && a < 3 * (float) System.Math.PI || a <= -(float) System.Math.PI && a > -3 * (float) System.Math.PI);
		}
	}
}
