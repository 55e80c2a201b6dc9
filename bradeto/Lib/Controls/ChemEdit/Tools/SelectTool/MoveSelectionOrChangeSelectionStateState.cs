/*
 * Handles a press inside the current selection. Dragging translates the whole selection and merges
 * its atoms with nearby ones, while a plain click switches between rotating and scaling mode. The
 * drag edits objects directly, one step at a time from lastPos; on release the live offset is
 * reversed and the full move and the merges are replayed as actions for the undo stack. The
 * SelectionAtomMergingPreviewer made in MouseDown is refreshed on each drag step and drawn after
 * the sketch. Selection-changed events stay blocked until MouseUp.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Utils;

using Point = System.Drawing.Point;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	internal class MoveSelectionOrChangeSelectionStateState : AbstractSelectToolState
	{
		#region fields
		private PointF startPos;
		private PointF lastPos;
		private bool movingStarted;
		private SelectionAtomMergingPreviewer atomMergingPreviewer;
		#endregion

		#region constructor/destructor
		public MoveSelectionOrChangeSelectionStateState(SelectTool parent) : base(parent)
		{
		}
		#endregion

		#region overrides
		#region pointer events
		public override void MouseDown (MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);
			// Created on every press, so the drag handlers and PostSketchDraw rely on MouseDown
			// having run first.
			atomMergingPreviewer = new SelectionAtomMergingPreviewer (SelectTool.Editor, SelectTool.Sketch.MainDataObjectContainer, SelectTool.SelectionWithoutFragments, 6.0f);
			SelectTool.AddSelectionChangedEventBlocker ();
			startPos = lp;
			lastPos = lp;
		}
		public override void MouseDrag (MouseEventArgs e, PointF lp)
		{
			base.MouseDrag (e, lp);
			if (OperationCanceled)
				return;
			if (!movingStarted)
			{
				if (MovedFarEnough (new Point (e.X, e.Y)))
				{ 
					MoveBy (lp - startPos);
					atomMergingPreviewer.SetMergePairs ();
					movingStarted = true;
					SelectTool.CalculateAndUpdate ();
				}
			}
			else
			{
				// Moves only by the step since the previous event. Before the threshold lastPos is
				// still updated, but the first move uses lp minus startPos, so the full offset is
				// applied.
				MoveBy (lp - lastPos);
				atomMergingPreviewer.SetMergePairs ();
				SelectTool.CalculateAndUpdate ();
			}
			lastPos = lp;
		}
		public override void MouseUp (MouseEventArgs e, PointF lp)
		{
			base.MouseUp (e, lp);
			if (OperationCanceled)
			{
				// The blocker is removed here because CancelOperation leaves it in place.
				SelectTool.RemoveSelectionChangedEventBlocker ();
				ResetCanceledFlag ();
				return;
			}
			if (movingStarted)
				MoveSelection (lp);
			else
				ChangeSelectionMode ();
			SelectTool.RemoveSelectionChangedEventBlocker ();
			SelectTool.FireSelectionChangedEvent ();
		}
		#endregion

		private void MoveBy(VectorF moveVector)
		{
			TransformationF moveTransform = new TransformationF ();
			moveTransform.Translate (moveVector);
			SelectTool.SelectionWithoutFragments.Transform (moveTransform);
			// The center handle is moved by the same transform, so it keeps following the
			// selection.
			SelectTool.CenterHandlePosition = moveTransform.Transform (SelectTool.CenterHandlePosition);
		}
		private void DoSelectionMovement(VectorF moveVector, Stack<IEnumerable<IAction>> undoStack)
		{
			TransformationF moveTransform = new TransformationF ();
			moveTransform.Translate (moveVector);
			IAction moveSelectionAction = new TransformObjectDataEnumerationAction (SelectTool.Sketch, SelectTool.SelectionWithoutFragments, moveTransform);
			undoStack.Push (moveSelectionAction.Do ());
			SelectTool.CenterHandlePosition = moveTransform.Transform (SelectTool.CenterHandlePosition);
		}
		/// <summary>
		/// For example, with a start of (0,0), a last drag point of (5,3) and a release at (6,3),
		/// MoveBy(-5,-3) restores the original, and the recorded action then translates by (6,3).
		/// </summary>
		private void MoveSelection(PointF lp)
		{
			// restore the original position to prevent a possible move action on screen issue with the last mouse move
			MoveBy (startPos - lastPos);
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>> ();
			// move
			DoSelectionMovement (lp - startPos, undoStack);
			// merge
			DoAtomMerging (undoStack);
			SelectTool.Editor.AddUndoActions (SelectTool.FlatUndoStack (undoStack));
			SelectTool.Editor.FireUserActionPerformedEvent();
			SelectTool.CalculateAndUpdate ();
		}
		public override void PostSketchCalculate()
		{
			base.PostSketchCalculate ();
			// maybe there is nothing selected at the moment, but show it if it is
			SelectTool.CalculateFragments ();
		}
			
		/// <summary>
		/// A click without movement switches Rotating to Scaling, and Scaling to Rotating only when
		/// CanRotateSelection allows it; any other state is left as it is.
		/// </summary>
		private void ChangeSelectionMode()
		{
			switch (SelectTool.SelectionState)
			{
				case SelectTool.SelectionStates.Rotating:
					SelectTool.SelectionState = SelectTool.SelectionStates.Scaling;
					break;
				case SelectTool.SelectionStates.Scaling:
					if (CanRotateSelection ())
						SelectTool.SelectionState = SelectTool.SelectionStates.Rotating;
					break;
			}
			SelectTool.CalculateAndUpdate ();
		}
		/// <summary>
		/// Returns true as soon as one selected object can be rotated. For a non-empty selection
		/// where none can, the flag has been cleared, so the result is false.
		/// </summary>
		private bool CanRotateSelection()
		{
			if (SelectTool.Selection == null || SelectTool.Selection.IsEmpty)
				return false;
			bool allObjectsCanBeRotated = true;
			foreach (AbstractObjectData d in SelectTool.Selection)
			{
				if (d.CanBeRotated)
					return true;
				allObjectsCanBeRotated = false;
			}
			return allObjectsCanBeRotated;
		}

		/// <summary>
		/// Averages the offsets from each kept atom to its target; for example, offsets of (2,0)
		/// and (0,4) give (1,2). DoAtomMerging returns early when there are no pairs, so the
		/// division by Count never gets zero from there.
		/// </summary>
		private VectorF GetMergingMoveVector(List<AtomMergePair> pairs)
		{
			if (pairs == null)
				return VectorF.Null;
			VectorF moveVector = VectorF.Null;
			foreach (AtomMergePair pair in pairs)
				moveVector += pair.TargetPosition - pair.KeepAtom.Position;
			moveVector /= (float)pairs.Count;
			return moveVector;
		}

		private void DoAtomMerging(Stack<IEnumerable<IAction>> undoStack)
		{
			List<AtomMergePair> pairs = atomMergingPreviewer.AtomMergePairs;
			if (pairs.Count == 0)
				return;
			// Pairs must be prepared first, so that KeepAtom and TargetPosition are set before the
			// move vector is averaged.
			PrepareAtomMergingPairs (pairs);
			// move to new position
			DoSelectionMovement (GetMergingMoveVector (pairs), undoStack);
			IAction mergeAction = new MergeAtomsAction (SelectTool.Sketch, pairs);
			undoStack.Push (mergeAction.Do ());
			atomMergingPreviewer.Clear ();
		}

		protected void PrepareAtomMergingPairs(List<AtomMergePair> pairs)
		{
			if (pairs == null)
				return;
			foreach (AtomMergePair pair in pairs)
			{
				// An atom that is in the selection is always kept, and the target is the position
				// of the unselected atom it merges into.
				if (SelectTool.Selection.Contains (pair.RemoveAtom))
					pair.SwapAtoms ();
				pair.TargetPosition = pair.RemoveAtom.Position;
			}
		}

		public override void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
			base.PostSketchDraw(drawGraphics, clipRectangle);
			atomMergingPreviewer.DrawMergeSplines (drawGraphics);
		}

		public override bool CancelAvailable
		{
			get { return !OperationCanceled; }
		}
		public override void CancelOperation()
		{
			base.CancelOperation ();
			// Before the threshold nothing was moved, so there is nothing to restore.
			if (movingStarted)
			{
				MoveBy (startPos - lastPos);
				atomMergingPreviewer.Clear ();
				movingStarted = false;
				SelectTool.CalculateAndUpdate ();
			}
		}
		public override void EditorDeactivated()
		{
			base.EditorDeactivated ();
			// Cancels an ongoing drag when the editor loses activation.
			if (SelectTool.CancelAvailable)
				SelectTool.CancelOperation ();
		}
		#endregion
	}
}
