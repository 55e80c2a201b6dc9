/*
 * Keeps undo and redo history as stacks of action groups, where running an IAction through Do
 * returns the actions that reverse it. Undo and Redo pop a group, run its actions and push the
 * collected inverses onto the other stack, so each direction produces the material for the
 * opposite one. After each change the handler re-evaluates undo availability, redo availability
 * and a modified flag. It raises change events only when a value flips, and not while
 * notifications are blocked. The modified flag compares the top undo group by reference with the
 * group recorded by ResetModifiedFlag.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.Actions;

namespace bradeto.Lib.Controls.ChemEdit
{
    internal class UndoHandler
    {
        /// <summary>
        /// The top of each stack is the group to run next. New edits go onto the undo stack and
        /// clear the redo stack.
        /// </summary>
        private Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

        private Stack<IEnumerable<IAction>> redoStack = new Stack<IEnumerable<IAction>>();

        private bool blockUndoRedoModifiedEvents = false;
        /// <summary>
        /// While this is true, the three Set methods return without updating cached flags or firing
        /// events. Switching it back to false re-evaluates all three at once, so listeners see the
        /// net result.
        /// </summary>
        public bool BlockUndoRedoModifiedEvents
        {
            get
            {
                return this.blockUndoRedoModifiedEvents;
            }

            set
            {
                this.blockUndoRedoModifiedEvents = value;

                if (!this.blockUndoRedoModifiedEvents)
                {
                    this.SetUndoAvailability();
                    this.SetRedoAvailability();
                    this.SetModifiedFlag();
                }
            }
        }

        private bool undoAvailable = false;
        public bool UndoAvailable
        {
            get
            {
                return this.undoAvailable;
            }
        }

        private bool redoAvailable = false;
        public bool RedoAvailable
        {
            get
            {
                return this.redoAvailable;
            }
        }

        public event EventHandler UndoAvailableChanged;
        private void OnUndoAvailableChanged(EventArgs e)
        {
            if (this.UndoAvailableChanged != null)
            {
                this.UndoAvailableChanged(this, e);
            }
        }

        public event EventHandler RedoAvailableChanged;
        private void OnRedoAvailableChanged(EventArgs e)
        {
            if (this.RedoAvailableChanged != null)
            {
                this.RedoAvailableChanged(this, e);
            }
        }

        public event EventHandler ModifiedChanged;
        private void OnModifiedChanged(EventArgs e)
        {
            if (this.ModifiedChanged != null)
            {
                this.ModifiedChanged(this, e);
            }
        }


        /// <summary>
        /// Also clears the saved position, so the empty history afterwards counts as unmodified.
        /// </summary>
        internal void ClearUndoAndRedoStack()
        {
            this.undoStack.Clear();
            this.redoStack.Clear();
            this.modifiedPosition = null;

            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }

        /// <summary>
        /// Inverses are pushed per action and popped back in reverse order, so the redo group
        /// reverses the last undone action first. For example, undoing [A, B] yields a redo group
        /// [inverse of B, inverse of A].
        /// </summary>
        public void Undo()
        {
            if (this.undoStack.Count == 0)
            {
                return;
            }

            IEnumerable<IAction> undoActions = this.undoStack.Pop();

            Stack<IEnumerable<IAction>> redoActions = new Stack<IEnumerable<IAction>>();
            foreach (IAction action in undoActions)
            {
                redoActions.Push(action.Do());
            }

            List<IAction> redoActionsFlat = new List<IAction>();

            while (redoActions.Count > 0)
            {
                var redoActionGroup = redoActions.Pop();
                // A null result from any action ends the method here: no redo group is pushed and
                // the flags are not re-evaluated.
                if (redoActionGroup == null)
                {
                    return;
                }

                foreach (var redoAction in redoActionGroup)
                {
                    redoActionsFlat.Add(redoAction);
                }
            }

            this.redoStack.Push(redoActionsFlat);

            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }

        /// <summary>
        /// Runs the popped group and discards the returned inverses, so this step cannot be redone;
        /// the redo stack itself is left as it was.
        /// </summary>
        public void UndoWithoutRedo()
        {
            if (this.undoStack.Count == 0)
            {
                return;
            }

            IEnumerable<IAction> undoActions = this.undoStack.Pop();

            foreach (IAction action in undoActions)
            {
                action.Do();
            }

            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }

        /// <summary>
        /// Drops only the undo history; the redo stack stays. With an empty undo stack, the
        /// modified flag is true whenever a saved position was recorded.
        /// </summary>
        public void PurgeUndo()
        {
            this.undoStack.Clear();
            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }



        private void SetUndoAvailability()
        {
            if (this.BlockUndoRedoModifiedEvents)
            {
                return;
            }

            bool undoAvailable = (this.undoStack.Count > 0);
            if (undoAvailable != this.undoAvailable)
            {
                this.undoAvailable = undoAvailable;
                this.OnUndoAvailableChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mirrors Undo: the inverses are flattened in reverse and pushed onto the undo stack, and
        /// the redo stack is not cleared.
        /// </summary>
        public void Redo()
        {
            if (this.redoStack.Count == 0)
            {
                return;
            }

            IEnumerable<IAction> redoActions = this.redoStack.Pop();

            Stack<IEnumerable<IAction>> undoActions = new Stack<IEnumerable<IAction>>();
            foreach (IAction action in redoActions)
            {
                undoActions.Push(action.Do());
            }

            List<IAction> undoActionsFlat = new List<IAction>();
            while (undoActions.Count > 0)
            {
                IEnumerable<IAction> redoActionGroup = undoActions.Pop();
                if (redoActionGroup == null)
                {
                    return;
                }

                foreach (var redoAction in redoActionGroup)
                {
                    undoActionsFlat.Add(redoAction);
                }
            }
            this.undoStack.Push(undoActionsFlat);

            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }

        private void SetRedoAvailability()
        {
            if (this.BlockUndoRedoModifiedEvents)
            {
                return;
            }

            bool redoAvailable = (this.redoStack.Count > 0);
            if (redoAvailable != this.redoAvailable)
            {
                this.redoAvailable = redoAvailable;
                this.OnRedoAvailableChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reference to the undo group that was on top when ResetModifiedFlag last ran, or null if
        /// the stack was empty then.
        /// </summary>
        private IEnumerable<IAction> modifiedPosition;
        private void SetModifiedFlag()
        {
            if (this.BlockUndoRedoModifiedEvents)
            {
                return;
            }

            // With an empty stack, the document counts as modified only if a saved position
            // exists, meaning the history was undone past the save. Otherwise it is modified
            // unless the top group is the very same object as the saved one, since interface
            // operands compare by reference.
            bool pageModified = (this.undoStack.Count == 0) ? (this.modifiedPosition != null) : (this.undoStack.Peek() != this.modifiedPosition);
            if (pageModified != this.modified)
            {
                this.modified = pageModified;
                this.OnModifiedChanged(EventArgs.Empty);
            }
        }

        private bool modified = false;
        /// <summary>
        /// Computed directly from the stacks, so it stays current while notifications are blocked
        /// and the cached field may lag.
        /// </summary>
        public bool Modified
        {
            get
            {
                return (this.undoStack.Count == 0) ? (this.modifiedPosition != null) : (this.undoStack.Peek() != this.modifiedPosition);
            }
        }

        /// <summary>
        /// Marks the current top of the undo stack as the saved state, or marks an empty history as
        /// saved.
        /// </summary>
        public void ResetModifiedFlag()
        {
            if (this.undoStack.Count > 0)
            {
                this.modifiedPosition = this.undoStack.Peek();
            }
            else
            {
                this.modifiedPosition = null;
            }

            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }


        /// <summary>
        /// A new edit invalidates any redo history, so the redo stack is cleared before the group
        /// is pushed.
        /// </summary>
        internal void AddUndoActions(IEnumerable<IAction> actions)
        {
            this.redoStack.Clear();
            this.undoStack.Push(actions);

            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }

        /// <summary>
        /// Merges actions into the top undo group. Popping the temporary stack puts the new actions
        /// first and the previous group after them, so one undo reverses the latest step before the
        /// earlier one. The merged list is a new object, so a saved position that pointed at the
        /// old top no longer matches, and the redo stack is not touched.
        /// </summary>
        internal void CombineActionsWithLastUndoActions(IEnumerable<IAction> actions)
        {
            var actionStack = new Stack<IEnumerable<IAction>>();

            if (this.undoStack.Count > 0)
            {
                actionStack.Push(this.undoStack.Pop());
            }
            actionStack.Push(actions);

            this.undoStack.Push(FlatUndoStack(actionStack));

            this.SetUndoAvailability();
            this.SetRedoAvailability();
            this.SetModifiedFlag();
        }

        /// <summary>
        /// Drains the given stack and concatenates its groups in pop order; the caller's stack is
        /// left empty.
        /// </summary>
        internal static IEnumerable<IAction> FlatUndoStack(Stack<IEnumerable<IAction>> undoStack)
        {
            List<IAction> flatUndoStack = new List<IAction>();

            while (undoStack.Count > 0)
            {
                IEnumerable<IAction> redoActionGroup = undoStack.Pop();
                foreach (var redoAction in redoActionGroup)
                {
                    flatUndoStack.Add(redoAction);
                }
            }

            return flatUndoStack;
        }
    }
}
