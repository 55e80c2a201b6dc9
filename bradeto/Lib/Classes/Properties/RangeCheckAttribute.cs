using System;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// The range a numeric property's value must lie in when it is set through a <see cref="PropertyBag"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class RangeCheckAttribute : Attribute
	{
		/// <summary>
		/// An unset bound spans the whole double range, so only the bounds actually given limit the
		/// value.
		/// </summary>
		private double min = double.MinValue;
		private double max = double.MaxValue;

		public double Min
		{
			get { return min; }
			set { min = value; }
		}

		public double Max
		{
			get { return max; }
			set { max = value; }
		}
	}
}
