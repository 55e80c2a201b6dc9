namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Lines
{
	/// <summary>
	/// Linesegment that is used in the plane-sweep algorithms.
	/// I've choosen to use a class, so we can hold an reference to
	/// a hint, and still be faster than writing out points and hints
	/// in an array.
	/// </summary>
	public class PSLineF
	{
		private LineF line;
		/// <summary>
		/// The hint is never read here. It is carried along so callers can map a reported segment
		/// back to their own data, and it may be null.
		/// </summary>
		private object hint;

		/// <summary>
		/// Initializes a new instance of the <see cref="PSLineF"/> class.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="hint">The hint.</param>
		public PSLineF( LineF line, object hint )
		{
			this.line = line;
			this.hint = hint;
		}

		/// <summary>
		/// Gets the line.
		/// </summary>
		/// <value>The line.</value>
		public LineF Line
		{
			get { return line; }
		}

		/// <summary>
		/// Gets the hint.
		/// </summary>
		/// <value>The hint.</value>
		public object Hint
		{
			get { return hint; }
		}

	} // class PSLineF
} // namespace Math.Math2D.PlaneSweep.Lines
