using System;
using System.Drawing;
using System.Windows.Forms;

using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using VectorF = bradeto.Lib.Classes.Math.Math2D.VectorF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
	/// <summary>
	/// Abstract base class for all tool states.
	/// </summary>
	internal abstract class AbstractToolState
	{
		private AbstractTool parentTool;
		/// <summary>
		/// Holds device pixels from e.X and e.Y, not logical coordinates. It stays at (0,0) until
		/// the first MouseDown.
		/// </summary>
		private Point mouseStart;

		/// <summary>
		/// Create an instance of a <see cref="AbstractToolState"/>.
		/// </summary>
		/// <param name="parentTool">The parent tool</param>
		protected AbstractToolState(AbstractTool parentTool)
		{
			this.parentTool = parentTool;
		}

		/// <summary>
		/// The tool owning this state.
		/// </summary>
		protected AbstractTool ParentTool 
		{
			get {return parentTool;}
		}

		/// <summary>
		/// Handles the MouseDown-Event and remembers the starting point.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual void MouseDown(MouseEventArgs e, PointF lp)
		{
			// Overrides must call this base method, or MoveStartingPoint and MovedFarEnough keep
			// using a stale start point.
			mouseStart = new Point(e.X, e.Y);
		}

		/// <summary>
		/// Handles the MouseDrag-Event.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual void MouseDrag(MouseEventArgs e, PointF lp)
		{
		}

		/// <summary>
		/// Handles the MouseUp-Event.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual void MouseUp(MouseEventArgs e, PointF lp)
		{
		}

		/// <summary>
		/// Determines if a cancel can be performed.
		/// </summary>
		public virtual bool CancelAvailable 
		{
			// Unlike AbstractTool, states allow cancelling by default.
			get {return true;}
		}

		/// <summary>
		/// Determines if the operation of the parent tool was cancelled.
		/// </summary>
		protected bool OperationCanceled 
		{
			get {return ParentTool.OperationCanceled;}
		}

		/// <summary>
		/// Cancel the current operation.
		/// </summary>
		public virtual void CancelOperation()
		{
		}

		/// <summary>
		/// Reset the canceled flag of the parent tool.
		/// </summary>
		protected virtual void ResetCanceledFlag()
		{
			ParentTool.ResetCanceledFlag();
		}

		/// <summary>
		/// The sketch will be calculated.
		/// </summary>
		public virtual void PreSketchCalculate()
		{
		}

		/// <summary>
		/// The sketch has been calculated.
		/// </summary>
		public virtual void PostSketchCalculate()
		{
		}

		/// <summary>
		/// The sketch will be drawn.
		/// </summary>
		public virtual void PreSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
		}

		/// <summary>
		/// The sketch has been drawn.
		/// </summary>
		public virtual void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
		}

		/// <summary>
		/// The mouse position where the move started.
		/// </summary>
		protected Point MoveStartingPoint 
		{
			get {return mouseStart;}
		}

		/// <summary>
		/// The needed drag distance to move an object.
		/// </summary>
		protected virtual float MinMoveDistance 
		{
			// Measured in device pixels, because MovedFarEnough compares it against mouse
			// positions.
			get {return 5;}
		}

		/// <summary>
		/// Determines if the mouse moved far enough from the starting point.
		/// </summary>
		/// <param name="pos">The current mouse position</param>
		protected bool MovedFarEnough(Point pos)
		{
			// Start (10,10) and pos (13,14) give a length of 5, which passes because the test is
			// >=.
			VectorF v = new VectorF(pos.X - mouseStart.X, pos.Y - mouseStart.Y);
			return v.Length >= MinMoveDistance;
		}

		/// <summary>
		/// Prepare to state change.
		/// </summary>
		public virtual void BeforeStateChange()
		{
		}

		/// <summary>
		/// The editor was deactivated.
		/// </summary>
		public virtual void EditorDeactivated()
		{
		}
	}
}
