/*
 * Adds a batch of object data to the sketch as one action, adding each item through its own
 * AddObjectDataAction and combining their undo actions.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;


namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    internal class AddObjectDataEnumerationAction : AbstractAction
    {
        public AddObjectDataEnumerationAction(Sketch target, IEnumerable<AbstractObjectData> objectDataEnumeration)
            : base(target)
        {
            // Copies the input so later changes to the caller's sequence do not affect the action;
            // a null sequence makes the List constructor throw.
            this.objectDataEnumeration = new List<AbstractObjectData>(objectDataEnumeration);
        }

        public override IEnumerable<IAction> Do()
        {
            if (objectDataEnumeration == null || objectDataEnumeration.Count == 0)
            {
                return new List<IAction>();
            }

            Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

            List<AbstractObjectData> dataEnum = new List<AbstractObjectData>(this.objectDataEnumeration);

            ObjectDataDependencyLevelComparer c = new ObjectDataDependencyLevelComparer();

            // ObjectDataDependencyLevelComparer sets the order of addition; sorting a copy keeps
            // the stored order intact for repeated Do calls.
            dataEnum.Sort(c);

            foreach (AbstractObjectData o in dataEnum)
            {
                undoStack.Push(new AddObjectDataAction(this.Target, o).Do());
            }

            // Flattening pops the last-pushed undo first, so undo removes the items in reverse of
            // the order they were added.
            return FlatUndoStack(undoStack);
        }

        private List<AbstractObjectData> objectDataEnumeration;
    }
}
