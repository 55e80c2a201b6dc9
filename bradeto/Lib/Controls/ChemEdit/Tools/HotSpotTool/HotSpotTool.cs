/*
 * Lets the user mark atoms and bonds as hot spots by clicking them. Each mouse move or press first
 * finds the atom or bond under the cursor and stores it as the highlight. A press then changes the
 * sketch's hot-spot list through an undoable action. Either event ends with a redraw.
 */
using System;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Classes.Math.Math2D;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Actions;

namespace bradeto.Lib.Controls.ChemEdit.Tools.HotSpotTool
{
	/// <summary>
	/// Represents HotSpotTool.
	/// </summary>
	internal class HotSpotTool : AbstractHighlightingTool
	{
		#region Public constructor
		/// <summary>
		/// Constructs an instance of the <see cref="HotSpotTool"/>.
		/// </summary>
		/// <param name="editor">The editor to hold and to the use.</param>
		public HotSpotTool(IEditor editor) : base(editor)
		{
			ToolData = new HotSpotToolData();
		}
		#endregion Public constructor

		#region Property overrides
		#region ToolType
		/// <summary>
		/// Type of the tool.
		/// </summary>
		public override Tools ToolType
		{
			get
			{
				return Tools.HotSpotTool;
			}
		}
		#endregion ToolType
		#endregion Property overrides

		#region Event overriders
		#region MouseMove
		/// <summary>
		/// Recalculates everything.
		/// </summary>
		/// <param name="e">The MouseEventArgs.</param>
		/// <param name="lp">Logical point: transformed e.X and e.Y using the inverse transformation.</param>
		public override void MouseMove(MouseEventArgs e, PointF lp)
		{
			base.MouseMove(e, lp);
			// The highlight is refreshed before redrawing so that it follows the cursor. Any
			// object under the cursor that is not an atom or a bond leaves nothing highlighted.
			SetHighlighting(lp);
			CalculateAndUpdate();
		}
		#endregion MouseMove

		#region MouseDown
		/// <summary>
		/// Recalculates everything.
		/// </summary>
		/// <param name="e">The MouseEventArgs.</param>
		/// <param name="lp">Logical point: transformed e.X and e.Y using the inverse transformation.</param>
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown(e, lp);
			// SetHotSpot reads the highlight, so it has to be refreshed for the pressed point
			// first.
			SetHighlighting(lp);
			SetHotSpot();
			CalculateAndUpdate();
		}
		#endregion MouseDown
		#endregion Event overriders

		#region Private methods
		#region SetHotSpot
		/// <summary>
		/// Toggles the highlighted object in the hot-spot list and does nothing if nothing is
		/// highlighted. Clicking an object that is already listed removes it and keeps the rest.
		/// Clicking an unlisted object builds a new list holding only that object. With hot-spot
		/// atoms {A, B}, clicking B gives {A}, and clicking C gives {C}.
		/// </summary>
		private void SetHotSpot()
		{
			AbstractObjectData og = Highlight;
			if (og == null)
				return;
			if (og.MainObjectType == MainObjectTypes.Atom)
			{
				AbstractAtomBaseData a = (AbstractAtomBaseData)og;
				ArrayList l = new ArrayList(Sketch.MainDataObjectContainer.HotSpotAtoms);
				AbstractAtomBaseData [] arr = null;
				if (l.Contains(a))
				{
					l.Remove(a);
					arr = new AbstractAtomBaseData[l.Count];
					l.CopyTo(arr);
				} else
				{
					arr = new AbstractAtomBaseData[1];
					arr[0] = a;
				}
				// The change goes through an undoable action rather than editing the container
				// directly, so undo can restore the previous list.
				IAction act = new SetHotSpotAtomsAction(Sketch, arr);
				PerformUndoableAction(act);
			} else if (og.MainObjectType == MainObjectTypes.Bond)
			{
				BondData b = (BondData)og;
				ArrayList l = new ArrayList(Sketch.MainDataObjectContainer.HotSpotBonds);
				BondData [] arr = null;
				if (l.Contains(b))
				{
					l.Remove(b);
					arr = new BondData[l.Count];
					l.CopyTo(arr);
				} else
				{
					arr = new BondData[1];
					arr[0] = b;
				}
				IAction act = new SetHotSpotBondsAction(Sketch, arr);
				PerformUndoableAction(act);
			}
		}
		#endregion SetHotSpot

		#region SetHighlighting
		private void SetHighlighting(PointF lp)
		{
			// Only objects within the configured highlight gap of the logical point count as under
			// the cursor.
			AbstractVisualObject visc = Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);
			if (visc != null)
			{
				AbstractObjectData od = visc.ObjectData;
				if ((od.MainObjectType != MainObjectTypes.Atom) && (od.MainObjectType != MainObjectTypes.Bond))
					visc = null;
			}
			if (visc != null)
				Highlight = visc.ObjectData;
			else
				Highlight = null;
		}
		#endregion SetHighlighting
		#endregion Private methods
	}
}
