/*
 * Does nothing when executed and returns a new NullAction as its undo, so undoing and redoing it
 * also change nothing.
 */
using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    /// <summary>
    /// An action that does nothing;
    /// </summary>
    class NullAction : AbstractAction
    {
        public NullAction(Sketch target): 
            base(target)
        {
        }

        public override IEnumerable<IAction> Do()
        {
            return new IAction[] { new NullAction(Target) };
        }
    }
}
