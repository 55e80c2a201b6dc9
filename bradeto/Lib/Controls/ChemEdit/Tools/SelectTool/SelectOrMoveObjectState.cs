/*
 * Handles a press on a single highlighted object. A click selects it, adding it to the selection
 * with exactly Shift or exactly Control held and otherwise replacing the selection, while a drag
 * moves only that object. A bond is moved by moving its two atoms. The drag edits objects
 * directly, one step at a time; on release the live offset is reversed and the move plus any atom
 * merge is replayed through actions for undo. Atom merging is set up only for atoms and bonds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Utils;

using Point = System.Drawing.Point;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	internal class SelectOrMoveObjectState : AbstractSelectToolState
	{
		#region fields
		private AbstractObjectData dataObject;
		private PointF start;
		private PointF lastPos;
		private bool movingStarted;
		private SelectionAtomMergingPreviewer atomMergingPreviewer;
		#endregion

		#region constructor/destructor
		public SelectOrMoveObjectState(SelectTool parent) : base(parent)
		{
		}
		#endregion

		#region overrides
		#region pointer events
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);
			// Requires a highlight, because ActivateAtomMerging reads its MainObjectType next.
			dataObject = SelectTool.Highlight;
			ActivateAtomMerging ();
			start = lp;
			lastPos = lp;
		}
		public override void MouseDrag(MouseEventArgs e, PointF lp)
		{
			base.MouseDrag (e, lp);
			if (OperationCanceled)
				return;
			if (!movingStarted)
			{
				if (MovedFarEnough (new Point (e.X, e.Y)))
				{
					// The first step applies the full offset from the press, since lastPos is
					// still updated while the pointer stays below the threshold.
					MoveObjectBy (lp - start);
					movingStarted = true;
					if (atomMergingPreviewer != null)
						atomMergingPreviewer.SetMergePairs ();
					SelectTool.CalculateAndUpdate ();
				}
			}
			else
			{
				MoveObjectBy (lp - lastPos);
				if (atomMergingPreviewer != null)
					atomMergingPreviewer.SetMergePairs ();
				SelectTool.CalculateAndUpdate ();
			}
			lastPos = lp;
		}
		public override void MouseUp(MouseEventArgs e, PointF lp)
		{
			base.MouseUp (e, lp);
			if (OperationCanceled)
			{
				ResetCanceledFlag ();
				return;
			}
			if (!movingStarted)
			{
				if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
					AddObjectToSelection ();
				else
					CreateNewSelectionWithObject ();
				SelectTool.Highlight = null;
				SelectTool.CalculateAndUpdate ();
			}
			else
			{
				MoveObject (lp);
				// Fired here rather than in MoveObject, which only records the undo actions.
				SelectTool.Editor.FireUserActionPerformedEvent ();
				SelectTool.CalculateAndUpdate ();
			}
		}
		#endregion

		private void AddObjectToSelection ()
		{
			// When no selection is active, a Shift or Control click falls back to a new
			// single-element selection.
			if (SelectTool.SelectionActive)
				SelectTool.AddObjectToSelection (dataObject);
			else
				CreateNewSelectionWithObject ();
		}
		private void CreateNewSelectionWithObject ()
		{
			SelectTool.CreateSelectionSingleElement (dataObject);
		}

		private void ActivateAtomMerging ()
		{
			if (dataObject.MainObjectType == MainObjectTypes.Atom ||
				dataObject.MainObjectType == MainObjectTypes.Bond)
			{
				// The moving set for the previewer is the atom itself or a bond's two atoms; other
				// object types leave the previewer null.
				ObjectDataContainer selectionWithoutFragments = new ObjectDataContainer ();
				if (dataObject.MainObjectType == MainObjectTypes.Atom)
					selectionWithoutFragments.Add (dataObject);
				else if (dataObject.MainObjectType == MainObjectTypes.Bond)
				{
					BondData b = dataObject as BondData;
					selectionWithoutFragments.Add (b.FirstAtom);
					selectionWithoutFragments.Add (b.SecondAtom);
				}
				atomMergingPreviewer = new SelectionAtomMergingPreviewer (SelectTool.Editor, SelectTool.Sketch.MainDataObjectContainer, selectionWithoutFragments, 6.0f);
			}
		}
		private void PrepareAtomMergingPairs(List<AtomMergePair> pairs)
		{
			switch (dataObject.MainObjectType)
			{
				case MainObjectTypes.Atom:
					PrepareAtomMergingPairsAtom (pairs);
					break;
				case MainObjectTypes.Bond:
					PrepareAtomMergingPairsBond (pairs);
					break;
			}
		}
		private void PrepareAtomMergingPairsAtom(List<AtomMergePair> pairs)
		{
			if (pairs == null)
				return;
			AbstractAtomBaseData m = dataObject as AbstractAtomBaseData;
			foreach (AtomMergePair pair in pairs)
			{
				// The dragged atom is kept, and the target is set to the position of the atom it
				// merges with.
				if (pair.RemoveAtom == m)
					pair.SwapAtoms ();
				pair.TargetPosition = pair.RemoveAtom.Position;
			}
		}
		private void PrepareAtomMergingPairsBond(List<AtomMergePair> pairs)
		{
			if (pairs == null)
				return;
			BondData b = dataObject as BondData;
			foreach (AtomMergePair pair in pairs)
			{
				// Either bond atom is kept in preference to the atom it meets.
				if (pair.RemoveAtom == b.FirstAtom || pair.RemoveAtom == b.SecondAtom)
					pair.SwapAtoms ();
				pair.TargetPosition = pair.RemoveAtom.Position;
			}
		}

		public override void PostSketchDraw(Graphics drawGraphics, Shapes.Rectangle clipRectangle)
		{
			base.PostSketchDraw (drawGraphics, clipRectangle);
			if (atomMergingPreviewer != null)
				atomMergingPreviewer.DrawMergeSplines (drawGraphics);
		}

		private void MoveObjectBy(VectorF v)
		{
			TransformationF transformation = new TransformationF ();
			transformation.Translate (v);
			// A bond is moved through its two atoms instead of through its own Transform.
			if (dataObject is BondData)
			{
				BondData b = dataObject as BondData;
				b.FirstAtom.Transform (transformation);
				b.SecondAtom.Transform (transformation);
			}
			else
				dataObject.Transform (transformation);
		}
		private void MoveObject(PointF lp)
		{
			// Rewinds the live drag so the recorded actions start from the original state. For
			// example, with a start of (2,2), a lastPos of (7,2) and a release at (8,3), the
			// rewind is by (-5,0) and the action then translates by (6,1).
			MoveObjectBy (start - lastPos);
			Stack<IEnumerable<IAction>> executedActions = new Stack<IEnumerable<IAction>> ();
			TransformationF transformation = new TransformationF ();
			transformation.Translate (lp - start);
			IAction moveAction;
			if (dataObject is BondData)
			{
				BondData b = dataObject as BondData;
				// Bonds use TransformBondDataAction, which matches how MoveObjectBy moves them
				// through their atoms.
				moveAction = new TransformBondDataAction (SelectTool.Sketch, b, transformation);
			}
			else
				moveAction = new TransformObjectDataAction (SelectTool.Sketch, dataObject, transformation);
			executedActions.Push (moveAction.Do ());
			if (atomMergingPreviewer != null)
			{
				// Pairs are recomputed at the final position before they are prepared and merged.
				atomMergingPreviewer.SetMergePairs ();
				List<AtomMergePair> pairs = atomMergingPreviewer.AtomMergePairs;
				PrepareAtomMergingPairs (pairs);
				IAction mergeAction = new MergeAtomsAction (SelectTool.Sketch, pairs);
				executedActions.Push (mergeAction.Do ());
				atomMergingPreviewer.Clear ();
			}
			SelectTool.Editor.AddUndoActions (SelectTool.FlatUndoStack (executedActions));
		}

		/// <summary>
		/// True until the operation has been cancelled once; MouseUp clears the flag again.
		/// </summary>
		public override bool CancelAvailable
		{
			get { return !OperationCanceled; }
		}
		public override void CancelOperation()
		{
			base.CancelOperation ();
			// Only a started drag changed the geometry, so a cancelled click just leads to a
			// recalculation and redraw.
			if (movingStarted)
			{
				MoveObjectBy (start - lastPos);
				movingStarted = false;
			}
			SelectTool.CalculateAndUpdate ();
		}

		public override void PostSketchCalculate()
		{
			base.PostSketchCalculate ();
			// maybe there is nothing selected at the moment, but show it if it is
			SelectTool.CalculateFragments ();
		}
		public override void EditorDeactivated()
		{
			base.EditorDeactivated ();
			// Cancels an ongoing drag when the editor loses activation, so the object goes back to
			// where it was.
			if (SelectTool.CancelAvailable)
				SelectTool.CancelOperation ();
		}
		#endregion	
	}
}
