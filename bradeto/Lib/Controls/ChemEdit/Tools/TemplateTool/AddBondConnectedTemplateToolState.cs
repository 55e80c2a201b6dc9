using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Aromaticity;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool
	{
	/// <summary>
	/// Fuses the template's hotspot bond with the clicked bond. Everything is added on MouseDown,
	/// and no drag is involved.
	/// </summary>
	internal class AddBondConnectedTemplateToolState : AbstractTemplateToolState
		{
		internal AddBondConnectedTemplateToolState(TemplateTool templateTool) : base(templateTool)
			{
			}

		public override void MouseDown(MouseEventArgs e,PointF lp)
			{
			base.MouseDown (e,lp);

			// CreateState chose this state only for a bond highlight, so the cast holds.
			BondData bd = (BondData)TemplateTool.Highlight;

			IEnumerable<IAction> actions=AddAtBond(bd);

			// The actions reach the editor at once. MouseUp only fires events, and cancel relies
			// on Editor.Undo to remove them.
			TemplateTool.Editor.AddUndoActions(actions);

			TemplateTool.CalculateAndUpdate();
			}

		public override void MouseUp(MouseEventArgs e,PointF lp)
			{
			base.MouseUp (e,lp);

			if(OperationCanceled)
				{
				ResetCanceledFlag();
				return;
				}

			TemplateTool.Editor.FireUserActionPerformedEvent();
			TemplateTool.FireToolEvent(ToolEventTypes.TemplateAdded,null);
			}

		internal IEnumerable<IAction> AddAtBond(BondData bondData)
			{
			if(bondData == null)
				return null;
  
			// create a copy of the template
			ObjectDataContainer template=(ObjectDataContainer)TemplateTool.TemplateToolData.Template.Clone();

			// find the template bond to attach at
			BondData templateBond=template.HotSpotBonds[0];

			Stack<IEnumerable<IAction>> undoStack=new Stack<IEnumerable<IAction>>();

			// check template place sides
			bool reversed=bondData.TemplatePlaceSide != templateBond.TemplatePlaceSide;

			// translate the template and bring it into the proper orientation
			PointF bondDataCenter=bondData.BondLine.Center;
			PointF templateBondCenter=templateBond.BondLine.Center;
			float bondAngle=bondData.BondLine.V.AngleToE0;
			float templateBondAngle=templateBond.BondLine.V.AngleToE0;
			// Example: both bonds at angle 0 on the same side give relAngle = -π, which flips the
			// template half a turn.
			float relAngle= reversed ?
				bondAngle - templateBondAngle :
				bondAngle - templateBondAngle - (float)Math.PI;
			// Matches the template bond length to the sketch bond: 30 against 15 gives scale 2.
			float scale=bondData.BondLine.Length/templateBond.BondLine.Length;
			TransformationF transformation=new TransformationF();
			// Order matters: center at origin, rotate, scale, then move onto the sketch bond's
			// center.
			transformation.Translate(PointF.Null-templateBondCenter);
			transformation.Rotate(relAngle);
			transformation.Scale(scale,scale);
			transformation.Translate(bondDataCenter-PointF.Null);
			template.Transform(transformation);

			// assign the bondData's end points to the template bond's atoms
			if(reversed)
				{
				templateBond.FirstAtom.Position=bondData.FirstAtom.Position;
				templateBond.SecondAtom.Position=bondData.SecondAtom.Position;
				}
			else
				{
				templateBond.FirstAtom.Position=bondData.SecondAtom.Position;
				templateBond.SecondAtom.Position=bondData.FirstAtom.Position;
				}

			// create and initialize an aromaticity handler for the bondData's bond
			AromaticityHandler bah=new AromaticityHandler(bondData);

			// create and initialize an aromaticity handler for the template's bond
			AromaticityHandler tah=new AromaticityHandler(templateBond);

			// adapt aromaticity if necessary
			if(tah.StartBondAromaticity == Aromaticities.SixAromatic &&
				bah.StartBondAromaticity != Aromaticities.NoAromatic)
				tah.Adapt();

			// select the template bonds atoms and removed bonds
			AbstractAtomBaseData templateFirstAtom=templateBond.FirstAtom;
			AbstractAtomBaseData bondDataFirstAtom=reversed ? bondData.FirstAtom : bondData.SecondAtom;
			AbstractAtomBaseData templateSecondAtom=templateBond.SecondAtom;
			AbstractAtomBaseData bondDataSecondAtom=reversed ? bondData.SecondAtom : bondData.FirstAtom;

			// and reset them to null preventing their deletion with the template
			templateBond.SetAtoms(null,null);

			// remove the template's bond
			template.Remove(templateBond);

			// perform this all via undo and redo stack

			// add template object data
			IAction addTemplateObjectDataAction=new AddObjectDataEnumerationAction(TemplateTool.Sketch,template);
			undoStack.Push(addTemplateObjectDataAction.Do());

			// change fragment of all fragment atoms of template atom to the one of the molecule atom,
			// since merging this atoms (the template data atom has to be merged with the molecule data atom)
			// will keep the fragment of the template data atom.
			foreach(AbstractAtomBaseData aabd in templateFirstAtom.Fragment.FragmentAtoms)
				{
				IAction changeFragmentAction=new AlterAtomFragmentAction(
					TemplateTool.Sketch,aabd,bondDataFirstAtom.Fragment);
				undoStack.Push(changeFragmentAction.Do());
				}

			// reconnect the bonds of the template's bond atoms to the bondData's bond atoms
			// connected bonds of templateFirstAtom (list is altering during the loop!)
			ArrayList templateFirstAtomConnectedBonds=new ArrayList();
			for(int i=0;i<templateFirstAtom.ConnectedBondCount;i++)
				templateFirstAtomConnectedBonds.Add(templateFirstAtom.GetConnectedBond(i));

			foreach(BondData bd in templateFirstAtomConnectedBonds)
				{
				AbstractAtomBaseData first=bd.FirstAtom;
				AbstractAtomBaseData second=bd.SecondAtom;

				if(first == templateFirstAtom)
					first=bondDataFirstAtom;

				if(second == templateFirstAtom)
					second=bondDataFirstAtom;

				IAction reconnectBondAction=new ReconnectBondAction(TemplateTool.Sketch,bd,first,second);
				undoStack.Push(reconnectBondAction.Do());
				}

			// connected bonds of templateSecondAtom (list is altering during the loop!)
			ArrayList templateSecondAtomConnectedBonds=new ArrayList();
			for(int i=0;i<templateSecondAtom.ConnectedBondCount;i++)
				templateSecondAtomConnectedBonds.Add(templateSecondAtom.GetConnectedBond(i));

			foreach(BondData bd in templateSecondAtomConnectedBonds)
				{
				AbstractAtomBaseData first=bd.FirstAtom;
				AbstractAtomBaseData second=bd.SecondAtom;

				if(first == templateSecondAtom)
					first=bondDataSecondAtom;

				if(second == templateSecondAtom)
					second=bondDataSecondAtom;

				IAction reconnectBondAction=new ReconnectBondAction(TemplateTool.Sketch,bd,first,second);
				undoStack.Push(reconnectBondAction.Do());
				}

			// check wheather there are heteroatoms and relation to the element carbon
			bool isFirstHetero=false;
			if(bondDataFirstAtom.AtomType==AtomTypes.PSEAtom && templateFirstAtom.AtomType==AtomTypes.PSEAtom)
				{
				PSEAtomData downCasted_bondDataFirstAtom=(PSEAtomData)bondDataFirstAtom;
				PSEAtomData downCasted_templateFirstAtom=(PSEAtomData)templateFirstAtom;

				if(!downCasted_bondDataFirstAtom.IsHetero && downCasted_templateFirstAtom.IsHetero)
					isFirstHetero=true;
				}

			// remove templateFirstAtom from Sketch perform undo and redo action
			IAction removeAction=new RemoveObjectDataAction(TemplateTool.Sketch,templateFirstAtom);
			undoStack.Push(removeAction.Do());

			// if first atom is hetero alter atom of bondDataFirstAtom according to templateFirstAtom
			if(isFirstHetero)
				{
				IAction alterAtomAction=new AlterObjectDataAction(
					TemplateTool.Sketch,bondDataFirstAtom,templateFirstAtom);
				undoStack.Push(alterAtomAction.Do());
				}

			// check wheather there are heteroatoms and relation to the element carbon
			bool isSecondHetero=false;
			if(bondDataSecondAtom.AtomType==AtomTypes.PSEAtom && templateSecondAtom.AtomType==AtomTypes.PSEAtom)
				{
				PSEAtomData downCasted_bondDataSecondAtom=(PSEAtomData)bondDataSecondAtom;
				PSEAtomData downCasted_templateSecondAtom=(PSEAtomData)templateSecondAtom;

				// The template's heteroatom wins only over a non-hetero sketch atom.
				if(!downCasted_bondDataSecondAtom.IsHetero && downCasted_templateSecondAtom.IsHetero)
					isSecondHetero=true;
				}

			// remove templateSecondAtom from Sketch perform undo and redo action
			removeAction=new RemoveObjectDataAction(TemplateTool.Sketch,templateSecondAtom);
			undoStack.Push(removeAction.Do());

			// if second atom is hetero alter atom of bondDataSecondAtom according to templateSecondAtom
			if(isSecondHetero)
				{
				IAction alterAtomAction=new AlterObjectDataAction(
					TemplateTool.Sketch,bondDataSecondAtom,templateSecondAtom);
				undoStack.Push(alterAtomAction.Do());
				}

			// remove the hot spots of the template
			template.RemoveHotSpots();

			// Pairs are found over the whole sketch. Any pair that would keep a template atom is
			// swapped, so the existing sketch atom survives.
			List<AtomMergePair> list=AtomMerging.GetAtomsToMerge(TemplateTool.Sketch.MainDataObjectContainer,2);
			if(list.Count > 0)
				{
				foreach(AtomMergePair amp in list)
					if(template.Contains(amp.KeepAtom))
						amp.SwapAtoms();

				// perform of merging the atoms of the template and the already existing atoms
				IAction mergeAction=new MergeAtomsAction(TemplateTool.Sketch,list);
				undoStack.Push(mergeAction.Do());
				}

			return TemplateTool.FlatUndoStack(undoStack);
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
			base.CancelOperation ();

			// if not already done due to a mouse drag
			TemplateTool.Editor.Undo();

			// recalculate and update
			TemplateTool.CalculateAndUpdate();
			}
		}
	}
