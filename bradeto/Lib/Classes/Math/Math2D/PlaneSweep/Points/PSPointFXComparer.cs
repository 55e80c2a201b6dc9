using System.Collections;

namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Points
{
	/// <summary>
	/// Comparer for comparing two float points.
	/// </summary>
	internal class PSPointFXComparer : IComparer
	{
		/// <summary>
		/// Compares to points with each other by their x-coord.
		/// </summary>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		/// <returns>Wheter this point is 'smaller', 'bigger' etc. than the other one.</returns>
		public int Compare( object x, object y )
		{
			PSPointF a = (PSPointF) x;
			PSPointF b = (PSPointF) y;
			// Only the sign of the difference is returned. Equal x gives 0 with no tie-break on y,
			// and a NaN coordinate also gives 0.
			float k = a.Point.X - b.Point.X;
			if (k<0) return -1;
			if (k>0) return  1;
			return 0;
		}

	} // class PSPointFXComparer
} // namespace PlaneSweep.Points
