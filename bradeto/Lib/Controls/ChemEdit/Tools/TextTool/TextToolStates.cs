/*
 * Holds the mouse-driven states of a text tool that places multi-line text on the sketch. A press
 * starts NewTextOrRegionState, and dragging past a threshold turns the gesture into a region whose
 * rectangle is drawn in the post-draw pass. On release, a text box opens either at the press point
 * with the default width or over the dragged area. EndEditing in the shared base closes the box.
 * Unless the text is blank or the operation was canceled, it lets the state turn the text into a
 * MultiTextData that is added through an undoable action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Point = System.Drawing.Point;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TextTool
{
    internal class AbstractTextToolState : AbstractToolState
    {
		/// <summary>
		/// Created on the first access to NULL and reused after that.
		/// </summary>
		private static AbstractTextToolState nullState = null;

        /// <summary>
        /// True from BeginEditing until editing ends. EndEditing returns at once while it is false,
        /// so a second call does nothing.
        /// </summary>
        protected bool isEditing = false;

        public AbstractTextToolState(MultiTextTool textTool) : base(textTool) {}
		public MultiTextTool TextTool { get { return ParentTool as MultiTextTool; } }
		public static AbstractTextToolState NULL
		{
			get
			{
				if (nullState == null)
					nullState = new NullTextToolState();

				return nullState;
			}
		}

		internal bool IsEditing { get { return isEditing; } }

        protected virtual void BeginEditing() { isEditing = true; }
        protected virtual void OnEndEditing() { isEditing = false; }

        public override bool CancelAvailable { get { return true; } }
        /// <summary>
        /// Canceling goes through the same path as confirming; whether text is added depends on
        /// TextTool.OperationCanceled, which is read inside EndEditing.
        /// </summary>
        public override void CancelOperation() { EndEditing(); }
        /// <summary>
        /// Hook called when editing ends with blank text and no cancellation; it does nothing by
        /// default.
        /// </summary>
        protected virtual void OnTextEmpty() {}

        /// <summary>
        /// The order matters here. Blankness is checked before the text box is removed, and
        /// isEditing is cleared for blank or canceled text before OnEndEditing is reached. For
        /// example, text "  " without cancel calls OnTextEmpty, removes the box and returns without
        /// adding anything.
        /// </summary>
        internal void EndEditing()
        {
            if (TextTool == null || !isEditing)
                return;

            String s = TextTool.TextBox.Text;
            bool empty = (s.Trim() == "");

			if (empty && !TextTool.OperationCanceled)
				OnTextEmpty();

			isEditing = isEditing && !TextTool.OperationCanceled && !empty;

			if (TextTool.TextBox.Visible) 
              TextTool.RemoveTextBox();

            // For blank or canceled text isEditing is already false here, so no object is created.
            // Otherwise OnEndEditing resets the flag through the base and builds the result.
            if (!isEditing)
                return;

            OnEndEditing();
            TextTool.CalculateAndUpdate();
        }
    } // AbstractTextToolState

#region NewTextOrRegionState
    internal class NewTextOrRegionState : AbstractTextToolState
    {
        /// <summary>
        /// The press position in sketch coordinates, which becomes the anchor of the new text and
        /// one corner of the drag rectangle.
        /// </summary>
        private PointF start; 
		/// <summary>
		/// The press position in screen pixels, used for the drag threshold and for placing the
		/// text box.
		/// </summary>
		private Point startPt;
        private PointF lastPos;
        /// <summary>
        /// Chooses between point mode and region mode in BeginEditing and PostSketchCalculate.
        /// </summary>
        private bool movingStarted = false;
        private bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle rectangle = null;
        /// <summary>
        /// Makes MouseUp open the text box only once, and hides the drag rectangle after release or
        /// cancel.
        /// </summary>
        private bool finished = false;


		public NewTextOrRegionState(MultiTextTool textTool) : base(textTool) {}

        public override void MouseDown(System.Windows.Forms.MouseEventArgs e, PointF lp)
        {
            base.MouseDown(e, lp);
            finished = false;
            startPt = new Point(e.X, e.Y);
            start = lp;
            lastPos = lp;
        }

        public override void MouseDrag(System.Windows.Forms.MouseEventArgs e, PointF lp)
        {
            base.MouseDrag(e, lp);

            // A small drag below the threshold does nothing. The first move past it triggers a
            // recalculation, and later moves recalculate only when the sketch position has
            // changed.
            if (!movingStarted)
            {
                if (MovedFarEnough(new Point(e.X, e.Y)))
                {
                    movingStarted = true;
                    TextTool.CalculateAndUpdate();
                }
            }
            else
				if (lp != lastPos)
                TextTool.CalculateAndUpdate();

            lastPos = lp;
        }

        public override void MouseUp(System.Windows.Forms.MouseEventArgs e, PointF lp)
        {
            if (!finished)
            {
                finished = true;
                // Recalculating with finished already set lets the post-sketch passes drop the
                // drag rectangle before the text box appears.
                TextTool.CalculateAndUpdate();
                BeginEditing(e, lp);
            }
        }

        public override void CancelOperation()
        {
            // Setting finished stops a later MouseUp from opening a text box.
            finished = true;
            base.CancelOperation();
        }

        /// <summary>
        /// Converts the text box size from screen pixels to sketch units and shifts the anchor
        /// according to the alignment. For example, take a box 200 px wide that UnTransform maps to
        /// 100 units, with Center alignment: p.X becomes start.X + 50.
        /// </summary>
        protected override void OnEndEditing()
        {
            base.OnEndEditing();

            int textBoxWidth = TextTool.TextBox.Width;
            int textBoxHeight = TextTool.TextBox.Height;

            VectorF widthVector = new VectorF(textBoxWidth, 0);
            VectorF heightVector = new VectorF(0 , textBoxHeight);

            widthVector = TextTool.Editor.UnTransform(widthVector);
            heightVector = TextTool.Editor.UnTransform(heightVector);

			MultiTextData td = (MultiTextData) TextTool.TextToolData.StandardTextData.Clone();
			td.Text = TextTool.TextBox.Text;
			PointF p = new PointF(start.X, start.Y);

            switch (td.XAlignment)
            {
                case XAlignments.Center: p.X += widthVector.Length * 0.5F; break;
                case XAlignments.Right: p.X += widthVector.Length; break;
            }

            switch(td.YAlignment)
            {
                case YAlignments.Bottom: p.Y += heightVector.Length; break;
                case YAlignments.Center: p.Y += heightVector.Length * 0.5F; break;
            }

			// The stored width is in sketch units, taken from the untransformed vector, and the
			// font is copied from the template again.
			td.Position = p;
			td.Width = widthVector.Length;
			td.Font = TextTool.TextToolData.StandardTextData.Font;
			
			IAction addTextAction = new AddObjectDataAction(TextTool.Sketch, td);

			// The text is added through the undoable-action path rather than by changing the
			// sketch directly.
			TextTool.PerformUndoableUserAction(addTextAction);
		}

        /// <summary>
        /// In point mode the box opens at the press pixel, with the template width converted to
        /// pixels. In region mode it covers the dragged pixels. For example, a press at (50,80) and
        /// release at (20,120) give x 20, y 80, width 30, height 40.
        /// </summary>
        protected void BeginEditing(System.Windows.Forms.MouseEventArgs e, PointF lp)
        {
            base.BeginEditing();

			MultiTextData data = TextTool.TextToolData.StandardTextData;
			int width, height, x, y;

            if (!movingStarted)
            {
                VectorF widthVector = new VectorF(data.Width, 0);
                widthVector = TextTool.Editor.Transform(widthVector);
                width = (int) widthVector.Length;
                x = startPt.X;
                y = startPt.Y;
                TextTool.ShowTextBox(data, x, y, width);
                return;
            }

	        width  = Math.Abs(e.X - startPt.X);
	        height = Math.Abs(e.Y - startPt.Y);
            x = Math.Min(e.X, startPt.X);
            y = Math.Min(e.Y, startPt.Y);
            TextTool.ShowTextBox(data, x, y, width, height);	
        }

        /// <summary>
        /// Invalidates the last rectangle inflated by 10, so that its border is repainted. Before
        /// the first region there is nothing to invalidate.
        /// </summary>
        private void InvalidateRectangle()
        {
            if (rectangle != null)
            {
                bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle r = (bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle) rectangle.Clone();
                r.Inflate(10);
                TextTool.Editor.Invalidate(r);
            }
        }

        /// <summary>
        /// Erases the previous rectangle first. In region mode it then rebuilds the rectangle from
        /// start to the last drag position and invalidates the new area as well.
        /// </summary>
        public override void PostSketchCalculate()
        {
            base.PostSketchCalculate ();
            InvalidateRectangle();

            if (movingStarted)
            {
            rectangle = new bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle(start, lastPos);
            InvalidateRectangle();
        }
        }

        /// <summary>
        /// The region border is drawn in the selection color only while the gesture is unfinished.
        /// </summary>
        public override void PostSketchDraw(Graphics drawGraphics, bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle clipRectangle)
        {
            base.PostSketchDraw (drawGraphics, clipRectangle);

            if (rectangle != null && !finished)
            {
                Color c = TextTool.Editor.EditConfiguration.SelectionBorderColor;
                drawGraphics.DrawRectangle(new Pen(c), rectangle.DrawingRectangle);
            }
        }
    }
#endregion
}
