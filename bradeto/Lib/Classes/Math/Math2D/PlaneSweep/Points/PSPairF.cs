namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Points
{
	/// <summary>
	/// Pair is used to return points found by the planesweep implementation.
	/// It is returned from a CallBack given to the planesweep function call.
	/// </summary>
	public class PSPairF
	{
		/// <summary>
		/// Both points are set once by the internal constructor and only read through P1 and P2.
		/// Pairs come from this library, not from callers.
		/// </summary>
		private PSPointF p1;
		private PSPointF p2;

		/// <summary>
		/// Initializes a new instance of the <see cref="PSPairF"/> class.
		/// </summary>
		/// <param name="p1">The p1.</param>
		/// <param name="p2">The p2.</param>
		internal PSPairF( PSPointF p1, PSPointF p2 )
		{
			this.p1 = p1;
			this.p2 = p2;
		}

		/// <summary>
		/// Property P1 (PSPointF) [read-only].
		/// </summary>
		public PSPointF P1 => p1;
		/// <summary>
		/// Property P2 (PSPointF) [read-only].
		/// </summary>
		public PSPointF P2 => p2;

	} // class PSPairF
} // namespace PlaneSweep.Points
