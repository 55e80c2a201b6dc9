/*
 * Runs rubber-band selection for the select tool. Mouse down records the start point, dragging
 * past a movement threshold starts a rectangle that follows the pointer, and mouse up selects the
 * objects inside it. The rectangle is rebuilt in PostSketchCalculate from startPos and lastPos and
 * painted in PostSketchDraw until finished is set. Each recalculation invalidates both the old and
 * the new area. A click without enough movement clears the selection instead.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Point = System.Drawing.Point;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
  using Rectangle = Shapes.Rectangle;
  using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

  internal class MakeSelectionState : AbstractSelectToolState
  {
    #region  .  Variables  .

    /// <summary>
    /// Set once the pointer has moved far enough; until then no rectangle is built or drawn.
    /// </summary>
    private bool movingStarted;
    private bool finished;
    private PointF startPos;
    private PointF lastPos;
    private Rectangle rectangle;

    #endregion

    public MakeSelectionState(SelectTool parent)
      : base(parent)
    {
    }

    public override void MouseDown(MouseEventArgs e, PointF lp)
    {
      base.MouseDown(e, lp);
      startPos = lp;
    }

    public override void MouseDrag(MouseEventArgs e, PointF lp)
    {
      base.MouseDrag(e, lp);

      if (OperationCanceled)
      {
        return;
      }

      // Small jitter after mouse down does not start a rectangle; once started, recalculation runs
      // only when the pointer actually moved.
      if (!movingStarted)
      {
        if (MovedFarEnough(new Point(e.X, e.Y)))
        {
          movingStarted = true;
          SelectTool.CalculateAndUpdate();
        }
      }
      else if (lp != lastPos)
      {
        SelectTool.CalculateAndUpdate();
      }

      lastPos = lp;
    }

    public override void MouseUp(MouseEventArgs e, PointF lp)
    {
      base.MouseUp(e, lp);


      if (OperationCanceled)
      {
        ResetCanceledFlag();
        return;
      }

      if (!movingStarted)
      {
        SelectTool.DestroySelection();
        SelectTool.CalculateAndUpdate();
        return;
      }

      InvalidateRectangle();

      finished = true;

      // Uses the mouse-up point rather than lastPos, so the rectangle reaches the point where the
      // button was released.
      ICollection<AbstractObjectData> data = SelectTool.Sketch.MainDataObjectContainer.GetObjectsInShape(new Rectangle(startPos, lp));

      // Only Shift alone or Control alone adds to the selection; with both held, or with neither,
      // the selection is replaced.
      if ((Control.ModifierKeys == Keys.Shift) || (Control.ModifierKeys == Keys.Control))
      {
        AddToSelection(data);
      }
      else
      {
        SetSelectionTo(data);
      }
    }

    public override bool CancelAvailable
    {
      get { return !OperationCanceled; }
    }

    public override void CancelOperation()
    {
      base.CancelOperation();
      if (movingStarted)
      {
        InvalidateRectangle();
        finished = true;
      }
      SelectTool.CalculateAndUpdate();
    }

    private void AddToSelection(ICollection<AbstractObjectData> objects)
    {
      if (objects == null)
      {
        return;
      }

      // When adding, an empty hit leaves an existing selection unchanged, whereas SetSelectionTo
      // clears it.
      if (objects.Count > 0)
      {
        if (SelectTool.SelectionActive)
        {
          SelectTool.AddObjectsToSelection(objects);
        }
        else
        {
          SelectTool.CreateSelection(objects);
        }
      }

      SelectTool.CalculateAndUpdate();
    }

    private void SetSelectionTo(ICollection<AbstractObjectData> objects)
    {
      if (objects == null)
      {
        return;
      }

      if (objects.Count == 0)
      {
        SelectTool.DestroySelection();
      }
      else
      {
        SelectTool.CreateSelection(objects);
      }
      SelectTool.CalculateAndUpdate();
    }

    #region  .  Private helpers  .

    private void InvalidateRectangle()
    {
      if (rectangle != null)
      {
        Rectangle inval = (Rectangle) rectangle.Clone();
        // Enlarged by 10 before invalidating so the edges of the filled area are repainted too.
        inval.Inflate(10);
        SelectTool.Editor.Invalidate(inval);
      }
    }

    public override void PostSketchCalculate()
    {
      base.PostSketchCalculate();

      // Invalidates the previous rectangle first, then the rebuilt one, so the area the band
      // shrank away from is repainted as well.
      InvalidateRectangle();

      if (movingStarted)
      {
        rectangle = new Rectangle(startPos, lastPos);
        InvalidateRectangle();
      }
    }

    public override void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
    {
      base.PostSketchDraw(drawGraphics, clipRectangle);

      if ((rectangle != null) && !finished)
      {
        // Alpha 128 draws the fill half-transparent over the sketch.
        Color selectionFillColor = Color.FromArgb(128, SelectTool.Editor.EditConfiguration.SelectionColor);

        drawGraphics.FillRectangle(new SolidBrush(selectionFillColor), rectangle.DrawingRectangleF);
      }
    }

    #endregion

    public override void EditorDeactivated()
    {
      base.EditorDeactivated();

      if (SelectTool.CancelAvailable)
      {
        SelectTool.CancelOperation();
      }
    }
  }
}
