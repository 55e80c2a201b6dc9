/*
 * Keeps the points inside the sweep window in an ArrayList sorted by PSPointFYComparer, so a band
 * of y values can be found by binary search.
 */
using System;
using System.Collections;

namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Points {

	class SweepStatusStructureF {
		private ArrayList sss = new ArrayList();
		private PSPointFYComparer comparer = new PSPointFYComparer();

		// inserts p, keeping the points sorted on their y-coordinate
		public void Insert (PSPointF p) {
			int index = sss.BinarySearch(p, comparer);
			if (index < 0) {
				sss.Insert(~index, p);
			} else {
				sss.Insert(index, p);
			}
		}
		
		public void Remove (PSPointF p) {
			sss.RemoveAt(GetIndexOf(p));
		}

		public int GetIndexOf(PSPointF p) {
			int first = GetFirstIndexOf(p);
			int index = first;

			// Make sure we have the right point, not a point with similar y-coordinates
			while (comparer.Compare(sss[index], p) == 0 && sss[index] != p && index < sss.Count - 1) {
				index++;
			}

			return ((comparer.Compare(sss[index], p) != 0) ? -1 : index);
		}

		public int GetIndexOfYCoordinateGE (float y) {
			PSPointF tempPoint = new PSPointF(new PointF(0, y), null);
			int index = sss.BinarySearch(tempPoint, comparer);
			// For ys 1, 3, 5 and y = 2 the search returns ~1, so index 1 (y 3) comes back; a y
			// above every entry returns Count.
			return (index < 0 ? ~index : index);
		}

		public PSPointF this [int index] {
			get {
				return (PSPointF) sss[index];
			}
		}
		public int Count {
			get {
				return sss.Count;
			}
		}

		private int GetFirstIndexOf (PSPointF p) {
			int index = sss.BinarySearch(p, comparer);
			// Steps back because BinarySearch may land on any of several equal-y entries; if p's y
			// is absent, the negative result skips the loop and is returned unchanged.
			while (index > 0 && comparer.Compare(sss[index - 1], p) == 0) {
				index--;
			}
			return index;
		}
	}
}
