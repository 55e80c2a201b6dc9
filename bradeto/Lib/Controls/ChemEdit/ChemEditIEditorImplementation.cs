/*
 * Adapts the ChemEdit control to the AbstractIEditorImplementation contract. Each member forwards
 * to the parent control's own graphics, coordinate transforms, scale, configuration, undo handler
 * or event methods. Undo additionally brackets the base undo with selection-changed event
 * blocking.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Configurations;

namespace bradeto.Lib.Controls.ChemEdit
{
	class ChemEditIEditorImplementation : AbstractIEditorImplementation
	{
		public ChemEditIEditorImplementation(ChemEdit chemEdit) : base(chemEdit)
		{
		}

		private ChemEdit ChemEdit
		{
			get
			{
				// The cast holds for instances made through the constructor, which passes the
				// ChemEdit to the base as its parent control.
				return (ChemEdit) this.ParentControl;
			}
		}

		public override System.Drawing.Graphics CalcGraphics
		{
			get
			{
				return this.ChemEdit.CalcGraphics;
			}
		}

		public override void Invalidate(Rectangle rect)
		{
			// The rectangle is collected on the control rather than invalidated directly here.
			this.ChemEdit.AddInvalidationRectangle(rect);
		}

		public override void Update()
		{
			this.ChemEdit.Update();
		}

		/// <summary>
		/// Maps sketch coordinates to device coordinates. The UnTransform overloads map device
		/// coordinates back to sketch coordinates.
		/// </summary>
		public override PointF Transform(PointF sketchPoint)
		{
			return this.ChemEdit.Transform(sketchPoint);
		}
		
		public override VectorF Transform(VectorF sketchVector)
		{
			return this.ChemEdit.Transform(sketchVector);
		}
		public override PointF UnTransform(PointF devicePoint)
		{
			return this.ChemEdit.UnTransform(devicePoint);
		}

		public override VectorF UnTransform(VectorF deviceVector)
		{
			return this.ChemEdit.UnTransform(deviceVector);
		}

		public override float Scale
		{
			get
			{
				return this.ChemEdit.ScaleFactor;
			}
		}

		public override EditConfiguration EditConfiguration
		{
			get
			{
				return this.ChemEdit.EditConfiguration;
			}
		}

		protected override UndoHandler UndoHandler
		{
			get
			{
				return this.ChemEdit.UndoHandler;
			}
		}

		public override void Undo()
		{
			// Blocking starts before base.Undo and ends after it, so the whole undo runs inside
			// the blocked span.
			this.ChemEdit.StartSelectionChangedEventBlocking();
			base.Undo();
			
			this.ChemEdit.EndSelectionChangedEventBlocking(false);
		}

		public override void FireToolEvent(ToolEventEventArgs e)
		{
			this.ChemEdit.FireToolEvent(e);
		}

		public override void FireUserActionPerformedEvent()
		{
			this.ChemEdit.FireUserActionPerformedEvent();
		}
	}
}
