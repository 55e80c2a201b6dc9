/*
 * Splits the segment from p1 to p2 into move and draw actions for a repeating short dash, gap
 * pattern, with its phase pinned to refP. Phase 0 is a dash and phase 1 a gap. refP is first
 * shifted along the line until it lies within reach of the segment; dashes are then emitted
 * forward toward p2 and backward toward p1, each pass clipping its last dash at the endpoint.
 */
using System;
using System.Drawing.Drawing2D;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing.DrawingHelpers;


namespace bradeto.Lib.Controls.ChemEdit.Visualization.General
{
	internal class ShortDottedLineDrawing : ILineDrawing
	{
		/// <summary>
		/// Limit on lineActions.Count, including earlier entries; exceeding it in either pass
		/// throws OverflowException.
		/// </summary>
		const int MAX_LineActions = 100000;

		float shortDottedLength;
		float spaceDottedLength;

		public ShortDottedLineDrawing (
			float shortDottedLength, float spaceDottedLength)
		{
			this.shortDottedLength = shortDottedLength;
			this.spaceDottedLength = spaceDottedLength;
		}

		public void Create (PointF p1, PointF p2, PointF refP, LineActions lineActions)
		{
			int dash = 0;

			VectorF l = new VectorF (p1, p2);
			float l0 = l.Length;
			// A segment no longer than one dash is drawn solid.
			if (l0 <= shortDottedLength) {
				// short
				lineActions.Add (new LineAction (LineAction.Actions.Move, p1.DrawingPoint));
				lineActions.Add (new LineAction (LineAction.Actions.Draw, p2.DrawingPoint));
				return;
			}

			VectorF ld1 = l.LengthVector (shortDottedLength);
			VectorF ld2 = l.LengthVector (spaceDottedLength);

			float l1 = new VectorF (p1, refP).Length;
			float l2 = new VectorF (p2, refP).Length;
			// Shifts refP back toward p1 while it is more than l0 from p1 and l2, measured before
			// the loop, is below l1.
			while (l1 > l0) {
				if (l2 < l1) {
					dash--;
					if (dash == -1)
						dash = 1;
					switch (dash) {
					case 0:
						refP -= ld1;
						break;
					case 1:
						refP -= ld2;
						break;
					}
					l1 = new VectorF (p1, refP).Length;
				} else
					break;
			}
			// Shifts refP forward toward p2 while it is more than l0 from p2 and nearer p1,
			// leaving dash as the element that begins at refP.
			while (l2 > l0 && l1 < l2) {
				switch (dash) {
				case 0:
					// dot
					refP += ld1;
					break;
				case 1:
					refP += ld2;
					break;
				}
				dash++;
				if (dash == 2)
					dash = 0;
				l2 = new VectorF (p2, refP).Length;
			}

			// 1. Start from p1
			int d1 = dash;
			PointF rp = refP;
			bool finish = false;
			// Example with dash 2, gap 1, p1 (0,0), p2 (5,0), refP at p1: draws 0–2, gap to 3,
			// then 3+2 reaches l0 = 5, so the dash is drawn to p2.
			do {
				switch (dash) {
				case 0:
					// dot
					lineActions.Add (new LineAction (LineAction.Actions.Move, rp.DrawingPoint));
					PointF dp1 = rp + ld1;
					l1 = new VectorF (p1, dp1).Length;
					if (l1 >= l0) {
						// draw to the end
						lineActions.Add (new LineAction (LineAction.Actions.Draw, p2.DrawingPoint));
						finish = true;
					} else {
						lineActions.Add (new LineAction (LineAction.Actions.Draw, dp1.DrawingPoint));
						rp = dp1;
					}
					break;
				case 1:
					// skip
					dp1 = rp + ld2;
					l1 = new VectorF (p1, dp1).Length;
					if (l1 >= l0) {
						finish = true;
					}
					rp = dp1;
					break;
				}
				dash++;
				if (dash == 2)
					dash = 0;
				if (lineActions.Count > MAX_LineActions)
					throw new OverflowException ("Line actions out of valid range");
			} while (!finish);

			// 2. Start from p2
			dash = d1;
			rp = refP;
			finish = false;
			// Phase is decremented first, so the pass starts with the element before refP; in the
			// example that gap ends at (-1,0), 6 from p2, and it stops.
			do {
				dash--;
				if (dash == -1)
					dash = 1;
				switch (dash) {
				case 0:
					// dot
					lineActions.Add (new LineAction (LineAction.Actions.Move, rp.DrawingPoint));
					PointF dp2 = rp - ld1;
					l2 = new VectorF (p2, dp2).Length;
					if (l2 >= l0) {
						// draw to the end
						lineActions.Add (new LineAction (LineAction.Actions.Draw, p1.DrawingPoint));
						finish = true;
					} else {
						lineActions.Add (new LineAction (LineAction.Actions.Draw, dp2.DrawingPoint));
						rp = dp2;
					}
					break;
				case 1:
					// skip
					dp2 = rp - ld2;
					l2 = new VectorF (p2, dp2).Length;
					if (l2 >= l0) {
						finish = true;
					}
					rp = dp2;
					break;
				}
				if (lineActions.Count > MAX_LineActions)
					throw new OverflowException ("Line actions out of valid range");
			} while (!finish);
		}
	}
}
