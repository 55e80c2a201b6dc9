/*
 * Adapts a TemplateGrid to the editor interface used by the tools. Each coordinate transform and
 * the scale are worked out for the grid's currently selected cell, so they need a selected cell.
 * Configuration, graphics, undo handling and events are shared by the whole grid and are passed
 * straight to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Tools;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Grids
{
	internal class TemplateGridIEditorImplementation : AbstractIEditorImplementation
	{
		public TemplateGridIEditorImplementation(TemplateGrid templateGrid) : base(templateGrid)
		{
		}

		/// <summary>
		/// The base class keeps the control as a plain Control, so it is cast back to the grid that
		/// the constructor received.
		/// </summary>
		private TemplateGrid TemplateGrid
		{
			get
			{
				return (TemplateGrid)this.ParentControl;
			}
		}

		public override System.Drawing.Graphics CalcGraphics
		{
			get
			{
				return this.TemplateGrid.CalcGraphics;
			}
		}

		/// <summary>
		/// SelectedCellIndex of -1 means no cell is selected. Every cell has its own placement and
		/// scale, so without a selected cell there is nothing to map against, and the call throws
		/// InvalidOperationException instead of choosing a cell.
		/// </summary>
		public override PointF Transform(PointF sketchPoint)
		{
			if (this.TemplateGrid.SelectedCellIndex == -1)
			{
				throw new InvalidOperationException("A cell must be selected inside the template grid.");
			}
			return this.TemplateGrid.Transform(this.TemplateGrid.SelectedCellIndex, sketchPoint);
		}

		public override VectorF Transform(VectorF sketchVector)
		{
			if (this.TemplateGrid.SelectedCellIndex == -1)
			{
				throw new InvalidOperationException("A cell must be selected inside the template grid.");
			}
			return this.TemplateGrid.Transform(this.TemplateGrid.SelectedCellIndex, sketchVector);
		}

		/// <summary>
		/// UnTransform is the reverse of Transform. It maps a device point inside the selected cell
		/// back to sketch coordinates, and it has the same selected-cell precondition.
		/// </summary>
		public override PointF UnTransform(PointF devicePoint)
		{
			if (this.TemplateGrid.SelectedCellIndex == -1)
			{
				throw new InvalidOperationException("A cell must be selected inside the template grid.");
			}
			return this.TemplateGrid.UnTransform(this.TemplateGrid.SelectedCellIndex, devicePoint);
		}

		public override VectorF UnTransform(VectorF deviceVector)
		{
			if (this.TemplateGrid.SelectedCellIndex == -1)
			{
				throw new InvalidOperationException("A cell must be selected inside the template grid.");
			}
			return this.TemplateGrid.UnTransform(this.TemplateGrid.SelectedCellIndex, deviceVector);
		}

		/// <summary>
		/// The scale differs from cell to cell, so reading it with no cell selected throws in the
		/// same way as the transforms.
		/// </summary>
		public override float Scale
		{
			get
			{
				if (this.TemplateGrid.SelectedCellIndex == -1)
				{
					throw new InvalidOperationException("A cell must be selected inside the template grid.");
				}
				return this.TemplateGrid.GetScaleFactor(this.TemplateGrid.SelectedCellIndex);
			}
		}

		public override EditConfiguration EditConfiguration
		{
			get
			{
				return this.TemplateGrid.EditConfiguration;
			}
		}

		/// <summary>
		/// Undo entries go to the grid's single handler, whichever cell is being edited.
		/// </summary>
		protected override UndoHandler UndoHandler
		{
			get
			{
				return this.TemplateGrid.UndoHandler;
			}
		}

		public override void FireUserActionPerformedEvent()
		{
			this.TemplateGrid.FireUserActionPerformedEvent();
		}

		public override void FireToolEvent(ToolEventEventArgs e)
		{
			this.TemplateGrid.FireToolEvent(e);
		}
	}
}
