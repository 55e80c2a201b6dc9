/*
 * Builds a regular polygon from a side count and side length; sides are built from the corners, so
 * SetEdges must run before SetSides.
 */
using System;

namespace bradeto.Lib.Classes.Math.Math2D {
	public class EquilateralPolygon {
		private int sideCount;
		private double sideLength;
		private double outerAngle;
		private double innerAngle;
		private Point[] edges;
		private Line[] sides;

		public EquilateralPolygon (int sideCount, double sideLength) {
			this.sideCount = sideCount;
			this.sideLength = sideLength;
			SetAngles();
			SetEdges();
			SetSides();
		}
		public int SideCount {
			get {
				return sideCount;
			}
		}
		public double SideLength {
			get {
				return sideLength;
			}
		}
		public double OuterAngle {
			get {
				return outerAngle;
			}
		}
		public double InnerAngle {
			get {
				return innerAngle;
			}
		}
		public Point[] Edges {
			get {
				return edges;
			}
		}
		public Line[] Sides {
			get {
				return sides;
			}
		}

		private void SetAngles () {
			// For sideCount 4: inner = π − π/2 = π/2 and outer = 3π/2; the two always sum to 2π.
			outerAngle = System.Math.PI + 2 * System.Math.PI / sideCount;
			innerAngle = System.Math.PI - 2 * System.Math.PI / sideCount;
		}
		private void SetEdges () {
			double angle = 2 * System.Math.PI / sideCount;
			edges = new Point[sideCount];
			edges[0] = new Point(0, 0);
			for (int i = 0; i < sideCount - 1; i++) {
				// Each step turns by 2π/sideCount, so for 4 sides of length 1 the corners come out
				// as (0,0), (1,0), (1,1), (0,1).
				edges[i + 1] = edges[i] + new Vector(sideLength * System.Math.Cos(i * angle), sideLength * System.Math.Sin(i * angle));
			}
		}
		private void SetSides () {
			sides = new Line[sideCount];
			for (int i = 0; i < sideCount; i++) {
				// The modulo lets the last side close back to edges[0].
				sides[i] = new Line(edges[i], edges[(i + 1) % sideCount]);
			}
		}	
	}
}
