/*
 * Orders plane sweep points by X and breaks ties by Y, for any non-generic sort or sorted
 * collection that takes an IComparer.
 */
using System;
using System.Collections;

using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Lines
{
	/// <summary>
	/// Compares plane sweep points by X, then by Y.
	/// </summary>
	internal class PSPointFXComparer : IComparer
	{
		//================================================================================
		//
		//	Operations ( Comparer implementations )
		//
		//================================================================================
		
		public int Compare ( object x, object y )
		{
			PSPointF	xPoint = ( PSPointF ) x;
			PSPointF	yPoint = ( PSPointF ) y;

			// Each float difference is reduced to its sign. For example, (1,5) against (1,3) ties
			// on X, then the Y difference is 2, so the result is 1.
			float	comparison = xPoint.Point.X - yPoint.Point.X;

			if ( comparison < 0 ) return -1;
			if ( comparison > 0 ) return 1;

			comparison = xPoint.Point.Y - yPoint.Point.Y;

			if ( comparison < 0 ) return -1;
			if ( comparison > 0 ) return 1;

			return 0;
		}
	}
}
