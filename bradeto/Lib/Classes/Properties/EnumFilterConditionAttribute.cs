using System;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// Offers the listed values of an enum only where the condition (a <see cref="BooleanExpression"/>)
	/// holds for the filter options. An enum with such attributes offers no value where none of them holds.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum, AllowMultiple = true)]
	public class EnumFilterConditionAttribute : Attribute
	{
		private string condition;
		private string[] values;

		/// <param name="condition">The condition.</param>
		/// <param name="values">The names of the enum values, separated by commas.</param>
		public EnumFilterConditionAttribute(string condition, string values)
		{
			this.condition = condition;
			// "A, B" gives {"A", "B"}. These must match the enum's value names exactly, as values
			// are looked up by name. Values of every condition that holds are offered.
			this.values = values.Split(',');
			for (int i = 0; i < this.values.Length; i++)
				this.values[i] = this.values[i].Trim();
		}

		public string Condition
		{
			get { return condition; }
		}

		public string[] Values
		{
			get { return values; }
		}
	}
}
