using System.Collections;

namespace bradeto.Lib.Controls.ChemEdit.Visualization
{
	/// <summary>
	/// Orders visual objects for calculation: those with the lower
	/// <see cref="AbstractVisualObject.CalculationOrder"/> first (atoms before bonds).
	/// </summary>
	internal class CalculationOrderComparer : IComparer
	{
		/// <summary>
		/// Both arguments must be AbstractVisualObject instances; other types throw
		/// InvalidCastException, and null throws NullReferenceException.
		/// </summary>
		public int Compare(object x, object y)
		{
			return ((AbstractVisualObject)x).CalculationOrder.CompareTo(((AbstractVisualObject)y).CalculationOrder);
		}
	}
}
