/*
 * Handles a press on a selection handle. Dragging moves that one handle of the highlighted object,
 * while a release without dragging, with Shift or Control held, removes the object from the
 * selection. MouseDown must run first, because it captures the object, the handle index and the
 * start positions that the other events read. While dragging, the handle is set directly and the
 * merge preview is refreshed; on release it is put back and the move, plus any atom merge, is
 * redone through actions so that it can be undone.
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
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	internal class MoveHandleOrDeselectObjectState : AbstractSelectToolState
	{
		#region fields
		private AbstractObjectData objectToMove;
		private int handleIndexToMove;
		private bool movingStarted;
		private PointF orgHandlePos;
		private PointF startPos;
		private SelectionAtomMergingPreviewer atomMergingPreviewer;
		#endregion

		#region constructor/destructor
		public MoveHandleOrDeselectObjectState(SelectTool parent) : base(parent)
		{
		}
		#endregion

		#region overrides
		#region pointer events
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);
			// Requires a highlighted handle object, because GetHandlePosition is called on it
			// straight away.
			objectToMove = SelectTool.HandleHighlightObject;
			handleIndexToMove = SelectTool.HandleHighlightIndex;
			orgHandlePos = objectToMove.GetHandlePosition (handleIndexToMove);
			startPos = lp;
			ActivateAtomMerging ();
			// Paired with RemoveSelectionChangedEventBlocker in MouseUp or in CancelOperation.
			SelectTool.AddSelectionChangedEventBlocker ();
		}
		public override void MouseDrag(MouseEventArgs e, PointF lp)
		{
			base.MouseDrag (e, lp);
			if (OperationCanceled)
				return;
			// Until MovedFarEnough reports true, the press still counts as a click and nothing
			// moves.
			if (!movingStarted)
			{
				if (MovedFarEnough (new Point (e.X, e.Y)))
				{
					// The position is computed from the original handle position plus the total
					// pointer offset, not step by step. For example, a handle at (10,10), a start
					// at (0,0) and the pointer at (4,-2) give (14,8).
					MoveTo (orgHandlePos + (lp - startPos));
					movingStarted = true;
					PreviewAtomMerging ();
					SelectTool.CalculateAndUpdate ();
				}
			}
			else
			{
				MoveTo (orgHandlePos + (lp - startPos));
				PreviewAtomMerging ();
				SelectTool.CalculateAndUpdate ();
			}
		}
		public override void MouseUp(MouseEventArgs e, PointF lp)
		{
			base.MouseUp (e, lp);
			if (OperationCanceled)
			{
				ResetCanceledFlag ();
				return;
			}
			SelectTool.RemoveSelectionChangedEventBlocker ();
			if (!movingStarted)
			{
				// Only exactly Shift or exactly Control matches; Shift and Control held together
				// do not deselect.
				if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
					RemoveObjectFromSelection ();
				return;
			}
			MoveHandle (lp);
		}
		#endregion

		public override bool CancelAvailable
		{
			get { return !OperationCanceled; }
		}
		/// <summary>
		/// Puts the handle back where it was at MouseDown. The drag was applied directly rather
		/// than through actions, so no undo entry needs removing.
		/// </summary>
		public override void CancelOperation()
		{
			MoveTo (orgHandlePos);
			SelectTool.RemoveSelectionChangedEventBlocker ();
			SelectTool.CalculateAndUpdate ();
		}

		private void RemoveObjectFromSelection()
		{
			SelectTool.RemoveObjectFromSelection (objectToMove);
			SelectTool.HandleHighlightObject = null;
			SelectTool.HandleHighlightIndex = 0;
			SelectTool.CalculateAndUpdate ();
		}

		private void MoveHandle(PointF lp)
		{
			// Rewinds the live drag first, so that MoveObjectDataHandleAction starts from the
			// original state and its undo returns the handle there.
			MoveTo (orgHandlePos);
			Stack<IEnumerable<IAction>> executedActions = new Stack<IEnumerable<IAction>> ();
			IAction moveAction;
			PointF destination = orgHandlePos + (lp - startPos);

			moveAction = new MoveObjectDataHandleAction (SelectTool.Sketch, objectToMove, handleIndexToMove, destination);
			executedActions.Push (moveAction.Do ());
			// Merge pairs are recomputed at the final position, and the merge action runs after
			// the move action.
			if (atomMergingPreviewer != null)
			{
				atomMergingPreviewer.SetMergePairs ();
				List<AtomMergePair> pairs = atomMergingPreviewer.AtomMergePairs;
				PrepareAtomMergingPairs (pairs);
				moveAction = new MergeAtomsAction (SelectTool.Sketch, pairs);
				executedActions.Push (moveAction.Do ());
				atomMergingPreviewer.Clear ();
			}
			SelectTool.Editor.AddUndoActions (SelectTool.FlatUndoStack (executedActions));
			SelectTool.Editor.FireUserActionPerformedEvent();
			SelectTool.CalculateAndUpdate ();
		}

		private void MoveTo(PointF destination)
		{
			objectToMove.SetHandlePosition (handleIndexToMove, destination);
		}

		private void ActivateAtomMerging ()
		{
			// Only atoms and bonds get a previewer; for any other object it stays null and merging
			// is skipped. A bond contributes its two atoms as the moving set.
			if (objectToMove.MainObjectType == MainObjectTypes.Atom ||
				objectToMove.MainObjectType == MainObjectTypes.Bond)
			{
				ObjectDataContainer selectionWithoutFragments = new ObjectDataContainer ();
				if (objectToMove.MainObjectType == MainObjectTypes.Atom)
					selectionWithoutFragments.Add (objectToMove);
				else if (objectToMove.MainObjectType == MainObjectTypes.Bond)
				{
					BondData b = objectToMove as BondData;
					selectionWithoutFragments.Add (b.FirstAtom);
					selectionWithoutFragments.Add (b.SecondAtom);
				}
				atomMergingPreviewer = new SelectionAtomMergingPreviewer (SelectTool.Editor, SelectTool.Sketch.MainDataObjectContainer, selectionWithoutFragments, 6.0f);
			}
		}
		private void PrepareAtomMergingPairs(List<AtomMergePair> pairs)
		{
			switch (objectToMove.MainObjectType)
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
			AbstractAtomBaseData m = objectToMove as AbstractAtomBaseData;
			foreach (AtomMergePair pair in pairs)
			{
				// The dragged atom is made the kept one, and the target becomes the position of
				// the atom that will be removed.
				if (pair.RemoveAtom == m)
					pair.SwapAtoms ();
				pair.TargetPosition = pair.RemoveAtom.Position;
			}
		}
		private void PrepareAtomMergingPairsBond(List<AtomMergePair> pairs)
		{
			if (pairs == null)
				return;
			BondData b = objectToMove as BondData;
			foreach (AtomMergePair pair in pairs)
			{
				// The same rule applies to a bond: either of its atoms is kept over the atom it
				// meets.
				if (pair.RemoveAtom == b.FirstAtom || pair.RemoveAtom == b.SecondAtom)
					pair.SwapAtoms ();
				pair.TargetPosition = pair.RemoveAtom.Position;
			}
		}
		private void PreviewAtomMerging()
		{
			if (atomMergingPreviewer != null)
				atomMergingPreviewer.SetMergePairs();
		}

		public override void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
			base.PostSketchDraw(drawGraphics, clipRectangle);
			if (atomMergingPreviewer != null)
				atomMergingPreviewer.DrawMergeSplines (drawGraphics);
		}

		public override void EditorDeactivated()
		{
			base.EditorDeactivated ();
			// Losing the editor in the middle of a drag cancels the operation, so the handle is
			// restored.
			if (SelectTool.CancelAvailable)
				SelectTool.CancelOperation ();
		}
		#endregion
	}
}
