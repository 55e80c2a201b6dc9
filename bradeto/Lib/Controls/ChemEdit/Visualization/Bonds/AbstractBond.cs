/*
 * Draws a bond between two atom visuals. Calculate first decides whether the bond is visible. If
 * the first atom has no bounding rectangle, or the two atoms' rectangles overlap, the bond is
 * hidden and only a rectangle spanning the two atom positions is kept for hit testing. Otherwise
 * CalculateBond asks the connector strategy for connection info at each end, using the subclass's
 * FirstEnd and SecondEnd, then builds the reacting-center marks and the topology label. Draw
 * paints only visible bonds, through DrawBond, which subclasses extend with their own lines. The
 * bond listens to both atoms and replaces its reference to either one when it is swapped.
 */
using System.Collections.Generic;
using System.Drawing;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Drawing.TextHelpers;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal abstract class AbstractBond : AbstractVisualObject
    {
        /// <summary>
        /// Replaced through VisualObjectReferenceChanged when the sketch swaps an atom visual, so
        /// no code should cache these.
        /// </summary>
        private AbstractAtom firstAtom;
        private AbstractAtom secondAtom;

        /// <summary>
        /// Set only in CalculateBond. They stay null until the bond is first calculated as visible,
        /// and they keep their earlier values while the bond is hidden.
        /// </summary>
        private ConnectingInfo firstConnectingInfo;
        private ConnectingInfo secondConnectingInfo;

        private bool bondVisible;
        /// <summary>
        /// Filled only when Calculate finds the bond hidden; read by BoundingShape in that case.
        /// </summary>
        private Rectangle invisibleBoundingRectangle;

        /// <summary>
        /// Move/Draw pairs for the reacting-center strokes. They are rebuilt on every visible
        /// calculation and drawn with BondPen.
        /// </summary>
        private LineActions reactingCenterLines;
        private bool showReactingCenterText;
        /// <summary>
        /// Positioned and measured during calculation with CalcGraphics, then drawn unchanged by
        /// DrawBond.
        /// </summary>
        private PrecalcedText ptReactingCenterText = new PrecalcedText();

        private bool showBondTopologyText;
        private PrecalcedText ptBondTopology = new PrecalcedText();

        protected AbstractBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
            : base(owner, bondData)
        {
            this.firstAtom = firstAtom;
            this.secondAtom = secondAtom;
        }

        public BondData BondData
        {
            get
            {
                return (BondData)this.ObjectData;
            }
        }

        public AbstractAtom FirstAtom
        {
            get
            {
                return this.firstAtom;
            }
        }

        public AbstractAtom SecondAtom
        {
            get
            {
                return this.secondAtom;
            }
        }

        internal override List<AbstractVisualObject> ListenForChangesOf
        {
            get
            {
                return new List<AbstractVisualObject>() { this.firstAtom, this.secondAtom };
            }
        }

        /// <summary>
        /// The two checks are independent, so if both ends refer to the same old atom, both are
        /// replaced.
        /// </summary>
        internal override void VisualObjectReferenceChanged(AbstractVisualObject oldReference, AbstractVisualObject newReference)
        {
            base.VisualObjectReferenceChanged(oldReference, newReference);
            if (oldReference == this.firstAtom)
            {
                this.firstAtom = (AbstractAtom)newReference;
            }
            if (oldReference == this.secondAtom)
            {
                this.secondAtom = (AbstractAtom)newReference;
            }
        }

        /// <summary>
        /// Returns null for an atom that is not one of this bond's ends.
        /// </summary>
        public AbstractAtom GetPartner(AbstractAtom atom)
        {
            if (atom == this.FirstAtom)
            {
                return this.SecondAtom;
            }
            if (atom == this.SecondAtom)
            {
                return this.FirstAtom;
            }
            return null;
        }

        public LineF BondLine
        {
            get
            {
                return this.BondData.BondLine;
            }
        }

        /// <summary>
        /// Reads the atom positions fresh on each access. FirstRay runs from the second atom's
        /// position toward the first, and SecondRay runs the other way.
        /// </summary>
        internal RayF FirstRay
        {
            get
            {
                PointF firstAtomPoint = this.FirstAtom.AbstractAtomBaseData.Position;
                PointF secondAtomPoint = this.SecondAtom.AbstractAtomBaseData.Position;
                RayF result = new RayF(secondAtomPoint, firstAtomPoint);
                return result;
            }
        }

        internal RayF SecondRay
        {
            get
            {
                PointF firstAtomPoint = this.FirstAtom.AbstractAtomBaseData.Position;
                PointF secondAtomPoint = this.SecondAtom.AbstractAtomBaseData.Position;
                RayF result = new RayF(firstAtomPoint, secondAtomPoint);
                return result;
            }
        }

        public ConnectingInfo FirstConnectingInfo
        {
            get
            {
                return this.firstConnectingInfo;
            }
        }

        public ConnectingInfo SecondConnectingInfo
        {
            get
            {
                return this.secondConnectingInfo;
            }
        }

        /// <summary>
        /// A hidden bond returns a clone of its stored rectangle. The base InvalidationRectangle
        /// inflates whatever it receives, so returning the field itself would make it grow by 10 on
        /// every call.
        /// </summary>
        public sealed override IEdgeShaped BoundingShape
        {
            get
            {
                if (this.bondVisible)
                {
                    return this.BondBoundingShape;
                }
                if (this.invisibleBoundingRectangle == null)
                {
                    return null;
                }
                return (Rectangle)this.invisibleBoundingRectangle.Clone();
            }
        }

        protected abstract IEdgeShaped BondBoundingShape { get; }

        public override int CalculationOrder
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Sealed so the visibility decision always runs; subclasses add their layout through
        /// CalculateBond instead.
        /// </summary>
        public sealed override void Calculate()
        {
            base.Calculate();

            // When an atom is missing, the object is still marked calculated, but visibility and
            // shapes keep whatever they held before.
            if (this.FirstAtom == null || this.SecondAtom == null)
            {
                return;
            }

            if (this.FirstAtom.BoundingRectangle == null)
            {
                this.bondVisible = false;
            }
            else
            {
                // For example, two labelled atoms placed so close that their label rectangles
                // overlap get no bond line at all.
                this.bondVisible = !this.FirstAtom.BoundingRectangle.Intersects(this.SecondAtom.BoundingRectangle);
            }
            if (this.bondVisible)
            {
                this.CalculateBond();
            }
            else
            {
                // Uses the atom positions from the bond data rather than the atom visuals'
                // rectangles.
                this.invisibleBoundingRectangle = new Rectangle(this.BondData.FirstAtom.Position, this.BondData.SecondAtom.Position);
            }
        }

        /// <summary>
        /// Overrides must call this first, because the connecting info they cast and use is
        /// assigned here.
        /// </summary>
        protected virtual void CalculateBond()
        {
            var factory = ConnectorStrategyFactory.Strategy;
            this.firstConnectingInfo = factory.GetConnectionInfo(this.FirstAtom, this.FirstEnd);
            this.secondConnectingInfo = factory.GetConnectionInfo(this.SecondAtom, this.SecondEnd);
            this.CalculateReactingCenterHatches();

            this.CalculateBondTopology();
        }

        public abstract bool CanAdaptTo { get; }

        public abstract BondEnd FirstEnd { get; }

        public abstract BondEnd SecondEnd { get; }

        /// <summary>
        /// Hatches appear only when a status is set, it is not NoChange, and the view type is
        /// Hatch. The Color view type is handled instead by recolouring the pen in BondPen.
        /// </summary>
        private bool ShowReactingCenterHatches
        {
            get
            {
                if (this.BondData.ReactingCenterStatus == default(ReactingCenterStati)
                    || this.BondData.ReactingCenterStatus == ReactingCenterStati.NoChange
                    || this.Sketch.BondConfiguration.ReactingCenterViewType != ReactingCenterViewTypes.Hatch)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The earlier strokes and text flag are reset first, so a bond whose status is cleared
        /// shows no stale marks. Every stroke lies across the bond: vOrt is perpendicular to the
        /// bond direction and has half of CenterLineLength, so each stroke is centred on the bond
        /// line and is CenterLineLength long.
        /// </summary>
        private void CalculateReactingCenterHatches()
        {
            this.reactingCenterLines = new LineActions();
            this.showReactingCenterText = false;
            if (!this.ShowReactingCenterHatches)
            {
                return;
            }

            VectorF v = this.BondLine.V;
            PointF pC = this.BondData.BondLine.Center;

            float centerLineLength = this.Sketch.BondConfiguration.CenterLineLength;
            float makeBreakLength = this.Sketch.BondConfiguration.MakeBreakDistance;
            float makechangeLength = this.Sketch.BondConfiguration.MakeChangeDistance;

            switch (BondData.ReactingCenterStatus)
            {
                // The Center status is shown by a "#" label at the bond midpoint, with no strokes.
                case ReactingCenterStati.Center:
                    this.ptReactingCenterText.Set(
                        this.CalcGraphics, this.Sketch.BondConfiguration.ReactingCenterFont,
                        pC.X, pC.Y, "#", XAlignments.Center, YAlignments.Center
                        );
                    this.showReactingCenterText = true;
                    break;
                // Two parallel cross strokes, MakeBreakDistance apart along the bond. For example,
                // a distance of 4 puts them 2 units either side of the centre.
                case ReactingCenterStati.BondMadeBroken:
                    {
                        var vLine = v.LengthVector(0.5f * makeBreakLength);
                        var p1 = pC + vLine;
                        var p2 = pC - vLine;

                        var vOrt = v.AngleVector(MathRoutines.Deg2Rad(90.0f));
                        vOrt = vOrt.LengthVector(0.5f * centerLineLength);

                        var startPoint = p1 + vOrt;
                        var endPoint = p1 - vOrt;
                        var startPoint2 = p2 + vOrt;
                        var endPoint2 = p2 - vOrt;
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint2.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint2.DrawingPoint));
                    }
                    break;
                // A single cross stroke through the bond centre.
                case ReactingCenterStati.BondOrderChanges:
                    {
                        var vOrt = v.AngleVector(MathRoutines.Deg2Rad(90.0f));
                        vOrt = vOrt.LengthVector(0.5f * centerLineLength);

                        var startPoint = pC + vOrt;
                        var endPoint = pC - vOrt;
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint.DrawingPoint));
                    }
                    break;
                // Three cross strokes: one at the centre and two at half of MakeChangeDistance on
                // either side of it.
                case ReactingCenterStati.BondMadeBrokenAndOrderChanges:
                    {
                        var vLine = v.LengthVector(0.5f * makechangeLength);
                        var p1 = pC + vLine;
                        var p2 = pC - vLine;

                        var vOrt = v.AngleVector(MathRoutines.Deg2Rad(90.0f));
                        vOrt = vOrt.LengthVector(0.5f * centerLineLength);

                        var startPoint = p1 + vOrt;
                        var endPoint = p1 - vOrt;
                        var startPoint2 = p2 + vOrt;
                        var endPoint2 = p2 - vOrt;

                        var startPoint3 = pC + vOrt;
                        var endPoint3 = pC - vOrt;

                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint3.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint3.DrawingPoint));

                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint2.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint2.DrawingPoint));
                    }
                    break;
                // Uses the same four points as BondMadeBroken but joins them crosswise, from each
                // start point to the other stroke's end point, which draws an X over the bond.
                case ReactingCenterStati.NotCenter:
                    {
                        var vLine = v.LengthVector(0.5f * makeBreakLength);
                        var p1 = pC + vLine;
                        var p2 = pC - vLine;

                        var vOrt = v.AngleVector(MathRoutines.Deg2Rad(90.0f));
                        vOrt = vOrt.LengthVector(0.5f * centerLineLength);

                        var startPoint = p1 + vOrt;
                        var startPoint2 = p2 + vOrt;
                        var endPoint = p1 - vOrt;
                        var endPoint2 = p2 - vOrt;
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint2.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Move, startPoint2.DrawingPoint));
                        this.reactingCenterLines.Add(new LineAction(LineAction.Actions.Draw, endPoint.DrawingPoint));
                    }
                    break;
            }
        }

        /// <summary>
        /// Ring gives the label "Rn" and Chain gives "Ch"; any other topology hides the label.
        /// </summary>
        private void CalculateBondTopology()
        {
            string topologyName = null;
            switch (this.BondData.BondTopology)
            {
                case BondTopologies.Ring:
                    topologyName = "Rn";
                    break;
                case BondTopologies.Chain:
                    topologyName = "Ch";
                    break;
            }
            if (topologyName == null)
            {
                this.showBondTopologyText = false;
                return;
            }
            this.showBondTopologyText = true;
            this.ptBondTopology.Set(this.CalcGraphics, this.Sketch.BondConfiguration.BondTopologyFont,
                this.BondLine.Center.X, this.BondLine.Center.Y, topologyName,
                XAlignments.Center, YAlignments.Center);
        }

        /// <summary>
        /// Hidden bonds draw nothing, including hatches and labels.
        /// </summary>
        public sealed override void Draw()
        {
            if (this.bondVisible)
            {
                this.DrawBond();
            }
        }

        /// <summary>
        /// Subclass overrides draw their own lines first and then call this method, so the hatches
        /// and labels end up on top.
        /// </summary>
        protected virtual void DrawBond()
        {
            this.reactingCenterLines.Draw(this.DrawGraphics, this.BondPen);
            if (this.showReactingCenterText)
            {
                this.ptReactingCenterText.Draw(this.DrawGraphics,
                    this.Sketch.BondConfiguration.ReactingCenterFont,
                    this.Sketch.BondConfiguration.ReactingCenterFontBrush);
            }
            if (this.showBondTopologyText)
            {
                this.ptBondTopology.Draw(this.DrawGraphics,
                    this.Sketch.BondConfiguration.BondTopologyFont,
                    this.Sketch.BondConfiguration.BondTopologyBrush);
            }
        }

        public override int DrawingPriority
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The pen colour is chosen in this order: the reacting-center colour (when the view type
        /// is Color), then the hot-spot brush, then the object's own colour, then the default bond
        /// brush. The width is always BondWidth, and a new Pen is created on each access.
        /// </summary>
        protected Pen BondPen
        {
            get
            {
                bool showAsReactingCenter = this.BondData.ReactingCenterStatus != default(ReactingCenterStati)
                    && this.BondData.ReactingCenterStatus != ReactingCenterStati.NoChange;

                if (showAsReactingCenter
                    && this.Sketch.BondConfiguration.ReactingCenterViewType == ReactingCenterViewTypes.Color)
                {
                    return new Pen(this.Sketch.BondConfiguration.ReactingCenterBrush, this.Sketch.BondConfiguration.BondWidth);
                }
                if (this.IsHotSpot)
                {
                    return new Pen(this.Sketch.BondConfiguration.HotSpotBrush, this.Sketch.BondConfiguration.BondWidth);
                }
                if (!this.ObjectData.Color.IsEmpty)
                {
                    return new Pen(this.ObjectData.Color, this.Sketch.BondConfiguration.BondWidth);
                }
                return new Pen(this.Sketch.BondConfiguration.BondBrush, this.Sketch.BondConfiguration.BondWidth);
            }
        }

        /// <summary>
        /// Shifts the ray sideways by |distance| along its 90° perpendicular, keeping its
        /// direction. The sign picks the side: for example, -3 builds an offset of length 3 and
        /// then negates it.
        /// </summary>
        internal RayF GetDistanceRay(RayF ray, float distance)
        {
            VectorF offset = ray.Direction.AngleVector(MathRoutines.Deg2Rad(90));

            if (distance > 0)
            {
                offset = offset.LengthVector(distance);
            }
            else
            {
                offset = offset.LengthVector(-distance);
                offset = -offset;
            }

            PointF newBase = ray.BasePoint + offset;
            RayF result = new RayF(newBase, ray.Direction);
            return result;
        }

        internal bool IsHotSpot
        {
            get
            {
                return this.BondData.IsHotSpot;
            }
        }

        internal abstract bool IsDotAllowed(AbstractAtom atom);
        internal override bool ForceRecreateOnChange
        {
            get
            {
                return true;
            }
        }
    }
}
