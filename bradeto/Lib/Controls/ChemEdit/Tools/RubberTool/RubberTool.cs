/*
 * Eraser tool that chooses a state on each mouse press: if something is hovered, the press deletes
 * that object; otherwise it starts a rectangle deletion. Mouse, drawing and cancel calls are
 * forwarded to the current state. After each release the state is replaced by a NullToolState, so
 * a state lasts for one press-drag-release gesture.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.RubberTool
{
   /// <summary>
   /// The RubberTool tool.
   /// </summary>
   internal class RubberTool : AbstractHighlightingTool
   {
      /// <summary>
      /// Starts as a NullToolState so events before the first press still have a target.
      /// </summary>
      private AbstractToolState state;
      /// <summary>
      /// Creates a new tool for the given Editor.
      /// </summary>
      /// <param name="editor">Editor owning the tool.</param>
      public RubberTool(IEditor editor)
         : base(editor)
      {
         ToolData = new RubberToolData();
         state = new NullToolState(this);
      }

      public override Tools ToolType
      {
         get { return Tools.RubberTool; }
      }

      protected AbstractToolState State
      {
         get { return state; }
         set { state = value; }
      }

      private void DetermineState()
      {
         // The decision uses the highlight left by the last MouseMove.
         if (Highlight != null)
         {
            state = new DeleteHighlightState(this);
            return;
         }
         state = new DeleteObjectsState(this);
      }

      public override void PostSketchCalculate()
      {
         base.PostSketchCalculate();
         state.PostSketchCalculate();
      }

      public override void PostSketchDraw(System.Drawing.Graphics drawGraphics, Shapes.Rectangle clipRectangle)
      {
         base.PostSketchDraw(drawGraphics, clipRectangle);
         state.PostSketchDraw(drawGraphics, clipRectangle);
      }

      public override void MouseUp(System.Windows.Forms.MouseEventArgs e, PointF lp)
      {
         base.MouseUp(e, lp);
         state.MouseUp(e, lp);
         // The reset happens after the state's MouseUp runs, so the gesture finishes first.
         state = new NullToolState(this);
      }

      public override void MouseDrag(System.Windows.Forms.MouseEventArgs e, PointF lp)
      {
         base.MouseDrag(e, lp);
         state.MouseDrag(e, lp);
      }

      public override void MouseDown(System.Windows.Forms.MouseEventArgs e, PointF lp)
      {
         base.MouseDown(e, lp);
         DetermineState();
         state.MouseDown(e, lp);
      }

      public override void MouseMove(System.Windows.Forms.MouseEventArgs e, PointF lp)
      {
         base.MouseMove(e, lp);
         SetHighlighting(lp);
         CalculateAndUpdate();
      }

      private void SetHighlighting(PointF lp)
      {
         AbstractVisualObject gnbvo = Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);
         if (gnbvo != null)
            Highlight = gnbvo.ObjectData;
         else
            Highlight = null;
      }

		public override bool CancelAvailable
		{
			get
			{
				return state.CancelAvailable;
			}
		}

		public override void CancelOperation()
		{
			if (!CancelAvailable)
				return;

			base.CancelOperation();
			state.CancelOperation();
		}

		/// <summary>
		/// If the editor loses focus mid-gesture, the gesture is cancelled; a rectangle deletion
		/// then marks itself finished and deletes nothing on release.
		/// </summary>
		public override void EditorDeactivated()
		{
			base.EditorDeactivated();

			if (CancelAvailable)
				CancelOperation();
		}
	}
}
