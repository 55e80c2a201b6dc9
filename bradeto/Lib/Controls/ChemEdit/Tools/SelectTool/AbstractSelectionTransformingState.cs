/*
 * Base for select-tool states that move the selection by a transformation a subclass derives from
 * the mouse position. During a drag the selection is changed directly, outside the undo history:
 * each drag event first reverts the previous transformation with its inverse, then applies a fresh
 * one. The final transformation is applied on mouse-up as an undoable action, followed by merging
 * of atoms that end close to unselected ones. Selection-changed events and handle drawing are
 * blocked from MouseDown until MouseUp or CancelOperation.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Graphics = System.Drawing.Graphics;


namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool {
    internal abstract class AbstractSelectionTransformingState : AbstractSelectToolState {
        private PointF lastMousePosition;

        /// <summary>
        /// Holds the transformation currently applied to the selection but not recorded for undo.
        /// It is null when none is applied.
        /// </summary>
        private TransformationF lastTransformation;
        private SelectionAtomMergingPreviewer atomMergePreviewer;

        protected AbstractSelectionTransformingState(SelectTool selectTool)
            : base(selectTool) {
        }

        /// <summary>
        /// Should return the whole transformation from the press state to mousePos. Returning null
        /// means nothing is applied for that position.
        /// </summary>
        protected abstract TransformationF GetTransformation(PointF mousePos);

        protected PointF LastMousePosition {
            get {
                return lastMousePosition;
            }
        }

        public override void MouseDown(MouseEventArgs e, PointF lp) {
            base.MouseDown(e, lp);

            // Runs before lastMousePosition is updated, so LastMousePosition still holds the
            // previous gesture's value during Initialize.
            Initialize(lp);

            atomMergePreviewer = new SelectionAtomMergingPreviewer(SelectTool.Editor, SelectTool.Sketch.MainDataObjectContainer, SelectTool.SelectionWithoutFragments, MergeMaxDistance);

            // The blocker added here is removed in MouseUp or in CancelOperation. A canceled
            // MouseUp returns early because CancelOperation has already removed it.
            SelectTool.AddSelectionChangedEventBlocker();
            SelectTool.BlockHandleDrawing = true;
            SelectTool.CalculateAndUpdate();

            lastMousePosition = lp;
        }

        public override void MouseDrag(MouseEventArgs e, PointF lp) {
            base.MouseDrag(e, lp);
            if (OperationCanceled) {
                return;
            }
            // Reverting before reapplying keeps transformations from compounding. If
            // GetTransformation gives a shift of 5 and then 8, the selection ends 8 from its
            // start, not 13.
            UndoLastTransformation();
            PerformNewTransformation(lp);
            SelectTool.CalculateAndUpdate();

            lastMousePosition = lp;
        }

        public override void MouseUp(MouseEventArgs e, PointF lp) {
            base.MouseUp(e, lp);
            if (OperationCanceled) {
                ResetCanceledFlag();
                return;
            }

            // The preview transformation is reverted so the final one is applied only once,
            // through the recorded action.
            UndoLastTransformation();
            PerformFinalTransformation(lp);

            SelectTool.RemoveSelectionChangedEventBlocker();
            SelectTool.BlockHandleDrawing = false;
            SelectTool.CalculateAndUpdate();

            SelectTool.FireSelectionChangedEvent();
        }

        protected TransformationF LastTransformation {
            get {
                return lastTransformation;
            }
        }

        protected virtual void Initialize(PointF mousePos) {
        }

        /// <summary>
        /// If the selection container is null, lastTransformation is left as it is.
        /// </summary>
        private void UndoLastTransformation() {
            if (lastTransformation != null) {
                ObjectDataContainer cont = SelectTool.SelectionWithoutFragments;
                if (cont == null) {
                    return;
                }
                cont.Transform(lastTransformation.Inverse);
                lastTransformation = null;
            }
        }

        private void PerformNewTransformation(PointF mousePos) {
            TransformationF transform = GetTransformation(mousePos);
            if (transform != null) {
                SelectTool.SelectionWithoutFragments.Transform(transform);

                atomMergePreviewer.SetMergePairs();
                SelectTool.CalculateAndUpdate();
                lastTransformation = transform;
            }
        }

        private void PerformFinalTransformation(PointF mousePos) {
            TransformationF transform = GetTransformation(mousePos);
            if (transform != null) {
                IAction action;
                Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

                action = new TransformObjectDataEnumerationAction(SelectTool.Sketch, SelectTool.SelectionWithoutFragments, transform);
                undoStack.Push(action.Do());

                // The centre handle is moved by the same transformation so it stays aligned with
                // the selection.
                SelectTool.CenterHandlePosition = transform.Transform(SelectTool.CenterHandlePosition);

                atomMergePreviewer.SetMergePairs();
                List<AtomMergePair> atomMergePairs = atomMergePreviewer.AtomMergePairs;
                // A merge action is added only when pairs were found. Either way, the transform
                // and any merge go into one undo entry.
                if (atomMergePairs.Count > 0) {
                    PrepareAtomMergingPairs(atomMergePairs);
                    action = new MergeAtomsAction(SelectTool.Sketch, atomMergePairs);
                    undoStack.Push(action.Do());
                }
                atomMergePreviewer.Clear();

                SelectTool.Editor.AddUndoActions(SelectTool.FlatUndoStack(undoStack));
                SelectTool.Editor.FireUserActionPerformedEvent();
            }
        }

        /// <summary>
        /// Default merge distance; subclasses may override it.
        /// </summary>
        protected virtual float MergeMaxDistance {
            get {
                return 2;
            }
        }

        /// <summary>
        /// When a pair's RemoveAtom is in the selection, the pair is swapped. TargetPosition is
        /// then set to the position of whichever atom is RemoveAtom after that step.
        /// </summary>
        protected void PrepareAtomMergingPairs(List<AtomMergePair> pairs) {
            foreach (AtomMergePair pair in pairs) {
                if (SelectTool.Selection.Contains(pair.RemoveAtom)) {
                    pair.SwapAtoms();
                }
                pair.TargetPosition = pair.RemoveAtom.Position;
            }
        }

        public override void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle) {
            base.PostSketchDraw(drawGraphics, clipRectangle);
            atomMergePreviewer.DrawMergeSplines(drawGraphics);
        }

        public override bool CancelAvailable {
            get {
                return !OperationCanceled;
            }
        }

        /// <summary>
        /// Reverts the uncommitted transformation, clears the merge preview and restores handle
        /// drawing. It then removes the blocker and fires the selection-changed event, because
        /// events were suppressed during the drag.
        /// </summary>
        public override void CancelOperation() {
            base.CancelOperation();
            UndoLastTransformation();
            atomMergePreviewer.Clear();
            SelectTool.BlockHandleDrawing = false;
            SelectTool.CalculateAndUpdate();
            SelectTool.RemoveSelectionChangedEventBlocker();
            SelectTool.FireSelectionChangedEvent();
        }

        /// <summary>
        /// Fragments are recalculated after every sketch calculation.
        /// </summary>
        public override void PostSketchCalculate() {
            base.PostSketchCalculate();
            SelectTool.CalculateFragments();
        }
    }
}
