/*
 * Applies one transformation to a whole set of sketch objects as a single undoable step. It runs
 * one TransformObjectDataAction per object and merges their undo actions into one returned
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	class TransformObjectDataEnumerationAction : AbstractAction
	{
		IEnumerable<AbstractObjectData> objectDataEnumeration;
		TransformationF T;

		public TransformObjectDataEnumerationAction(Sketch target, 
			IEnumerable<AbstractObjectData> objectDataEnumeration, TransformationF transformation) : base (target)
		{
			this.objectDataEnumeration = objectDataEnumeration;
			this.T = transformation;
		}

        public override IEnumerable<IAction> Do()
		{
            // Each object's undo set is pushed onto a stack, so popping or enumerating it yields
            // the undo of the last transformed object first. An empty enumeration gives an empty
            // stack.
            Stack<IEnumerable<IAction>> undoActionSetStack = new Stack<IEnumerable<IAction>>();
            foreach (AbstractObjectData objectData in this.objectDataEnumeration)
            {
                IAction action = new TransformObjectDataAction(this.Target, objectData, this.T);
                undoActionSetStack.Push(action.Do());
            }

            // FlatUndoStack from the base class turns the stack of undo sets into the one sequence
            // returned as this action's undo.
            return FlatUndoStack(undoActionSetStack);
        }
	}
}
