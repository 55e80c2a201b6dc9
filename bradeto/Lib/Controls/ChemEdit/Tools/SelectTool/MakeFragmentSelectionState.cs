/*
 * Handles a press on a highlighted fragment in the select tool. Shift-press adds the fragment to
 * the selection and finishes the state at once. A plain click with no movement replaces the
 * selection with the fragment. Once the cursor passes the movement threshold, a drag moves the
 * fragment directly while previewing which atoms would merge. On release, that live offset is
 * reversed and applied again as undoable actions, followed by any atom merge. Cancelling after
 * movement puts the fragment back. After each sketch calculation, a translucent box is drawn over
 * the fragment along with the merge preview.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	internal class MakeFragmentSelectionState : AbstractSelectToolState
	{
		public MakeFragmentSelectionState(SelectTool parent) : base(parent) { }

		#region Fields

		/// <summary>
		/// Objects being moved or selected. The reference is taken from the highlighted fragment on
		/// press and cleared after a completed move.
		/// </summary>
		private ObjectDataContainer fragment;

		/// <summary>
		/// Set by a Shift-press or by cancelling after movement. Once set, later drag and release
		/// events do nothing.
		/// </summary>
		private bool finished;

		private PointF startPos;

		/// <summary>
		/// Logical point of the last applied drag step. The difference between it and startPos is
		/// the offset applied so far without undo.
		/// </summary>
		private PointF lastPos;

		private bool movingStarted;

		private SelectionAtomMergingPreviewer atomMergingPreviewer;

		#endregion Fields

		#region Public methods

		#region Mouse operations

		#region MouseDown

		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown(e, lp);
			startPos = lp;
			lastPos = lp;
			// The container has to be captured before the highlighted fragment is cleared on the
			// next line.
			fragment = SelectTool.HighlightedFragment.Container;
			SelectTool.ClearHighlightedFragment();

			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				AddToSelection();
				finished = true;
				SelectTool.FireSelectionChangedEvent();
			}
			// The previewer is created even on the Shift path, because PostSketchDraw draws its
			// splines unconditionally.
			atomMergingPreviewer = new SelectionAtomMergingPreviewer(SelectTool.Editor, SelectTool.Sketch.MainDataObjectContainer, fragment,
					6f);
			SelectTool.CalculateAndUpdate();
		}

		#endregion MouseDown

		#region MouseDrag

		public override void MouseDrag(MouseEventArgs e, PointF lp)
		{
			base.MouseDrag(e, lp);
			if ((finished) || (OperationCanceled))
				return;

			if (!movingStarted)
			{
				// The threshold is checked in device coordinates. The first move applies the whole
				// offset from startPos, so the fragment catches up with the cursor.
				if (MovedFarEnough(new System.Drawing.Point(e.X, e.Y)))
				{
					MoveBy(lp - startPos);
					atomMergingPreviewer.SetMergePairs();
					movingStarted = true;
					SelectTool.Editor.Cursor = Cursors.SizeAll;
				}
			}
			else
			{
				MoveBy(lp - lastPos);
				atomMergingPreviewer.SetMergePairs();
			}

			SelectTool.CalculateAndUpdate();
			// Later drag steps move by the difference from this point only. Moving from (3,0) to
			// (5,1) applies (2,1).
			lastPos = lp;
		}

		#endregion MouseDrag

		#region MouseUp

		public override void MouseUp(MouseEventArgs e, PointF lp)
		{
			base.MouseUp(e, lp);
			SelectTool.Editor.Cursor = Cursors.Arrow;
			if (finished)
				return;

			// A cancel without movement reaches this point. Clearing the flag and the box here
			// ends the state without changing the sketch.
			if (OperationCanceled)
			{
				ResetCanceledFlag();
				InvalidateFragment();
				frag = null;
				return;
			}

			if (movingStarted)
				MoveFragment(lp);
			else
			{
				CreateNewSelection();
				SelectTool.FireSelectionChangedEvent();
			}
			SelectTool.Calculate();
		}

		#endregion MouseUp

		#endregion Mouse operations

		#endregion Public methods

		#region Private methods

		#region Fragment moving

		private void MoveBy(VectorF moveVector)
		{
			TransformationF tr = new TransformationF();
			tr.Translate(moveVector);
			fragment.Transform(tr);
		}

		private void DoFragmentMovement(VectorF moveVector, Stack<IEnumerable<IAction>> undoStack)
		{
			TransformationF tr = new TransformationF();
			tr.Translate(moveVector);
			IAction action = new TransformObjectDataEnumerationAction(SelectTool.Sketch, fragment, tr);
			undoStack.Push(action.Do());
		}

		private void MoveFragment(PointF lp)
		{
			// Reverses the live, non-undoable drag offset. With start (0,0) and last (10,5), this
			// moves by (-10,-5), so the undoable action that follows works from the original
			// position.
			MoveBy(startPos - lastPos);
			// Collects the results of each action in order so they can be flattened into a single
			// undo step.
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();
			DoFragmentMovement(lp - startPos, undoStack);
			DoAtomMerging(undoStack);
			SelectTool.Editor.AddUndoActions(SelectTool.FlatUndoStack(undoStack));
			SelectTool.Editor.FireUserActionPerformedEvent();
			fragment = null;
		}

		#endregion Fragment moving

		#region Selection

		private void AddToSelection()
		{
			if (SelectTool.SelectionActive)
			{
				SelectTool.AddObjectsToSelection(fragment);
				return;
			}
			CreateNewSelection();
		}

		private void CreateNewSelection()
		{
			SelectTool.CreateSelection(fragment);
		}

		#endregion Selection

		#region Atom merging

		/// <summary>
		/// Averages, over all pairs, the offset from each kept atom to its target. Offsets (2,0)
		/// and (0,2) give (1,1). DoAtomMerging only calls this when the list is non-empty.
		/// </summary>
		private VectorF GetMergingMoveVector(List<AtomMergePair> pairs)
		{
			if (pairs == null)
				return VectorF.Null;
			VectorF res = VectorF.Null;
			foreach (AtomMergePair p in pairs)
				res += p.TargetPosition - p.KeepAtom.Position;
			res /= pairs.Count;
			return res;
		}

		private void DoAtomMerging(Stack<IEnumerable<IAction>> undoStack)
		{
			List<AtomMergePair> pairs = atomMergingPreviewer.AtomMergePairs;
			// Merging shifts the fragment by the average offset and then merges the pairs. Both
			// results go on the same undo stack as the move.
			if (pairs.Count > 0)
			{
				PrepareAtomMergingPairs(pairs);
				DoFragmentMovement(GetMergingMoveVector(pairs), undoStack);
				IAction mergeAction = new MergeAtomsAction(SelectTool.Sketch, pairs);
				undoStack.Push(mergeAction.Do());
				atomMergingPreviewer.Clear();
			}
		}

		/// <summary>
		/// Swaps a pair whose atom to remove lies in the moved fragment, so the fragment's atom is
		/// kept and the stationary atom is removed. The target becomes the removed atom's position.
		/// </summary>
		protected void PrepareAtomMergingPairs(List<AtomMergePair> pairs)
		{
			if (pairs == null)
				return;
			foreach (AtomMergePair p in pairs)
			{
				if (fragment.Contains(p.RemoveAtom))
					p.SwapAtoms();
				p.TargetPosition = p.RemoveAtom.Position;
			}
		}
		#endregion Atom merging

		#region Fragment highlighting
		private SelectTool.FragmentObject frag;

		/// <summary>
		/// Repaints the fragment's visual rectangle enlarged by 10, so the area of the drawn box is
		/// refreshed.
		/// </summary>
		private void InvalidateFragment()
		{
			if (frag != null)
			{
				Rectangle r = (Rectangle)frag.VisualRectangle.Clone();
				r.Inflate(10f);
				SelectTool.Editor.Invalidate(r);
			}
		}
		#endregion Fragment highlighting

		#endregion Private methods

		#region Public methods

		#region Post sketch drawing

		/// <summary>
		/// Invalidates the old box, rebuilds it from the fragment's current place and invalidates
		/// again, so both the old and new areas are repainted.
		/// </summary>
		public override void PostSketchCalculate()
		{
			base.PostSketchCalculate();
			SelectTool.CalculateFragments(fragment);
			InvalidateFragment();
			if (finished)
			{
				frag = null;
				return;
			}
			if (fragment != null)
				frag = new SelectTool.FragmentObject(fragment, SelectTool.Sketch);
			else frag = null;
			InvalidateFragment();
		}

		public override void PostSketchDraw(System.Drawing.Graphics drawGraphics, Rectangle clipRectangle)
		{
			base.PostSketchDraw(drawGraphics, clipRectangle);
			if (frag != null)
			{
				Rectangle r = (Rectangle)frag.VisualRectangle.Clone();
				r.Inflate(SelectTool.Editor.EditConfiguration.SelectionGap);
				// An alpha of 128 draws the selection colour half-transparent over the fragment.
				System.Drawing.Color color = System.Drawing.Color.FromArgb(128, SelectTool.Editor.EditConfiguration.SelectionColor);
				drawGraphics.FillRectangle(new System.Drawing.SolidBrush(color), r.DrawingRectangleF);
			}
		    atomMergingPreviewer.DrawMergeSplines(drawGraphics);
		}
		#endregion Post sketch drawing

		#region State properties

		public override bool CancelAvailable
		{
			get
			{
				return (!OperationCanceled && !finished);
			}
		}

		#endregion State properties

		#region CancelOperation

		public override void CancelOperation()
		{
			base.CancelOperation();
			// Only a started move needs undoing here. A cancel before movement is handled on mouse
			// up through the cancelled flag.
			if (movingStarted)
			{
				finished = true;
				MoveBy(startPos - lastPos);
				atomMergingPreviewer.Clear();
				SelectTool.CalculateAndUpdate();
			}
		}

		#endregion CancelOperation

		#region EditorDeactivated

		public override void EditorDeactivated()
		{
			base.EditorDeactivated();
			// A pending move or selection is cancelled when the editor loses activation, so no
			// live offset is left applied.
			if (SelectTool.CancelAvailable)
				SelectTool.CancelOperation();
		}

		#endregion EditorDeactivated

		#endregion Public methods
	}
}
