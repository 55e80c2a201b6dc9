using System;
using System.Collections;

namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Points {

	/// <summary>
	/// Finds all pairs of points at most maxDist apart, skipping pairs within one group.
	/// </summary>
	public sealed class PlaneSweep {
		private PlaneSweep () {
		}

		/// <summary>
		/// Sorts the caller's array in place, except when it holds fewer than 2 points. maxDist is
		/// expected to be non-negative; then the x test below never removes points[i] itself.
		/// </summary>
		public static PSPairF[] SweepF(PSPointF[] points, float maxDist) {
			if (points.Length < 2) {
				return new PSPairF[0];
			}

			// Sort all points according to their x-coordinate
			Array.Sort(points, new PSPointFXComparer());

			// Initialize sss with first point
			SweepStatusStructureF sss = new SweepStatusStructureF();
			ArrayList pairs = new ArrayList();
			sss.Insert(points[0]);
			
			int max = points.Length;
			int sssStartIndex = 0;
			// Invariant: sss holds exactly points[sssStartIndex..i-1]. i advances only after
			// topPoint is handled, so after a removal the same topPoint is tried again.
			for (int i = 1; i < max; ) {
				PSPointF bottomPoint = points[sssStartIndex];
				PSPointF topPoint = points[i];

				// If no connection possible, remove bottom point from sss
				if (bottomPoint.Point.X + maxDist < topPoint.Point.X) {
					sss.Remove(bottomPoint);
					sssStartIndex++;
					continue;
				}

				// Go through sss to find matches
				float matchingY = topPoint.Point.Y;
				// sss is ordered by y, so scanning starts at the first y >= matchingY - maxDist.
				// The break below fires once y passes matchingY + maxDist.
				int sssIndex = sss.GetIndexOfYCoordinateGE(matchingY - maxDist);
				for (; sssIndex < sss.Count; sssIndex++) {
					PSPointF curPoint = sss[sssIndex];
					
					// If no more valid matches, break our
					if (System.Math.Abs(matchingY - curPoint.Point.Y) > maxDist) {
						break;
					}

					// If vertices are in the same group, no connection is needed
					if (SameGroup(topPoint, curPoint)) {
						continue;
					}

					// If we are close enough, save the pair
					float d = (topPoint.Point - curPoint.Point).Length;
					// Inclusive. Each pair is found once, later point in x order first. Example
					// with maxDist 1: (0,0) and (0.5,0.5) lie 0.71 apart and pair; (2,0) then
					// drops both from sss.
					if (d <= maxDist) {
						pairs.Add(new PSPairF(topPoint, curPoint));
					}
				}

				// Add new point to sss
				sss.Insert(topPoint);
				i++;
			}

			PSPairF[] pairsArr = new PSPairF[pairs.Count];
			pairs.CopyTo(pairsArr);
			return pairsArr;
		}

		private static bool SameGroup (PSPointF p1, PSPointF p2) {
			// Negative groups mean ungrouped, so such points pair even with an equal group number.
			return (p1.Group >= 0 && p1.Group == p2.Group);
		}
	}
}
