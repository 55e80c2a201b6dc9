/*
 * Base for editor actions: each holds the Sketch it acts on, and Do applies a change and returns
 * the actions that revert it. An optional message callback lets subclasses report text, and
 * FlatUndoStack merges nested undo lists into one.
 */
using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    internal abstract class AbstractAction : IAction
    {
        private Sketch target;

        protected AbstractAction(Sketch target)
        {
            this.target = target;
        }

        public Sketch Target
        {
            get { return target; }
        }

        /// <summary>
        /// Performs the edit and returns the actions whose Do reverts it.
        /// </summary>
        public abstract IEnumerable<IAction> Do();


        #region ShowMessageEvent
        private event ShowMessageEvent OnShowMessage;

        protected AbstractAction(Sketch Target, ShowMessageEvent OnShowMessage)
        {
            this.target = Target;
            this.OnShowMessage = OnShowMessage;
        }

        protected void ShowMessage(object Sender, string Message)
        {
            if (OnShowMessage != null)
            {
                OnShowMessage(Sender, Message);
            }
        }

        /// <summary>
        /// Pops each undo list so the most recently pushed list comes first, then appends its
        /// actions in their own order; null entries are skipped and a null stack yields null.
        /// </summary>
        internal static IEnumerable<IAction> FlatUndoStack(Stack<IEnumerable<IAction>> undoStack)
        {
            if (undoStack == null)
            {
                return null;
            }

            List<IAction> llUndo = new List<IAction>();

            while (undoStack.Count > 0)
            {
                IEnumerable<IAction> llDo = undoStack.Pop();

                if (llDo != null)
                {
                    foreach (IAction action in llDo)
                    {
                        llUndo.Add(action);
                    }
                }
            }

            return llUndo;
        }
        #endregion
    }
}
