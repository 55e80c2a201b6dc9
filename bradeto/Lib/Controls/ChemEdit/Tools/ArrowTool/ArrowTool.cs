using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using Math2D = bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.Bonds;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.Storing;

using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Bonds;


namespace bradeto.Lib.Controls.ChemEdit.Tools.ArrowTool
{
	/// <summary>
	/// The arrow reaction element tool
	/// </summary>
	/// <remarks>For the construction of a reaction arrow
	/// </remarks>
	/// <element cref="bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements.ArrowData"/>
	/// <element cref="bradeto.Lib.Controls.ChemEdit.Visualization.ReactionElements.Arrow"/>
	internal class ArrowTool : AbstractTool
	{
		private Math2D.PointF start;
		/// <summary>
		/// True only while a preview arrow added by MouseDrag is still on the undo stack. UndoLast
		/// calls Editor.Undo only when this is set, so it never undoes an action this tool did not
		/// add.
		/// </summary>
		private bool actionUndoable = false;

		/// <summary>
		/// Constructs a arrow tool
		/// </summary>
		/// <param name="editor"><inheritdoc cref="AbstractTool(IEditor)" />
		/// </param>
		public ArrowTool(IEditor editor): base(editor)
		{
			this.ToolData = new ArrowToolData();
		}


		/// <summary>
		/// Gets the tool type
		/// </summary>
		/// <value></value>
		public override Tools ToolType
		{
			get
			{
				return Tools.ArrowTool;
			}
		}
    
		/// <summary>
		/// Gets the tool's tool data
		/// </summary>
		/// <value></value>
		private ArrowToolData ArrowToolData
		{
			get
			{
				return (ArrowToolData)this.ToolData;
			}
		}

		/// <summary>
		/// Processes mouse down event
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> of the mouse down</param>
		/// <param name="lp">logical position where the mouse down event occured</param>
		/// <remarks>Stores the start position of the arrow
		/// </remarks>
		public override void MouseDown(MouseEventArgs e, Math2D.PointF lp)
		{
			base.MouseDown(e, lp);
			this.start = lp;
			this.ResetCanceledFlag();
		}
    
		/// <summary>
		/// Processes mouse drag event
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> of the mouse drag</param>
		/// <param name="lp">logical position where the mouse drag event occured</param>
		/// <remarks>Replaces the previously added arrow.
		/// </remarks>
		public override void MouseDrag(MouseEventArgs e, Math2D.PointF lp)
		{
			base.MouseDrag (e, lp);
			if (this.OperationCanceled) return;
			// Each drag step first removes the previous preview, so at most one preview arrow from
			// start to the pointer exists at any time.
			this.UndoLast();

			// Within 30 units no preview is shown. The earlier preview has already been undone
			// above.
			if (this.MovedFarEnough(lp)) 
			{
				ArrowData newArrow = new ArrowData();
				newArrow.EndPosition = this.start;
				newArrow.HeadPosition = lp;
				IAction addArrwAction = new AddObjectDataAction(this.Sketch, newArrow);

				// Set before performing the action so that the next drag step, mouse up or cancel
				// removes this preview.
				this.actionUndoable = true;
				this.PerformUndoableAction(addArrwAction);
			}

			this.CalculateAndUpdate();
		}

		/// <summary>
		/// Processes mouse up event
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> of the mouse up</param>
		/// <param name="lp">logical position where the mouse up event occured</param>
		/// <remarks>If mouse moved not more than 30 units, the arrowlength predefined
		/// by the arrow tool data is taken. Otherwise, the mouse position is used.
		/// </remarks>
		/// <seealso cref="ArrowToolData"/>
		public override void MouseUp(MouseEventArgs e, Math2D.PointF lp)
		{
			base.MouseUp(e, lp);

			// A canceled drag adds no arrow on release. The flag is cleared here so the next press
			// starts fresh.
			if (this.OperationCanceled) 
			{
				this.ResetCanceledFlag();
				return;
			}

			// The last preview is replaced by a final arrow that goes through
			// PerformUndoableUserAction instead of the preview path.
			this.UndoLast();

			Math2D.PointF arrowHead;
			if (this.MovedFarEnough(lp)) 
			{
				arrowHead = lp;
			} 
			else 
			{
				// A click or short drag makes a horizontal arrow pointing right with the
				// configured length. For example, start (100, 50) with ArrowLength 60 gives the
				// head at (160, 50).
				arrowHead = this.start + new VectorF(this.ArrowToolData.ArrowLength, 0.0f);
			}

			ArrowData newArrow = new ArrowData();
			newArrow.EndPosition = this.start;
			newArrow.HeadPosition = arrowHead;
			IAction addArrwAction = new AddObjectDataAction(this.Sketch, newArrow);
			this.PerformUndoableUserAction(addArrwAction);
			this.CalculateAndUpdate();
		}


		/// <summary>
		/// Undos the last undoable action
		/// </summary>
		private void UndoLast()
		{
			if (!this.actionUndoable) return;
			this.Editor.Undo();
			this.actionUndoable = false;
		}

		/// <summary>
		/// Indicates if the dragged distance was more than 30 units.
		/// </summary>
		/// <param name="p">dragging mouse position</param>
		/// <returns>true if the dragged distance exceeds 30 units
		/// </returns>
		private bool MovedFarEnough(Math2D.PointF p)
		{
			VectorF dragged = new VectorF(this.start, p);
			// Strictly greater than 30. A drag from (0, 0) to (18, 24) has length exactly 30, so
			// it still counts as a click.
			return dragged.Length > 30.0f;
		}


		/// <summary>
		/// Canceling is allowed when dragging has started and not already been canceled.
		/// </summary>
		/// <value></value>
		public override bool CancelAvailable
		{
			get
			{
				return this.Dragging && !this.OperationCanceled;
			}
		}

		/// <summary>
		/// Removes added arrow
		/// <para>
		/// Calculates and invalidates
		/// </para>
		/// </summary>
		public override void CancelOperation()
		{
			// After one cancel OperationCanceled is set, so a repeated call does nothing and
			// undoes nothing twice.
			if (!this.CancelAvailable) return;
			base.CancelOperation();

			this.UndoLast();
			this.CalculateAndUpdate();
		}

		/// <summary>
		/// Called by the editor when it got deactivated
		/// </summary>
		/// <remarks>cancels this tool on the editor's deactivation event
		/// </remarks>
		public override void EditorDeactivated()
		{
			base.EditorDeactivated ();

			// Losing the editor mid-drag drops the preview arrow instead of leaving it half-built.
			if (this.CancelAvailable) this.CancelOperation();
		}
	}
}
