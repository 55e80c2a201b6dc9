using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// An undoable change of a sketch.
	/// </summary>
	internal interface IAction
	{
		/// <summary>
		/// Carries the change out.
		/// </summary>
		/// <returns>The actions that undo it.</returns>
		IEnumerable<IAction> Do();
	}
}
