/*
 * Deletes the object that is highlighted when the mouse is pressed, as one undoable user action,
 * then refreshes the editor; a press with nothing highlighted does nothing.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using System.Windows.Forms;

namespace bradeto.Lib.Controls.ChemEdit.Tools.RubberTool
{
	internal class DeleteHighlightState : AbstractToolState
	{
		public DeleteHighlightState(RubberTool tool)
			: base(tool)
		{
		}

		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);
			RubberTool tool = ParentTool as RubberTool;
			AbstractObjectData odToDelete = tool.Highlight;
			if (odToDelete != null)
			{
				IAction a = new DeleteObjectDataAction(ParentTool.Sketch, odToDelete);
				ParentTool.PerformUndoableUserAction(a);
				ParentTool.CalculateAndUpdate();
			}
		}
	}
}
