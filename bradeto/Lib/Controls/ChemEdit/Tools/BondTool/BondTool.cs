/*
 * Bond drawing tool. It tracks the atom or bond under the pointer and, on mouse down, picks one of
 * three editing states: a new bond over empty space, a bond appended to an atom, or a change to an
 * existing bond. Drag, up, drawing and cancel calls are forwarded to that state, which lives only
 * from mouse down to mouse up. On mouse up the tool keeps the bond-creation operation of add-type
 * states. That kept operation later decides which atom is offered for atom typing, preferring an
 * atom the last bond created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool
{
    internal class BondTool : AbstractHighlightingTool
    {
        /// <summary>
        /// Null outside a press, and also during a press that began over an object that is neither
        /// atom nor bond.
        /// </summary>
        private AbstractBondEditingState bondEditingState;

        /// <summary>
        /// Outlives the editing state and is read by GetAtomsForAtomTyping. It is replaced only
        /// after add-type states, so other presses keep the previous value.
        /// </summary>
        private BondCreateOperation lastAddOperation;


        //----------------------


        public BondTool(IEditor editor) : base(editor)
        {
            this.ToolData = new BondToolData();
        }

        public override Tools ToolType => Tools.BondTool;

        internal BondToolData BondToolData => (BondToolData) ToolData;


        public override void MouseMove(MouseEventArgs e, PointF lp)
        {
            base.MouseMove(e, lp);

            SetHighlighting(lp);
            CalculateAndUpdate();
        }

        public override void MouseDown(MouseEventArgs e, PointF lp)
        {
            base.MouseDown(e, lp);

            ResetCanceledFlag();

            // Uses the highlight set by the last MouseMove rather than a fresh hit test at lp.
            AbstractObjectData AboveObject = Highlight;
            DetermineBondEditingMode(AboveObject);

            if (bondEditingState != null)
                bondEditingState.MouseDown(e, lp);
        }

        public override void MouseDrag(MouseEventArgs e, PointF lp)
        {
            base.MouseDrag(e, lp);

            if (bondEditingState != null)
                bondEditingState.MouseDrag(e, lp);
        }

        public override void MouseUp(MouseEventArgs e, PointF lp)
        {
            base.MouseUp(e, lp);

            if (bondEditingState != null)
                bondEditingState.MouseUp(e, lp);

            if (bondEditingState is IAddBondState)
                lastAddOperation = ((IAddBondState) bondEditingState).LastOperation;

            // Clearing the state ends forwarding and makes CancelAvailable false until the next
            // press.
            bondEditingState = null;

            Editor.FireUserActionPerformedEvent();
            Editor.FireToolEvent(new ToolEventEventArgs(Tools.BondTool, ToolEventTypes.MouseUp, null));
        }

        private void DetermineBondEditingMode(AbstractObjectData aboveObject)
        {
            if (aboveObject == null)
                bondEditingState = new NewBondEditingState(this);
            else if (aboveObject.MainObjectType == MainObjectTypes.Atom)
                bondEditingState = new AppendBondEditingState(this);
            else if (aboveObject.MainObjectType == MainObjectTypes.Bond)
                bondEditingState = new ChangeBondEditingState(this);
            else
                bondEditingState = null;
        }

        private void SetHighlighting(PointF lp)
        {
            AbstractVisualObject Highlight =
                Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);
            if (Highlight != null)
            {
                // Only atoms and bonds can become the highlight. Any other object under the
                // pointer counts as empty space, so pressing there starts a new bond.
                if (!(Highlight.ObjectData is AbstractAtomBaseData) && !(Highlight.ObjectData is BondData))
                    Highlight = null;
            }

            if (Highlight != null) this.Highlight = Highlight.ObjectData;
            else this.Highlight = null;
        }

        public override void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
        {
            base.PostSketchDraw(drawGraphics, clipRectangle);

            if (bondEditingState != null)
                bondEditingState.PostSketchDraw(drawGraphics, clipRectangle);
        }

        /// <summary>
        /// Falls back to the base list when there is no kept operation or it created no atom. It
        /// also falls back when neither end of the new bond is highlighted but something else is.
        /// Otherwise the created atom is offered alone.
        /// </summary>
        protected override void GetAtomsForAtomTyping(List<AbstractAtomBaseData> AtomList)
        {
            BondCreateOperation op = lastAddOperation;
            if (op == null)
            {
                base.GetAtomsForAtomTyping(AtomList);
                return;
            }

            if (!op.Atom1Created && !op.Atom2Created)
            {
                base.GetAtomsForAtomTyping(AtomList);
                return;
            }

            if (!IsAtomHighlighted(op.NewBond.FirstAtom) && !IsAtomHighlighted(op.NewBond.SecondAtom))
            {
                if (Highlight != null || Highlight2 != null)
                {
                    base.GetAtomsForAtomTyping(AtomList);
                    return;
                }
            }

            AbstractAtomBaseData CreatedAtom = null;
            if (op.Atom2Created) CreatedAtom = op.NewBond.SecondAtom;
            // Runs after the Atom2Created check, so when both ends were created the first atom
            // wins. For example, a bond drawn in empty space offers FirstAtom.
            if (op.Atom1Created) CreatedAtom = op.NewBond.FirstAtom;
            if (CreatedAtom != null)
                AtomList.Add(CreatedAtom);
            else
                base.GetAtomsForAtomTyping(AtomList);
        }

        private bool IsAtomHighlighted(AbstractAtomBaseData Atom)
        {
            if (Atom == null) return false;
            return Atom == Highlight || Atom == Highlight2;
        }


        public override bool CancelAvailable
        {
            get
            {
                // Cancelling is only possible during a press, and only if the current state allows
                // it.
                if (bondEditingState == null) return false;
                return bondEditingState.CancelAvailable;
            }
        }

        public override void CancelOperation()
        {
            if (!CancelAvailable) return;
            base.CancelOperation();
            if (bondEditingState != null) bondEditingState.CancelOperation();
        }

        public override void EditorDeactivated()
        {
            base.EditorDeactivated();
            // An unfinished press is cancelled when the editor loses activation, so no half-made
            // bond is left behind.
            if (CancelAvailable) CancelOperation();
        }
    }
}
