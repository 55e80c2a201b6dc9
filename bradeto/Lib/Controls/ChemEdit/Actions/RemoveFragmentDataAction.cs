using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Removes a fragment from the sketch's main container and returns the action that adds it
	/// back.
	/// </summary>
	internal class RemoveFragmentDataAction : AbstractAction
	{
		/*
		 * Purpose: Removes a fragment from a container.
		 * 
		 * Undo:	Do: Removes the fragment from its parent container
		 *			Recall: Adds the fragment to its parent container
		 * 
		 * Redo:	Do: Adds the fragment to its parent container
		 *			Recall: Removes the fragment from its parent container
		 */
		
		#region Attributes
		private FragmentData _FragmentData;
		#endregion Attributes

		#region Init
		public RemoveFragmentDataAction(Sketch target, FragmentData fragmentData): base (target)
		{
			if (target == null||fragmentData == null) throw new ArgumentNullException("Data may not be null");
			this._FragmentData = fragmentData;
		}
		#endregion Init

		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

			// A fragment no longer in the container is replaced by the fragment that now owns its
			// first atom. Without atoms there is nothing to resolve, so an empty undo list is
			// returned.
			if (!this.Target.MainDataObjectContainer.Contains(this._FragmentData))
			{
				if (this._FragmentData.FragmentAtoms.Count == 0)
				{
					return new IAction[0];
				}
				this._FragmentData = this._FragmentData.FragmentAtoms[0].Fragment;
			}

			//Just remove frangment Data if it is a memeber of the parent container
			if (this.Target.MainDataObjectContainer.Contains(this._FragmentData))
			{
				this.Target.MainDataObjectContainer.Remove(this._FragmentData); 
			}
			
			// Undo re-adds the fragment resolved above, which may not be the one passed in.
			undoStack.Push(new[] { new AddFragmentDataAction(this.Target, this._FragmentData) });

			return AbstractAction.FlatUndoStack(undoStack);
		}
	}
}
