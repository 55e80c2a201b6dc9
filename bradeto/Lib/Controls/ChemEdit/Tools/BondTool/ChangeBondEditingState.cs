using System;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool
{
	/// <summary>
	/// changing a bond
	/// </summary>
	internal class ChangeBondEditingState : AbstractBondEditingState
	{
		
		/// <summary>
		/// Set only when a click lands on a bond. A click that misses returns before this is
		/// assigned, so the old value stays but is never used.
		/// </summary>
		private BondData editedBond = null;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="bondTool">the bond tool</param>
		public ChangeBondEditingState(BondTool bondTool) : base(bondTool)
		{
		}


		/// <summary>
		/// Determine the bond under the mouse cursor. Then change it
		/// </summary>		
		/// <param name="e">mouse event arguments</param>
		/// <param name="lp">the document position of the mouse cursor</param>
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);

			AbstractVisualObject visualObject = BondTool.Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, 
				BondTool.Editor.EditConfiguration.HighlightGap);

			// we will take: 
			// bonds
			if(visualObject == null || !(visualObject is AbstractBond))
			{
				// Clicks on empty space or on anything other than a bond do nothing.
				return;
			}
			
			AbstractBond visualBond = (AbstractBond)visualObject;

			editedBond = visualBond.BondData;

			ChangeBond();
		}

		/// <summary>
		/// Determine the direction by which to change the bond. 
		/// </summary>
		private void ChangeBond()
		{
			// An Undefined standard type makes the tool cycle the clicked bond's type instead of
			// applying a fixed one.
			if(BondTool.BondToolData.StandardBondData.BondType == BondTypes.Undefined)
			{
				RotateBondType();
				return;
			}
			// change bond type
			if(editedBond.BondType != BondTool.BondToolData.StandardBondData.BondType)
			{
				// A bond of another type is first converted to the tool's standard data. Only a
				// second click on a bond that already has that type flips it.
				ChangeToStandardBondData();
				return;
			}
			
			// change direction
			FlipBond();
		}

		/// <summary>
		/// Flip the bond.
		/// </summary>
		private void FlipBond()
		{
			IAction action = new FlipBondAction(BondTool.Sketch, editedBond);
			BondTool.PerformUndoableAction(action);
			BondTool.CalculateAndUpdate();
		}

		/// <summary>
		/// Change the bond type according to the bond tool's standard bond data
		/// </summary>
		private void ChangeToStandardBondData()
		{
			BondData orig = editedBond;
			// Each click gets a fresh copy, so the sketch never holds the tool's own standard
			// instance.
			BondData clone = (BondData)BondTool.BondToolData.StandardBondData.Clone();
			IAction action = new AlterBondDataAction(BondTool.Sketch, orig, clone );
			BondTool.PerformUndoableAction(action);
			BondTool.CalculateAndUpdate();
		}

		/// <summary>
		/// Rotate bond type
		/// </summary>
		private void RotateBondType()
		{
			BondData orig = editedBond;
			// The clone keeps everything except the type. The original goes to the action
			// alongside it.
			BondData clone = (BondData)orig.Clone();
			switch(editedBond.BondType)
			{
				case BondTypes.Single:
					clone.BondType = BondTypes.Double;
					break;
				case BondTypes.Double:
					clone.BondType = BondTypes.Triple;
					break;
				case BondTypes.Triple:
					clone.BondType = BondTypes.Single;
					break;
				// Any type outside the three-step cycle restarts the cycle at Single.
				default:
					clone.BondType = BondTypes.Single;
					break;
			}

			IAction action = new AlterBondDataAction(BondTool.Sketch, orig, clone);
			BondTool.PerformUndoableAction(action);
			BondTool.CalculateAndUpdate();
	}
	}
}
