using System;

namespace bradeto.Lib.Classes.Math.Math2D {
	/// <summary>
	/// Closed polygon. Edge i joins point i to point i+1, and the last edge wraps to point 0.
	/// </summary>
	public class Polygon {
		private Point[] points;
		private Line[] edges;

		// points is a complete list of vertices going around the polygon once.
		public Polygon (Point[] points) {
			
			// A line needs two points, so three is the minimum
			if (points.Length < 3) {
				throw new ArgumentOutOfRangeException("points.Length", points.Length, "A polygon must consist of at least three points.");
			}

			// The array is kept, not copied. Edges are built once here, so later writes to points
			// do not reach them.
			this.points = points;
			
			int max = points.Length;
			edges = new Line[max];
			for (int i = 0; i < max; i++) {
				edges[i] = new Line(points[i], points[(i+1)%max]);
			}
		}
		public int EdgeCount {
			get {
				return points.Length;
			}
		}
		public Point GetPoint (int index) {
			return points[index];
		}
		public Line GetEdge (int index) {
			return edges[index];
		}
		public bool Contains (Point p) {
			// A vertex of the polygon is always contained
			foreach (Point vertex in points) {
				if (p.Equals(vertex)) {
					return true;
				}
			}
			// Sums the signed angles seen from p between consecutive vertices. For a square around
			// p, four steps of PI/2 add to 2PI; from outside, the turns cancel to about 0.
			double a = 0d;
			Vector prev = new Vector(p, points[EdgeCount-1]);
			for (int i = 0; i < EdgeCount; i++) {
				Vector cur = new Vector(p, points[i]);
				double alpha = prev.AngleTo(cur);
				// An angle of exactly PI means p lies on the edge between those two vertices.
				if (alpha == System.Math.PI) {
					return true;
				}
				if (alpha > System.Math.PI) {
					// A turn above PI is counted as the shorter turn the other way.
					alpha -= 2 * System.Math.PI;
				}
				a += alpha;
				prev = cur;
			}
			// The ranges around +-2PI absorb rounding and accept either vertex order. A polygon
			// wound twice around p, about 4PI, counts as outside.
			return (a >= System.Math.PI && a < 3 * System.Math.PI || a <= -System.Math.PI && a > -3 * System.Math.PI);
		}
	}
}
