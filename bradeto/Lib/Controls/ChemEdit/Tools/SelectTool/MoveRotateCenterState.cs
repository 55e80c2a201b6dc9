using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
	{
	/// <summary>
	/// Drags the rotation center handle, snapping it to handles of the object under the mouse.
	/// </summary>
	internal class MoveRotateCenterState : AbstractSelectToolState
		{
		private PointF startPos;private PointF orgPos;

		public MoveRotateCenterState(SelectTool selectTool) : base(selectTool)
			{
			}

		public override void MouseDown(MouseEventArgs e,PointF lp)
			{
			// for undo or redo
			base.MouseDown(e,lp);

			// Kept so that cancelling restores the old center.
			orgPos=SelectTool.CenterHandlePosition;
			startPos=lp;
			}
		public override void MouseDrag(MouseEventArgs e,PointF lp)
			{
			// for undo or redo
			base.MouseDrag(e,lp);

			// don't do this, if the operation was canceled, cause
			// the mouse is yet moving
			if(OperationCanceled)
				return;

			SelectTool.CenterHandlePosition=GetNewCenterPos(lp);
			SelectTool.CalculateAndUpdate();
			}
		public override void MouseUp(MouseEventArgs e,PointF lp)
			{
			// for undo or redo
			base.MouseUp(e,lp);

			// check cancelation
			if(OperationCanceled)
				{
				ResetCanceledFlag();
				return;
				}

			SelectTool.CenterHandlePosition=GetNewCenterPos(lp);
			SelectTool.CalculateAndUpdate();
			}
		public override bool CancelAvailable
			{
			get
				{
				return !OperationCanceled;
				}
			}

		public override void CancelOperation()
			{
			// for undo or redo
			base.CancelOperation();

			SelectTool.CenterHandlePosition=orgPos;
			SelectTool.CalculateAndUpdate();
			}

		private PointF GetNewCenterPos(PointF lp)
			{
			// The center follows the mouse offset: orgPos (50,50), start (10,10) and lp (14,7)
			// give (54,47).
			PointF p=orgPos+(lp-startPos);

			// get above visual object at new mouse position
			Sketch sketch=SelectTool.Sketch;
			// The object is picked at the mouse position, but snapping measures from the moved
			// center p.
			AbstractVisualObject avo=sketch.MainVisualObjectContainer.GetAboveVisualObject(lp,10);

			if(avo == null)
				return p;

			// check nearest distance to handle positions and rotate around nearest handle
			AbstractObjectData aod=avo.ObjectData;
			// Only handles closer than 10 snap; shrinking maxDist makes the nearest one win.
			float maxDist=10;
			for (int i=0;i<aod.HandleCount;i++)
				{
				PointF p2=aod.GetHandlePosition(i);
				float dist=(p-p2).Length;

				if(dist < maxDist)
					{
					p=p2;
					maxDist=dist;
					}
				}

			return p;
			}
		public override void EditorDeactivated()
			{
			base.EditorDeactivated ();

			// Losing the editor mid-drag cancels, which puts the center back at orgPos.
			if(SelectTool.CancelAvailable)
				SelectTool.CancelOperation();
			}
		}
	}
