/*
 * Applies a replacement of one object's data in a sketch as an undoable step. Do dispatches on the
 * kind of the old data: atoms, bonds and fragments go to their own alter actions, whose undo
 * actions are returned unchanged. Any other kind is swapped directly in the sketch's main
 * container.
 */
namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	using System.Collections.Generic;
	using bradeto.Lib.Controls.ChemEdit.ObjectData;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

	/// <summary>
	/// Alters an object's data.
	/// </summary>
	internal class AlterObjectDataAction : AbstractAction
	{
		/// <summary>
		/// Data currently held by the container; its MainObjectType alone decides which branch Do
		/// takes.
		/// </summary>
		private AbstractObjectData objectData;
		private AbstractObjectData newObjectData;

		/// <summary>
		/// Initializes a new instance of <see cref="AlterObjectDataAction"/>.
		/// </summary>
		/// <param name="target">Sketch.</param>
		/// <param name="objectData">Old object data.</param>
		/// <param name="newObjectData">New Object data.</param>
		public AlterObjectDataAction(Sketch target, AbstractObjectData objectData, 
			AbstractObjectData newObjectData) : base(target)
		{
			this.objectData	
				= objectData;
			this.newObjectData = newObjectData;
		}


		/// <summary>
		/// Executes an <see cref="AlterObjectDataAction"/>.
		/// </summary>
		/// <returns>An enumarable collection with actions for undo/redo.</returns>
		public override IEnumerable<IAction> Do()
		{
			if (this.objectData.MainObjectType == MainObjectTypes.Atom)
			{
				// The new data is cast to the same type as the old, so both must be of that kind;
				// a mismatch throws InvalidCastException.
				IAction action = new AlterAtomDataAction(Target, 
					(AbstractAtomBaseData)this.objectData, 
					(AbstractAtomBaseData)this.newObjectData);
				return action.Do();
			}
			if (this.objectData.MainObjectType == MainObjectTypes.Bond)
			{
				IAction action = new AlterBondDataAction(Target, 
					(BondData)this.objectData, 
					(BondData)this.newObjectData);
				return action.Do();
			}
			if (this.objectData.MainObjectType == MainObjectTypes.Fragment)
			{
				IAction action = new AlterFragmentDataAction(Target, 
					(FragmentData)this.objectData, 
					(FragmentData)this.newObjectData);
				return action.Do();
			}						
			Target.MainDataObjectContainer.Replace(this.objectData, this.newObjectData);
			// Undo is this same action with the two data objects swapped, so running it restores
			// the old data and in turn returns the redo.
			IAction[] undoActions = { new AlterObjectDataAction(Target, this.newObjectData, this.objectData) };
			return undoActions;
		}
	}
}
