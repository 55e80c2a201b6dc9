namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Lines
{
	/// <summary>
	/// Intersection point found in the planesweep algorithm. It's members contain a reference
	/// to the points where the intersection occured and to the intersection point itself.
	/// </summary>
	public class PSIntersectPointF
	{
		/// <summary>
		/// Holds the two crossing segments and their crossing point. The constructor is internal,
		/// so only this library creates these, and they are read-only afterwards.
		/// </summary>
		private PSLineF line1;
		private PSLineF line2;
		private PointF ip;

		/// <summary>
		/// Initializes a new instance of the <see cref="PSIntersectPointF"/> class.
		/// </summary>
		/// <param name="line1">The line1.</param>
		/// <param name="line2">The line2.</param>
		/// <param name="ip">The ip.</param>
		internal PSIntersectPointF( PSLineF line1, PSLineF line2, PointF ip )
		{
			this.line1 = line1;
			this.line2 = line2;
			this.ip = ip;
		}

		/// <summary>
		/// Gets the line1.
		/// </summary>
		/// <value>The line1.</value>
		public PSLineF FirstLine
		{
			get { return line1; }
		}

		/// <summary>
		/// Gets the line2.
		/// </summary>
		/// <value>The line2.</value>
		public PSLineF SecondLine
		{
			get { return line2; }
		}

		/// <summary>
		/// Gets the ip.
		/// </summary>
		/// <value>The ip.</value>
		public PointF IntersectionPoint
		{
			get { return ip; }
		}
	} // class PSIntersectPointF
} // namespace Math.Math2D.PlaneSweep.Lines
