/*
 * Lays a text box over a sketch text object for in-place editing, then commits or deletes the text
 * when editing ends. MouseDown takes the highlighted object as the text to edit, and BeginEditing
 * maps its bounds from sketch to pixel coordinates. OnEndEditing and OnTextEmpty both act on
 * editedText and then clear it, so they depend on BeginEditing having run first.
 */
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Visualization.Texts;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TextTool
{
	internal class EditTextState : AbstractTextToolState
	{
		#region Local variables

		protected MultiTextData editedText;

		#endregion


		public EditTextState (MultiTextTool textTool): base (textTool)
		{}

		#region Tool state behaviour

		public override void MouseDown (MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);
			BeginEditing(e, lp);
		}
		public void BeginEditing (MultiTextData textData)
		{
			base.BeginEditing();
			editedText = textData;
			//erstmal die position in sketch pts ermitteln
			
			System.Drawing.RectangleF tempRect;

			MultiText mt = (MultiText) TextTool.Sketch.GetVisualObjectOf (editedText);
			tempRect = mt.PrecalcedText.BoundingRectangleF; 

			VectorF tempVect;
			PointF tempPoint;
			
			int x;  // Textbox-Position in PixelKoordinaten
			int y;
			int w;
			int h;


			// Sizes go through Transform as vectors, so only the view scale applies and not the
			// offset; the vector's length is the size in pixels.
			tempVect = new VectorF (editedText.Width , 0);
			tempVect = TextTool.Editor.Transform (tempVect);

			VectorF tempVect2;

			tempVect2 = new VectorF (tempRect.Height , 0);
			tempVect2 = TextTool.Editor.Transform (tempVect2);

			w = (int) tempVect.Length;
			h = (int) tempVect2.Length;
			if (textData.AutoSize == true)
			{
				w+=5;
			}

			tempPoint = new PointF (tempRect.X , tempRect.Y);

			// The bounding rectangle covers only the drawn text, which can be narrower than Width.
			// With Width 100 and a rectangle 60 wide, centred text moves the box 20 left and
			// right-aligned text moves it 40 left. Left alignment keeps the rectangle's X.
			switch (editedText.XAlignment)
			{
				case XAlignments.Center:
					tempPoint.X -= (editedText.Width - tempRect.Width) / 2.0F;

					break;
				case XAlignments.Right:
					tempPoint.X -= editedText.Width - tempRect.Width;

					break;
			}

			tempPoint = TextTool.Editor.Transform (tempPoint);

			x = (int) tempPoint.X;
			y = (int) tempPoint.Y;
			TextTool.Highlight = null;
            TextTool.CalculateAndUpdate();
			TextTool.ShowTextBox (editedText, x, y, w);
			
		}
		protected void BeginEditing (MouseEventArgs e, PointF lp) {
			BeginEditing ((MultiTextData) TextTool.Highlight);
			// Selects the existing text so that the first keystroke replaces it.
			TextTool.TextBox.SelectAll();
		}

		#endregion

		#region Local events

		protected override void OnTextEmpty ()
		{
			base.OnTextEmpty ();
			// An emptied text is removed by an undoable delete rather than saved as empty text.
			IAction action = new DeleteObjectDataAction (TextTool.Sketch, editedText);
			TextTool.PerformUndoableUserAction (action);
			editedText = null;
		}

		protected override void OnEndEditing ()
		{
			base.OnEndEditing ();
			// Writes to a clone so that AlterObjectDataAction receives both the old and the new
			// state for undo.
			object clone = editedText.Clone ();
			MultiTextData newData = (MultiTextData) clone;
			newData.Text = TextTool.TextBox.Text;
			IAction action = new AlterObjectDataAction (TextTool.Sketch, 
												  editedText, 
												  newData);
			TextTool.PerformUndoableUserAction (action); 
			editedText = null;
		}
		#endregion 
	}
}
