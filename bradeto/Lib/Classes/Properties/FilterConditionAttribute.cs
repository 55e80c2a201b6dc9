using System;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// Shows a property in a <see cref="PropertyBag"/> only where its condition (a <see cref="BooleanExpression"/>)
	/// holds for the bag's filter options.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class FilterConditionAttribute : Attribute
	{
		private string condition;

		/// <summary>
		/// With several of these on one property, all must hold for it to be shown.
		/// </summary>
		public FilterConditionAttribute(string condition)
		{
			this.condition = condition;
		}

		public string Condition
		{
			get { return condition; }
		}
	}
}
