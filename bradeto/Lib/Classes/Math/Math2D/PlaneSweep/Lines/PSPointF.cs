namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Lines
{
	/// <summary>
	/// Point used in the line planesweep algorithm. It holds the point location
	/// and a reference to the line it belongs to.
	/// </summary>
	internal class PSPointF
	{
		private PointF point;
		/// <summary>
		/// Each end point keeps its segment, so the owning PSLineF and its hint can be reached from
		/// the point alone.
		/// </summary>
		private PSLineF line;

		/// <summary>
		/// Initializes a new instance of the <see cref="PSPointF"/> class.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="line">The line.</param>
		public PSPointF( PointF point, PSLineF line )
		{
			this.point = point;
			this.line = line;
		}

		/// <summary>
		/// Gets the point.
		/// </summary>
		/// <value>The point.</value>
		public PointF Point
		{
			get { return point; }
		}

		/// <summary>
		/// Gets the line.
		/// </summary>
		/// <value>The line.</value>
		public PSLineF Line
		{
			get { return line; }
		}
	}
}
