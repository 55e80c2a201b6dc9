using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.HotSpotChangeTool
	{
	/// <summary>
	/// Marks the atom or bond under the cursor as the sketch's hot spot.
	/// </summary>
	internal class HotSpotChangeTool : AbstractHighlightingTool
		{
		private bool hotSpotChanged=false;
		public HotSpotChangeTool(IEditor editor) : base(editor)
			{
			ToolData=new HotSpotChangeToolData();
			}

		public override Tools ToolType
			{
			get
				{
				return Tools.HotSpotChangeTool;
				}
			}

		public bool HotSpotChanged
			{
			get
				{
				return hotSpotChanged;
				}
			set
				{ 
				// Only set to true in this class; it is never reset here.
				hotSpotChanged=value;
				}
			}
		
		public override void MouseMove(MouseEventArgs e,PointF lp)
			{
			base.MouseMove (e,lp);

			// The highlight is worked out again on every move.
			SetHighlighting(lp);

			CalculateAndUpdate();
			}
		public override void MouseDown(MouseEventArgs e,PointF lp)
			{
			base.MouseDown (e,lp);

			// Without a highlight, nothing changes and no redraw happens.
			if(Highlight == null )
				return;

			// get the highlighted object
			AbstractObjectData hod=Highlight;

			// if highlight object is an atom
			if(hod.MainObjectType == MainObjectTypes.Atom)
				{
				// Actions are done directly, not added to the editor's undo list.
				AbstractAtomBaseData[] atoms=new AbstractAtomBaseData[]{(AbstractAtomBaseData)hod};
				IAction action=new SetHotSpotAtomsAction(Sketch,atoms);
				action.Do();

				// set hotSpotChanged flag, for undo or redo
				HotSpotChanged=true;
				}
			// If hightlight object is bond
			else if(hod.MainObjectType == MainObjectTypes.Bond)
				{
				BondData[] bonds=new BondData[]{(BondData)hod};
				IAction action=new SetHotSpotBondsAction(Sketch,bonds);
				action.Do();

				// set hotSpotChanged flag, for undo or redo
				HotSpotChanged=true;
				}

			CalculateAndUpdate();		
			}
		private void SetHighlighting(PointF p)
			{		
			// Cleared first so every early return leaves nothing highlighted.
			Highlight=null;

			// return if sketch is null
			if(Sketch == null)
				return;

			// get abouve below visual object at p
			AbstractVisualObject avo=Sketch.MainVisualObjectContainer.GetAboveVisualObject(
				p,Editor.EditConfiguration.HighlightGap);

			// check object datas
			if(avo != null)
				{
				AbstractObjectData aod=avo.ObjectData;

				// Only atoms and bonds qualify; any other topmost object means no highlight rather
				// than a search below it.
				if(aod.MainObjectType != MainObjectTypes.Atom && aod.MainObjectType != MainObjectTypes.Bond)
					avo=null;
				}

			// set highlighting
			if(avo != null)
				{
				Highlight=avo.ObjectData;
				}
			}
		}
	}
