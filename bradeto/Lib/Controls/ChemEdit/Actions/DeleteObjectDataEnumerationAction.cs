/*
 * Deletes a fixed set of object data from a sketch by running one DeleteObjectDataAction per item.
 * The undo actions each deletion returns are collected on a stack, which FlatUndoStack turns into
 * the combined result.
 */
using System;
using System.Collections.Generic;

using bradeto.Lib.Controls.ChemEdit.ObjectData;


namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	internal class DeleteObjectDataEnumerationAction : AbstractAction
	{
		private List<AbstractObjectData> objectDataEnumeration;


		public DeleteObjectDataEnumerationAction(Sketch target, IEnumerable<AbstractObjectData> objectDataEnumeration)
			: base(target)
		{
			// Copying snapshots the items at construction, so a lazily evaluated or later modified
			// source sequence cannot change what Do deletes.
			this.objectDataEnumeration = new List<AbstractObjectData>();

			// create a copy of the enumeration
			foreach(AbstractObjectData objectData in objectDataEnumeration)
			{
				this.objectDataEnumeration.Add(objectData);
			}
		}


		public override IEnumerable<IAction> Do()
		{
			ObjectData.Containers.ObjectDataContainer dataObjectContainer = this.Target.MainDataObjectContainer;
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

			foreach(AbstractObjectData objectData in this.objectDataEnumeration)
			{
				// Items no longer in the main container, and fragments, get no delete action and
				// add nothing to the undo result.
				if((this.Target.MainDataObjectContainer.Contains(objectData) == false) || (objectData.MainObjectType == MainObjectTypes.Fragment))
					continue;

				IAction deleteAction = new DeleteObjectDataAction(this.Target, objectData);
				undoStack.Push(deleteAction.Do());
			}

			return FlatUndoStack(undoStack);
		}
	}
}
