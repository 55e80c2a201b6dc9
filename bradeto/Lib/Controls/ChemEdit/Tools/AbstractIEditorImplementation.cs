/*
 * Serves as the base for editor adapters that host tools on a Windows Forms control. A subclass
 * supplies the coordinate mapping, scale, configuration, undo handler and event firing. This base
 * class passes repaint, cursor and child-control requests to the parent control and undo requests
 * to that handler. Invalidate links the two parts by mapping a sketch rectangle through the
 * subclass's Transform before invalidating pixels.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.Grids;
using System.Drawing;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
	internal abstract class AbstractIEditorImplementation : IEditor
	{
		private System.Windows.Forms.Control parentControl;
		public abstract Graphics CalcGraphics { get; }
		public abstract PointF Transform(PointF sketchPoint);
		public abstract VectorF Transform(VectorF sketchVector);
		public abstract PointF UnTransform(PointF devicePoint);
		public abstract VectorF UnTransform(VectorF deviceVector);
		public abstract float Scale { get; }
		public abstract EditConfiguration EditConfiguration { get; }
		/// <summary>
		/// This is protected, so tools reach undo handling only through the wrapper methods below.
		/// </summary>
		protected abstract UndoHandler UndoHandler { get; }

		public abstract void FireUserActionPerformedEvent();
		public abstract void FireToolEvent(ToolEventEventArgs e);

		#region Constructor
		protected AbstractIEditorImplementation(System.Windows.Forms.Control parentControl)
		{
			this.parentControl = parentControl;
		}
		#endregion Constructor

		#region Overriden functionality

		/// <summary>
		/// This is virtual so that a subclass can return a more specific control. The base
		/// implementation returns the control passed to the constructor.
		/// </summary>
		protected virtual System.Windows.Forms.Control ParentControl
		{
			get
			{
				return this.parentControl;
			}
		}

		/// <summary>
		/// Rounds outward so that the pixel area covers the whole mapped rectangle. Example: upper
		/// left (10.4, 5.7) and lower right (20.2, 9.1) give left 10, top 5, width ceil(10.2) = 11
		/// and height ceil(4.1) = 5, so the area reaches pixel 21.
		/// </summary>
		public virtual void Invalidate(Rectangle rect)
		{
			PointF ul = this.Transform(rect.UpperLeft);
			PointF lr = this.Transform(rect.LowerRight);

			int left = (int) Math.Floor((double) ul.X);
			int top = (int) Math.Floor((double) ul.Y);
			int width = (int) Math.Ceiling((double) (lr.X - left));
			int height = (int) Math.Ceiling((double) (lr.Y - top));

			this.ParentControl.Invalidate(new System.Drawing.Rectangle(left, top, width, height));
		}

		public virtual void Update()
		{
			this.ParentControl.Update();
		}

		public virtual void Refresh()
		{
			this.ParentControl.Refresh();
		}

		public virtual System.Windows.Forms.Cursor Cursor
		{
			get
			{
				return this.ParentControl.Cursor;
			}
			set
			{
				this.ParentControl.Cursor = value;
			}
		}

		public virtual System.Windows.Forms.Control Control
		{
			get
			{
				return this.ParentControl;
			}
		}
		
		public System.Windows.Forms.Control.ControlCollection Controls
		{
			get
			{
				return this.ParentControl.Controls;
			}
		}

		public virtual bool BlockUndoRedoModifiedEvents
		{
			get
			{
				return this.UndoHandler.BlockUndoRedoModifiedEvents;
			}
			set
			{
				this.UndoHandler.BlockUndoRedoModifiedEvents = value;
			}
		}

		public virtual void AddUndoActions(IEnumerable<IAction> undoActions)
		{
			this.UndoHandler.AddUndoActions(undoActions);
		}

		/// <summary>
		/// Merges these undo actions into the last recorded undo step, so that a single Undo
		/// reverts both together.
		/// </summary>
		public virtual void CombineWithLastUndoActions(IEnumerable<IAction> undoActions)
		{
			this.UndoHandler.CombineActionsWithLastUndoActions(undoActions);
		}

		/// <summary>
		/// Undoes the last step without keeping a redo entry for it.
		/// </summary>
		public virtual void Undo()
		{
			this.UndoHandler.UndoWithoutRedo();
		}

		#endregion Overriden functionality
	}
}
