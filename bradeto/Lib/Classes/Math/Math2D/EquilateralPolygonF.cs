/*
 * Builds a regular polygon in single precision: angles first, then corners walked out from the
 * origin, then sides joining consecutive corners; SetSides reads edges, so it must come after
 * SetEdges.
 */
using System;

namespace bradeto.Lib.Classes.Math.Math2D {
	public class EquilateralPolygonF {
		private int sideCount;
		private float sideLength;
		private float outerAngle;
		private float innerAngle;
		private PointF[] edges;
		private LineF[] sides;

		public EquilateralPolygonF (int sideCount, float sideLength) {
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
		public float SideLength {
			get {
				return sideLength;
			}
		}
		public float OuterAngle {
			get {
				return outerAngle;
			}
		}
		public float InnerAngle {
			get {
				return innerAngle;
			}
		}
		public PointF[] Edges {
			get {
				return edges;
			}
		}
		public LineF[] Sides {
			get {
				return sides;
			}
		}

		private void SetAngles () {
			// π is cast to float before the arithmetic, so both angles carry single-precision
			// rounding; for 6 sides they come out near 2π/3 and 4π/3.
			outerAngle = (float) System.Math.PI + 2 * (float) System.Math.PI / sideCount;
			innerAngle = (float) System.Math.PI - 2 * (float) System.Math.PI / sideCount;
		}
		private void SetEdges () {
			float angle = 2 * (float) System.Math.PI / sideCount;
			edges = new PointF[sideCount];
			edges[0] = new PointF(0, 0);
			for (int i = 0; i < sideCount - 1; i++) {
				// Cosine and sine are computed in double and cast back to float, and each corner
				// adds to the previous one, so rounding builds up and a square's (1,1) corner may
				// be off by a tiny amount.
				edges[i + 1] = edges[i] + new VectorF(sideLength * (float) System.Math.Cos(i * angle), sideLength * (float) System.Math.Sin(i * angle));
			}
		}
		private void SetSides () {
			sides = new LineF[sideCount];
			for (int i = 0; i < sideCount; i++) {
				sides[i] = new LineF(edges[i], edges[(i + 1) % sideCount]);
			}
		}	
	}
}
