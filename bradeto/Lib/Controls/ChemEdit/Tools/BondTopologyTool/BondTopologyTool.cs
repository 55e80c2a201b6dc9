/*
 * Editor tool that toggles a bond's topology. Moving the mouse highlights the bond under the
 * cursor within the configured highlight gap. A click on a highlighted bond swaps its topology
 * between the tool's target and Either through an undoable change. Both handlers refresh the view
 * afterwards.
 */
using System;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTopologyTool
{
	class BondTopologyTool : AbstractHighlightingTool
	{
		#region Construction

		public BondTopologyTool(IEditor editor) : base(editor)
		{
            ToolData = new BondTopologyToolData();
		}

		#endregion


		#region Properties

		public override Tools ToolType { get { return Tools.BondTopologyTool; } }
		
		#endregion
		
		#region private methods
		/// <summary>
		/// Only bonds may be highlighted. Empty space or any other object clears Highlight, which
		/// MouseDown then treats as nothing to do.
		/// </summary>
		private void SetHighlighting(Classes.Math.Math2D.PointF lp)
		{
			AbstractVisualObject bondVisual = Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);

			if (bondVisual == null || !(bondVisual.ObjectData is BondData))
			{
				Highlight = null;
				return;
			}
            
			Highlight = bondVisual.ObjectData;
		}
		#endregion 

		#region Event handler methods

		public override void MouseMove(System.Windows.Forms.MouseEventArgs e, Classes.Math.Math2D.PointF lp)
		{
			base.MouseMove (e, lp);
			SetHighlighting(lp);
            CalculateAndUpdate();
		}

		public override void MouseDown(System.Windows.Forms.MouseEventArgs e, Classes.Math.Math2D.PointF lp)
		{
			base.MouseDown (e, lp);

			if (Highlight == null)
				return;

			BondData oldBondData = (BondData)Highlight;
			// The change is made on a clone, so AlterObjectDataAction can swap the old data for
			// the new and restore the original on undo.
			BondData newBondData = (BondData)oldBondData.Clone();
            // Repeated clicks alternate: a bond already at the target topology becomes Either, and
            // any other topology becomes the target.
            if (newBondData.BondTopology == BondTopologyToolData.TargetTopology)
            {
                newBondData.BondTopology = BondTopologies.Either;
            }
            else
            {
                newBondData.BondTopology = BondTopologyToolData.TargetTopology;
            }
			
            Actions.IAction action = new Actions.AlterObjectDataAction(Sketch, oldBondData, newBondData);
			this.PerformUndoableUserAction(action);
			CalculateAndUpdate();
		}
		#endregion

        /// <summary>
        /// Typed view of ToolData, which the constructor sets to a BondTopologyToolData.
        /// </summary>
        internal BondTopologyToolData BondTopologyToolData
        {
            get
            {
                return (BondTopologyToolData)ToolData;
            }
        }
    
    }
}
