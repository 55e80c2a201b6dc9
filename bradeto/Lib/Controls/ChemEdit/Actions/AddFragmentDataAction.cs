/*
 * Adds a fragment to the sketch's main container as an undoable step, returning a
 * RemoveFragmentDataAction that takes it out again.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Summary description for AddFragmentDataAction.
	/// </summary>
	internal class AddFragmentDataAction : AbstractAction
	{
		private FragmentData _FragmentData;

		public AddFragmentDataAction(Sketch target, FragmentData fragmentData) : base(target)
		{
			// A null fragment is rejected at construction, so Do can rely on it.
			if(null == fragmentData)
				throw new ArgumentNullException("Data may not be null");

			_FragmentData = fragmentData;
		}

		#region IAction members
		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoStack = null;
			undoStack = new Stack<IEnumerable<IAction>>();

			// Make sure the fragment is not already contained or something may go wrong
			if(!Target.MainDataObjectContainer.Contains(_FragmentData))
				Target.MainDataObjectContainer.Add(_FragmentData);

			// The removal undo is queued even when the fragment was already in the container and
			// nothing was added.
			undoStack.Push(new IAction[]{new RemoveFragmentDataAction(Target, _FragmentData)});

			return FlatUndoStack(undoStack);
		}
		#endregion
	}
}
