using System;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// The range an integer property's value must lie in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ValueRangeAttribute : Attribute
	{
		private int minValue;
		private int maxValue;

		/// <summary>
		/// Both bounds are required and stored as given, in the order passed.
		/// </summary>
		public ValueRangeAttribute(int minValue, int maxValue)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
		}

		public int MinValue
		{
			get { return minValue; }
		}

		public int MaxValue
		{
			get { return maxValue; }
		}
	}
}
