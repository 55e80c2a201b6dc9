/*
 * Visual object for a rotatable, possibly multi-line text block. Calculate lays out the text,
 * auto-sizing the width if asked, and derives two lines: textTopLine, the rotated top edge of the
 * laid-out text, and selectionTopLine, the top edge of the selection box shifted for alignment.
 * BoundingShape builds a rotated rectangle from selectionTopLine and the text height. Draw renders
 * the text rotated about its position. Draw and BoundingShape read state that Calculate fills, so
 * Calculate must run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Drawing.TextHelpers;
using Math = System.Math;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using XAlignments = bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.XAlignments;
using YAlignments = bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.YAlignments;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Texts
{
  /// <summary>
  /// Description of the MultiText class, a MultiText visual object.
  /// </summary>
  internal class MultiText : AbstractVisualObject
  {
    public MultiText(Sketch sketch, MultiTextData textData) : base(sketch, textData)
    {
      // Ensures the layout fields are non-null before the first Calculate.
      ResetCalculationData();
    }

    #region Interface abstract overrides
    private MultiTextData TextData
    {
      get { return (MultiTextData)ObjectData; }
    }

    internal MultiLinePrecalcedText PrecalcedText
    {
      get { return ptText; }
    }

    public override void Calculate()
    {
      ResetCalculationData();
      base.Calculate();
      if (TextData.Color.IsEmpty)
      {
        // An empty colour is written back into the data as black, not only used for drawing.
        TextData.Color = Color.Black;
      }
      // The width returned here is used both for the layout and as the length of the selection
      // line.
      float w = SetObjectSize();
      ptText.Set(CalcGraphics, TextData.Font, TextData.Position.X, TextData.Position.Y,
              TextData.Text, Convert(TextData.XAlignment), Convert(TextData.YAlignment), w);
      VectorF sizeVector = VectorF.Null;
      // A zero width keeps sizeVector as the null vector, giving the selection line zero length.
      if (w > 0)
        sizeVector = TextData.Horizontal.LengthVector(w);
      TransformationF transOut = new TransformationF();
      // Translate, rotate, translate back turns points about the text position by the orientation,
      // converted to radians.
      transOut.Translate(-TextData.Position.X, -TextData.Position.Y);
      transOut.Rotate(MathRoutines.Deg2Rad(TextData.Orientation));
      transOut.Translate(TextData.Position.X, TextData.Position.Y);
      RectangleF br = ptText.BoundingRectangleF;
      // The layout box's top-left corner and a vector along its width, both turned by the same
      // rotation, give textTopLine.
      PointF p1 = new PointF(br.X, ptText.BoundingRectangleF.Y);
      VectorF v1 = new VectorF(br.Width, 0);
      p1 = transOut.Transform(p1);
      v1 = transOut.Transform(v1);
      textTopLine = new LineF(p1, v1);
      selectionTopLine = new LineF(TextData.Position, sizeVector);
      PointF pTopLeft = TextData.Position;
      // Moves the anchor back along the line for horizontal alignment. For w = 100, Center shifts
      // it 50 units and Right shifts it 100; Left keeps the position.
      switch (TextData.XAlignment)
      {
        case XAlignments.Center:
          pTopLeft = selectionTopLine.PointFromP1(-w / 2);
          break;
        case XAlignments.Right:
          pTopLeft = selectionTopLine.PointFromP1(-w);
          break;
      }
      // (x, y) to (y, -x) is perpendicular to the width direction. For sizeVector (100, 0) it
      // gives (0, -100), pointing up in y-down screen coordinates.
      VectorF v = new VectorF(sizeVector.Y, -sizeVector.X);
      LineF line = new LineF(pTopLeft, v);
      // Moves the corner up for vertical alignment. For a text height of 30, Center moves it 15
      // and Bottom moves it 30; Top keeps it.
      switch (TextData.YAlignment)
      {
        case YAlignments.Center:
          pTopLeft = line.PointFromP1(ptText.BoundingRectangleF.Height / 2);
          break;
        case YAlignments.Bottom:
          pTopLeft = line.PointFromP1(ptText.BoundingRectangleF.Height);
          break;
      }
      selectionTopLine = new LineF(pTopLeft, sizeVector);
    }

    /// <summary>
    /// set object side according to AutoSize.
    /// </summary>
    /// <returns>the given or adjusted width of the drawing</returns>
    private float SetObjectSize()
    {
      // Without AutoSize the stored Width is returned unchanged. With AutoSize the text is laid
      // out once at float.MaxValue width, the resulting width plus 0.5 is stored, and that value
      // is returned; a measured 87.3 becomes 87.8.
      float w = TextData.Width;
      if (TextData.AutoSize)
      {
        MultiLinePrecalcedText ptTextTemp = new MultiLinePrecalcedText();
        ptTextTemp.Set(CalcGraphics, TextData.Font, TextData.Position.X, TextData.Position.Y,
                TextData.Text, Convert(TextData.XAlignment), Convert(TextData.YAlignment), float.MaxValue);
        w = ptTextTemp.BoundingRectangleF.Width + 0.5f;
        TextData.SetAutoSizeWidth(w);
      }
      return w;
    }

    private void ResetCalculationData()
    {
      ptText = new MultiLinePrecalcedText();
      textTopLine = new LineF();
      selectionTopLine = new LineF();
    }

    private MultiLinePrecalcedText ptText;
    private LineF textTopLine;
    private LineF selectionTopLine;

    public override IEdgeShaped BoundingShape
    {
      get
      {
        // A new rotated rectangle on each access, running along selectionTopLine with the laid-out
        // text's height.
        return new RotatedRectangle(selectionTopLine, 0.0f, ptText.BoundingRectangleF.Height);
      }
    }
    #endregion //Interface abstract overrides
       
    #region VisualObject overrides
    public override void Draw()
    {
      base.Draw();
      // With zero width nothing is drawn, not even the background.
      if (TextData.Width == 0) return;
      if (!TextData.BackgroundColor.IsEmpty)
      {
        using (SolidBrush brush = new SolidBrush(TextData.BackgroundColor))
        {
          DrawGraphics.FillRectangle(brush, BoundingRectangle.DrawingRectangle);
        }
      }
      // The saved state is restored after drawing, so the rotation and rendering hint do not leak
      // to later drawing.
      System.Drawing.Drawing2D.GraphicsState saveState = DrawGraphics.Save();
      float rotation = TextData.Orientation;
      DrawGraphics.TranslateTransform(TextData.Position.X, TextData.Position.Y);
      // RotateTransform takes degrees, whereas Calculate converted the same orientation to
      // radians.
      DrawGraphics.RotateTransform(rotation);
      DrawGraphics.TranslateTransform(-TextData.Position.X, -TextData.Position.Y);
      float rotationCutoff = 0.05f;
      // Grid fitting is used only within 0.05 degrees of 0, 90, 180 or 270. The orientation is
      // compared as given, so 89.97 is grid-fitted while 45, 360 or -90 use plain AntiAlias.
      if (Math.Abs(rotation) <= rotationCutoff || Math.Abs(rotation - 90) <= rotationCutoff
              || Math.Abs(rotation - 180) <= rotationCutoff || Math.Abs(rotation - 270) <= rotationCutoff)
      {
        DrawGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
      }
      else
      {
        DrawGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
      }
      ptText.Draw(DrawGraphics, TextData.Font, new SolidBrush(TextData.Color));
      DrawGraphics.Restore(saveState);
    }
    #endregion //VisualObject overrides
    
    #region 
    public override void DrawSelectionAdditions()
    {
      base.DrawSelectionAdditions();
      Pen pen = new Pen(TextData.Color);
      pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
      pen.DashPattern = new float[] { 4, 4 };
      // The cast holds because BoundingShape always returns a RotatedRectangle; the outline is
      // dashed 4 on, 4 off in the text colour.
      RotatedRectangle rec = (RotatedRectangle)BoundingShape;
      System.Drawing.PointF[] gPoints = rec.DrawingPoints;
      DrawGraphics.DrawPolygon(pen, gPoints);
    }
    #endregion //VisualObject overrides
    #region Value Conversion
    /// <summary>
    /// Maps the data alignment onto the drawing helper's enum; unknown values fall back to Left.
    /// </summary>
    protected bradeto.Lib.Drawing.TextHelpers.XAlignments Convert(XAlignments xa)
    {
      switch (xa)
      {
        case XAlignments.Left:
          return bradeto.Lib.Drawing.TextHelpers.XAlignments.Left;
        case XAlignments.Center:
          return bradeto.Lib.Drawing.TextHelpers.XAlignments.Center;
        case XAlignments.Right:
          return bradeto.Lib.Drawing.TextHelpers.XAlignments.Right;
        default:
          return bradeto.Lib.Drawing.TextHelpers.XAlignments.Left;
      }
    }

    /// <summary>
    /// Same mapping for vertical alignment, falling back to Top.
    /// </summary>
    protected bradeto.Lib.Drawing.TextHelpers.YAlignments Convert(YAlignments ya)
    {
      switch (ya)
      {
        case YAlignments.Top:
          return bradeto.Lib.Drawing.TextHelpers.YAlignments.Top;
        case YAlignments.Center:
          return bradeto.Lib.Drawing.TextHelpers.YAlignments.Center;
        case YAlignments.Bottom:
          return bradeto.Lib.Drawing.TextHelpers.YAlignments.Bottom;
        default:
          return bradeto.Lib.Drawing.TextHelpers.YAlignments.Top;
      }
    }
    #endregion
  }
}
