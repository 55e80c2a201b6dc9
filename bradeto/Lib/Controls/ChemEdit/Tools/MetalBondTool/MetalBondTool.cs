/*
 * Builds a metal bond by clicks rather than a drag. The first click on an atom fixes the link
 * atom. Later clicks on other atoms or bonds toggle atoms in the pending list. Clicking the link
 * atom again commits the bond as an undoable add action, or cancels when the list is empty. The
 * pending bond lives in one private MetalBondData that is cleared after each commit or cancel.
 * Pointer movement limits what may be highlighted depending on that state. Each recalculation
 * rebuilds dotted connectors from the center atom to every listed atom, invalidating old and new
 * bounds before drawing them in the metal bond color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Drawing;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using DrawingHelpers = bradeto.Lib.Drawing.DrawingHelpers;

namespace bradeto.Lib.Controls.ChemEdit.Tools.MetalBondTool
{
    internal class MetalBondTool : AbstractHighlightingTool
    {
        /// <summary>
        /// Scratch data for the bond being assembled. It is never added to the sketch; a clone of
        /// the template is added instead.
        /// </summary>
        private MetalBondData _MetalBondData = new MetalBondData();

        /// <summary>
        /// Cached connector geometry from the last recalculation, or null when there is nothing to
        /// draw.
        /// </summary>
        private DrawingHelpers.LineActions _VisualConnections;


        //----------------------


        public MetalBondTool(IEditor editor) : base(editor)
        {
            ToolData = new MetalBondToolData();
        }

        public override void MouseMove(MouseEventArgs e, PointF lp)
        {
            base.MouseMove(e, lp);

            SetHighlighting(lp);
            CalculateAndUpdate();
        }


        public override void MouseDown(MouseEventArgs e, PointF lp)
        {
            base.MouseDown(e, lp);

            AbstractObjectData aboveObject = Highlight;
            // Clicks where nothing is highlighted do nothing. SetHighlighting's filtering decides
            // what is clickable at all.
            if (aboveObject == null) return;

            if (_MetalBondData.LinkAtom == null)
            {
                // While no link atom is set, only an atom can start a bond. A highlighted existing
                // metal bond is ignored here.
                if (aboveObject is AbstractAtomBaseData)
                    _MetalBondData.LinkAtom = (AbstractAtomBaseData) aboveObject;
            }
            else if (aboveObject == _MetalBondData.LinkAtom)
            {
                // Clicking the link atom again finishes the bond. With no atoms collected there is
                // nothing to commit, so the pending state is dropped.
                if (_MetalBondData.AtomList.Count > 0)
                    CommitMetalBond();
                else
                    CancelOperation();
            }
            else
            {
                // Any other highlight is toggled into or out of the list. SetHighlighting has
                // already enforced the fragment rule for it.
                ToggleElementSelection(aboveObject);
            }

            SetVisualFeedback();
        }

        public override void MouseDrag(MouseEventArgs e, PointF lp)
        {
            base.MouseDrag(e, lp);
        }

        public override void MouseUp(MouseEventArgs e, PointF lp)
        {
            base.MouseUp(e, lp);

            Editor.FireUserActionPerformedEvent();
            Editor.FireToolEvent(new ToolEventEventArgs(Tools.MetalBondTool, ToolEventTypes.MouseUp, null));
        }

        private void ToggleElementSelection(AbstractObjectData ToggleElement)
        {
            if (ToggleElement == null) return;

            if (ToggleElement is AbstractAtomBaseData)
                ToggleElementAtom((AbstractAtomBaseData) ToggleElement);
            else if (ToggleElement is BondData)
            {
                // A bond is not stored itself. Each end atom is passed separately, so both ends of
                // a clicked bond join or leave the list.
                BondData ToggleBond = (BondData) ToggleElement;
                ToggleElementAtom(ToggleBond.FirstAtom);
                ToggleElementAtom(ToggleBond.SecondAtom);
            }
        }

        private void ToggleElementAtom(AbstractAtomBaseData ToggleElement)
        {
            if (ToggleElement == null) return;
            _MetalBondData.ToggleContainedAtom(ToggleElement);
        }

        private void CommitMetalBond()
        {
            // Cloning the tool's template takes its settings for the new bond. It also lets the
            // scratch data be cleared without touching the committed object.
            MetalBondData ObjectData = (MetalBondData) MetalBondToolData.StandardMetalBondData.Clone();
            ObjectData.LinkAtom = _MetalBondData.LinkAtom;
            ObjectData.SetContainedAtoms(_MetalBondData.AtomList);

            IAction a = new AddObjectDataAction(Sketch, ObjectData);
            // Do performs the add and returns the actions the editor records for undo.
            Editor.AddUndoActions(a.Do());

            ResetToolState();
        }

        private void ResetToolState()
        {
            // Clearing the scratch data and dropping the cached connectors returns the tool to
            // waiting for a link atom.
            _MetalBondData.Clear();
            _VisualConnections = null;
            SetVisualFeedback();
        }


        //----------------------


        public override bool CancelAvailable
        {
            // Available whenever the canceled flag is not set, even with nothing pending.
            get { return !OperationCanceled; }
        }

        public override void CancelOperation()
        {
            if (!CancelAvailable) return;
            ResetToolState();
            base.CancelOperation();
            // Clearing the canceled flag last keeps CancelAvailable true, so the next cancel, for
            // example from Deactivate, still resets the tool.
            ResetCanceledFlag();
        }

        public override void Deactivate()
        {
            base.Deactivate();
            CancelOperation();
        }

        private void SetVisualFeedback()
        {
            SetVisualFeedback(false);
        }

        private void SetVisualFeedback(bool DisplayHighlight)
        {
            // Rebuilt from scratch on each call, so highlights of atoms no longer pending
            // disappear.
            RemoveAllPermanentHighlights();
            if (_MetalBondData.LinkAtom != null || MetalBondHighlighted)
                AddPermanentHighlight(_MetalBondData.LinkAtom);

            // Only hovering an existing metal bond passes true. Any other highlight type here is
            // treated as an error.
            if (DisplayHighlight && Highlight != null)
            {
                if (!(Highlight is MetalBondData))
                    throw new InvalidOperationException("Invalid highlight");

                AddPermanentHighlight(((MetalBondData) Highlight).LinkAtom);
            }
        }

        protected override void DrawPermanentHighlights(Graphics g)
        {
            if (g == null) return;
            // All permanent highlights share one pen in the metal bond color, disposed after
            // drawing.
            using (Pen HighlightPen = new Pen(Sketch.BondConfiguration.MetalBondColor))
            {
                foreach (Highlights.AbstractHighlight Highlight in PermanentHighlights)
                {
                    Highlight.Draw(g, HighlightPen);
                }
            }
        }

        protected override Highlights.AbstractHighlight CreateHighlightInstance(AbstractObjectData ObjectData,
                                                                                Shapes.IEdgeShaped HighlightShape)
        {
            // Highlight outlines use the same long-dotted pattern as metal bonds, so a highlight
            // previews the final look.
            return new Highlights.StandardLinedHighlight(Editor, HighlightShape, ObjectData,
                                                         new LongDottedLineDrawing(
                                                             Sketch.BondConfiguration.LongDottedMetalBondLength,
                                                             Sketch.BondConfiguration.SpaceDottedMetalBondLength));
        }

        /// <summary>
        /// Old bounds are invalidated before recalculation so stale connectors get repainted. New
        /// bounds are invalidated afterwards so the fresh ones appear.
        /// </summary>
        public override void PostSketchCalculate()
        {
            if (_VisualConnections != null)
                Editor.Invalidate(new Shapes.Rectangle(_VisualConnections.BoundingRectangleF));
            _VisualConnections = null;

            if (_MetalBondData.LinkAtom != null || MetalBondHighlighted)
            {
                CalculateVisualConnections();
                if (_VisualConnections != null)
                    Editor.Invalidate(new Shapes.Rectangle(_VisualConnections.BoundingRectangleF));
            }

            base.PostSketchCalculate();
        }

        private void CalculateVisualConnections()
        {
            LongDottedLineDrawing MetalBondLineDrawing = new LongDottedLineDrawing(
                    Sketch.BondConfiguration.LongDottedMetalBondLength, Sketch.BondConfiguration.SpaceDottedMetalBondLength);

            AbstractAtomBaseData Center = null;
            List<AbstractAtomBaseData> SecondAtoms = null;

            // A pending link atom takes priority over a hovered existing metal bond. The atom list
            // is copied before use.
            if (_MetalBondData.LinkAtom != null)
            {
                Center = _MetalBondData.LinkAtom;
                SecondAtoms = new List<AbstractAtomBaseData>(_MetalBondData.AtomList);
            }
            else if (MetalBondHighlighted)
            {
                MetalBondData OD = (MetalBondData) Highlight;
                Center = OD.LinkAtom;
                SecondAtoms = new List<AbstractAtomBaseData>(OD.AtomList);
            }
            else
            {
                // Callers check the same condition first, so this throws only if neither source
                // exists.
                throw new InvalidOperationException("Could not find valid atom list");
            }

            DrawingHelpers.LineActions actions = new DrawingHelpers.LineActions();

            PointF G1, G2, G3;

            foreach (AbstractAtomBaseData SecondAtom in SecondAtoms)
            {
                // Each connector runs from the listed atom toward the center. All segments collect
                // into one shared LineActions whose bounds are used for invalidation.
                VisualizationHelper.GetAtomConnectorEndpoints(SecondAtom, Center, Sketch, out G1, out G2, out G3);
                MetalBondLineDrawing.Create(G1, G2, G3, actions);
            }

            _VisualConnections = actions;
        }

        public override void PostSketchDraw(Graphics drawGraphics, Shapes.Rectangle clipRectangle)
        {
            // Connectors are drawn before the base drawing, so base overlays appear on top of
            // them.
            DrawMetalBondConnections(drawGraphics);
            base.PostSketchDraw(drawGraphics, clipRectangle);
        }

        private void DrawMetalBondConnections(Graphics DrawGraphics)
        {
            if (DrawGraphics == null) return;
            if (_VisualConnections == null) return;
            using (Pen p = new Pen(Sketch.BondConfiguration.MetalBondColor, 0.25f))
            {
                _VisualConnections.Draw(DrawGraphics, p);
            }
        }


        //----------------------


        private bool MetalBondHighlighted
            => Highlight is MetalBondData;

        /// <summary>
        /// Bonds become highlightable only once a link atom is chosen, and objects other than
        /// atoms, bonds and metal bonds never do. Without a link atom, hovering a metal bond
        /// highlights it and shows its link atom; otherwise permanent highlights are cleared and
        /// the atom is highlighted. With a link atom, the link atom itself is always highlightable,
        /// and other objects must pass a fragment check.
        /// </summary>
        private void SetHighlighting(PointF lp)
        {
            AbstractVisualObject Highlight =
                Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);

            if (Highlight != null)
            {
                if (Highlight.ObjectData is BondData)
                {
                    if (_MetalBondData.LinkAtom == null) Highlight = null;
                }
                else if (!(Highlight.ObjectData is AbstractAtomBaseData) &&
                         !(Highlight.ObjectData is MetalBondData)) Highlight = null;
            }

            if (Highlight == null)
            {
                this.Highlight = null;
                return;
            }

            if (_MetalBondData.LinkAtom == null)
            {
                if (Highlight.ObjectData is MetalBondData)
                {
                    this.Highlight = Highlight.ObjectData;
                    SetVisualFeedback(true);
                    return;
                }

                RemoveAllPermanentHighlights();
            }

            if (_MetalBondData.LinkAtom == null || Highlight.ObjectData == _MetalBondData.LinkAtom)
            {
                this.Highlight = Highlight.ObjectData;
                return;
            }

            FragmentData HighlightFragment = Sketch.MainDataObjectContainer.GetFragmentForObject(Highlight.ObjectData);

            // With an empty list, the target must be in a different fragment than the link atom.
            // Once one atom is listed, targets must share that first atom's fragment. For example,
            // with the link atom in fragment A, a first atom in B is accepted, and after that only
            // B objects qualify.
            bool fok = false;
            if (_MetalBondData.AtomList.Count > 0)
            {
                FragmentData LinkFragment = Sketch.MainDataObjectContainer.GetFragmentForObject(_MetalBondData.AtomList[0]);
                fok = HighlightFragment == LinkFragment;
            }
            else
            {
                FragmentData LinkFragment = Sketch.MainDataObjectContainer.GetFragmentForObject(_MetalBondData.LinkAtom);
                fok = HighlightFragment != LinkFragment;
            }

            // A target that fails the fragment check is not highlighted, so MouseDown ignores
            // clicks on it.
            this.Highlight = fok ? Highlight.ObjectData : null;
        }


        internal MetalBondToolData MetalBondToolData
            => (MetalBondToolData) ToolData;

        public override Tools ToolType
            => Tools.MetalBondTool;
    }
}
