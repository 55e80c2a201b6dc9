/*
 * Lets the user place atoms. While the mouse moves over an atom, that atom becomes the highlight.
 * A click either replaces the highlighted atom with the tool's standard atom at the same position
 * or adds a new one at the click point. Each change goes through an undoable action, so cancelling
 * during the drag, or deactivating the editor mid-drag, undoes it again. Mouse up reports the
 * finished user action unless the operation was cancelled.
 */
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.AtomTool
{
  internal class AtomTool : AbstractHighlightingTool
  {
    public AtomTool(IEditor editor)
      : base(editor)
    {
      ToolData = new AtomToolData();
    }

    public override Tools ToolType
    {
      get { return Tools.AtomTool; }
    }

    private AtomToolData AtomToolData
    {
      get { return (AtomToolData) ToolData; }
    }

    public override void MouseMove(MouseEventArgs e, PointF lp)
    {
      base.MouseMove(e, lp);

      // check for highlight
      AbstractVisualObject visualObject = Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);
      // Only atoms can be highlighted; any other object under the cursor, or none, clears the
      // highlight.
      Highlight = (visualObject != null) && (visualObject is AbstractAtom) ? visualObject.ObjectData : null;
      CalculateAndUpdate();
    }

    public override void MouseDown(MouseEventArgs e, PointF lp)
    {
      base.MouseDown(e, lp);

      // The sketch receives the result of Clone on the tool's standard atom data, not the standard
      // data object itself.
      AbstractAtomBaseData data = (AbstractAtomBaseData)AtomToolData.StandardAtomData.Clone();

      // create atom
      if (Highlight != null)
      {
        AbstractAtomBaseData highlightAtom = ((AbstractAtomBaseData)Highlight);

        // change standard atom via position
        data.Position = highlightAtom.Position;

        IAction action = new AlterObjectDataAction(Sketch, highlightAtom, data);
        PerformUndoableAction(action);
      }
      else
      {
        // insert atom action
        data.Position = lp;
        IAction action = new AddObjectDataAction(Sketch, data);
        PerformUndoableAction(action);
      }

      CalculateAndUpdate();
    }

    public override void MouseUp(MouseEventArgs e, PointF lp)
    {
      base.MouseUp(e, lp);

      if (OperationCanceled)
      {
        ResetCanceledFlag();
        return;
      }

      Editor.FireUserActionPerformedEvent();
      Editor.FireToolEvent(new ToolEventEventArgs(Tools.AtomTool, ToolEventTypes.MouseUp, null));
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
      // Undo reverses the latest undoable action, which during a drag is the add or alter done in
      // MouseDown.
      Editor.Undo();
      CalculateAndUpdate();
    }

    public override void EditorDeactivated()
    {
      base.EditorDeactivated();

      if (CancelAvailable)
      {
        CancelOperation();
      }
    }
  }
}
