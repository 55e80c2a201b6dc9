/*
 * Places a plus sign at each mouse-down point through an undoable add action. Cancelling while
 * dragging undoes that add, and a mouse up that was not cancelled reports a finished user action.
 */
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.Tools.PlusTool
{
  internal class PlusTool : AbstractTool
  {
    public PlusTool(IEditor editor)
      : base(editor)
    {
      ToolData = new PlusToolData();
    }

    public override Tools ToolType
    {
      get { return Tools.PlusTool; }
    }

    public override void MouseDown(MouseEventArgs e, PointF lp)
    {
      base.MouseDown(e, lp);

      PlusData data = new PlusData();
      data.Position = lp;

      IAction action = new AddObjectDataAction(Sketch, data);
      PerformUndoableAction(action);

      CalculateAndUpdate();
    }

    public override void MouseUp(MouseEventArgs e, PointF lp)
    {
      base.MouseUp(e, lp);

      // After a cancel the add is already undone, so the flag is cleared for the next click and no
      // user action is reported.
      if (OperationCanceled)
      {
        ResetCanceledFlag();
        return;
      }

      Editor.FireUserActionPerformedEvent();
    }

    public override bool CancelAvailable
    {
      get { return Dragging && !OperationCanceled; }
    }

    public override void CancelOperation()
    {
      if (!CancelAvailable)
      {
        return;
      }

      base.CancelOperation();
      Editor.Undo();
      CalculateAndUpdate();
    }
  }
}
