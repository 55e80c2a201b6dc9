/*
 * Drives the bond tool when a drag starts on empty space, creating a new bond together with two
 * new atoms. While dragging, each change of bond line reverts the previous bond and adds a fresh
 * one through undoable actions. A merge previewer is shown for the two new atoms, which are kept
 * in a container the previewer was given at mouse-down. On mouse-up, a directed drag keeps the
 * last bond and merges its atoms with nearby ones. An undirected press instead creates a bond of
 * standard length at a fixed angle. In both cases the result is recorded as LastOperation.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Graphics = System.Drawing.Graphics;


namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool {
    internal class NewBondEditingState : AbstractBondEditingState, IAddBondState {
        /// <summary>
        /// The same container instance is handed to the merge previewer in MouseDown, then cleared
        /// and refilled with the current bond's two atoms on every rebuild.
        /// </summary>
        private ObjectDataContainer addedObjects = new ObjectDataContainer();
        private PointF start;
        private LineF lastBondLine;
        /// <summary>
        /// Records whether the last drag event produced a bond. MouseUp uses it to choose between
        /// merging that bond and creating a default one.
        /// </summary>
        private bool lastBondWasDirected = false;
        private BondData addedBond;
        private SelectionAtomMergingPreviewer atomMergePreview;
        private BondCreateOperation lastOperation;

        public NewBondEditingState(BondTool bondTool)
            : base(bondTool) {
        }

        public override void MouseDown(MouseEventArgs e, PointF lp) {
            base.MouseDown(e, lp);
            start = lp;
            // A fresh previewer is created for every press, with 2 as its distance argument.
            atomMergePreview = new SelectionAtomMergingPreviewer(BondTool.Editor, BondTool.Sketch.MainDataObjectContainer, addedObjects, 2);
        }

        public override void MouseDrag(MouseEventArgs e, PointF lp) {
            base.MouseDrag(e, lp);
            if (OperationCanceled) {
                return;
            }

            bool directed = IsDirected(start, lp);

            // When the drag is not directed, any bond added by an earlier event is undone. The
            // view is recalculated only if a bond had actually been shown, which avoids redundant
            // redraws.
            if (!directed) {
                UndoLast();
                if (lastBondWasDirected) {
                    BondTool.CalculateAndUpdate();
                }
                lastBondWasDirected = false;
                return;
            }

            lastBondWasDirected = true;

            LineF bondLine = GetBondLine(start, lp);
            // If the computed line equals the previous one, the existing bond is left in place and
            // nothing is rebuilt.
            if (bondLine.Equals(lastBondLine)) {
                return;
            }
            else {
                lastBondLine = bondLine;
            }

            // Reverts the previous drag event's additions first, so only one bond exists in the
            // sketch at a time.
            UndoLast();

            Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();
            addedBond = CreateNewBond(bondLine, undoStack);

            addedObjects.Clear();
            addedObjects.Add(addedBond.FirstAtom);
            addedObjects.Add(addedBond.SecondAtom);

            atomMergePreview.SetMergePairs();


            // The creation is recorded as its own undo entry. MouseUp later folds the merge
            // actions into this same entry.
            BondTool.Editor.AddUndoActions(BondTool.FlatUndoStack(undoStack));
            actionPerformed = true;

            BondTool.CalculateAndUpdate();
        }

        public override void MouseUp(MouseEventArgs e, PointF lp) {
            base.MouseUp(e, lp);
            if (OperationCanceled) {
                ResetCanceledFlag();
                return;
            }

            // Directed case: the bond from the last drag stays. The merge undo actions are
            // combined with the last entry, so a single undo removes both the merge and the bond.
            if (lastBondWasDirected) {
                Stack<IEnumerable<IAction>> moveStack = new Stack<IEnumerable<IAction>>();
                DoAtomMerging(addedBond, moveStack);
                BondTool.Editor.CombineWithLastUndoActions(BondTool.FlatUndoStack(moveStack));
                atomMergePreview.Clear();
            }
            else {
                // The angle is 360 − 30 = 330 degrees, converted to radians and scaled to
                // StandardBondLength. A plain click therefore yields a bond of standard length
                // starting at the press point.
                VectorF v = VectorF.AngleVectorE0(MathRoutines.Deg2Rad(360 - 30));
                v = v.LengthVector(BondTool.BondToolData.StandardBondLength);
                LineF bondLine = new LineF(start, v);

                Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();
                addedBond = CreateNewBond(bondLine, undoStack);
                DoAtomMerging(addedBond, undoStack);

                BondTool.Editor.AddUndoActions(BondTool.FlatUndoStack(undoStack));
            }

            // Both flags are set because this state never reuses an existing atom; every bond it
            // makes comes with two new atoms.
            lastOperation = new BondCreateOperation();
            lastOperation.Atom1Created = true;
            lastOperation.Atom2Created = true;
            lastOperation.NewBond = addedBond;
            atomMergePreview = null;
            BondTool.CalculateAndUpdate();
            BondTool.Editor.FireUserActionPerformedEvent();
        }

        public override bool CancelAvailable {
            get {
                return !OperationCanceled;
            }
        }

        /// <summary>
        /// Drops the merge preview and reverts the current bond. It dereferences atomMergePreview,
        /// so it relies on being called between MouseDown and MouseUp.
        /// </summary>
        public override void CancelOperation() {
            base.CancelOperation();
            ObjectDataContainer cont = ParentTool.Sketch.MainDataObjectContainer;
            atomMergePreview.Clear();
            atomMergePreview = null;
            UndoLast();
            BondTool.CalculateAndUpdate();
        }

        private BondData CreateNewBond(LineF bondLine, Stack<IEnumerable<IAction>> undoStack) {
            // The standard atom and bond data are cloned, so the tool's template objects
            // themselves are never inserted into the sketch.
            AbstractAtomBaseData startAtom = (AbstractAtomBaseData) BondTool.BondToolData.StandardAtomData.Clone();
            startAtom.Position = bondLine.P1;

            AbstractAtomBaseData endAtom = (AbstractAtomBaseData) BondTool.BondToolData.StandardAtomData.Clone();
            endAtom.Position = bondLine.P2;

            BondData newBond = (BondData) BondTool.BondToolData.StandardBondData.Clone();

            IAction addAction1 = new AddObjectDataAction(BondTool.Sketch, startAtom);
            IAction addAction2 = new AddObjectDataAction(BondTool.Sketch, endAtom);
            IAction addAction3 = new AddBondDataAction(BondTool.Sketch, newBond, startAtom, endAtom);

            // Each Do returns its undo actions. The two atoms are added before the bond, because
            // the bond action refers to both atoms.
            undoStack.Push(addAction1.Do());
            undoStack.Push(addAction2.Do());
            undoStack.Push(addAction3.Do());

            return newBond;
        }

        public override void PostSketchDraw(Graphics g, Rectangle clipRect) {
            base.PostSketchDraw(g, clipRect);

            // The previewer is null outside a press, since MouseUp sets it to null.
            if (atomMergePreview != null) {
                atomMergePreview.DrawMergeSplines(g);
            }
        }

        BondCreateOperation IAddBondState.LastOperation {
            get {
                return lastOperation;
            }
        }
    }
}
