/*
 * Lays out a bond drawn as four parallel lines. Each end is described as the central ray plus four
 * side rays at ±0.5 and ±1.5 times QuadrupleBondDistance. The connector strategy is expected to
 * return these as ConnectingInfoRays, whose AdditionalConnectingPoints pair up by index across the
 * two ends. CalculateBond joins matching points into four lines, and each of the subclass's four
 * line drawings appends its actions to one shared LineActions list. That list is drawn before the
 * base hatches and labels.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;
using bradeto.Lib.Drawing.DrawingHelpers;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    abstract class AbstractQuadrupleBond : AbstractBond
    {
        protected abstract ILineDrawing PrimaryLineDrawing { get; }
        protected abstract ILineDrawing SecondaryLineDrawing { get; }
        protected abstract ILineDrawing TertiaryLineDrawing { get; }
        protected abstract ILineDrawing FourthLineDrawing { get; }

        /// <summary>
        /// Reused across calculations and cleared in CalculateBond, so recalculating does not pile
        /// up old strokes.
        /// </summary>
        private LineActions lineActions = new LineActions();

        public AbstractQuadrupleBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
            : base(owner, bondData, firstAtom, secondAtom)
        {
        }

        /// <summary>
        /// The ends are built with BondAdaptionType.None, to match.
        /// </summary>
        public override bool CanAdaptTo
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The rays are added in the order -0.5, +0.5, -1.5, +1.5, which fixes the indices 0 to 3
        /// used by the Get...Line helpers.
        /// </summary>
        public override BondEnd FirstEnd
        {
            get
            {
                var result = new BondEndRays(this, BondAdaptionType.None,
                    this.FirstRay, this.Sketch.BondConfiguration.BondWidth);
                var r = this.GetDistanceRay(this.FirstRay, -0.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                r = this.GetDistanceRay(this.FirstRay, 0.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                r = this.GetDistanceRay(this.FirstRay, -1.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                r = this.GetDistanceRay(this.FirstRay, 1.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                return result;
            }
        }

        /// <summary>
        /// SecondRay points the opposite way from FirstRay, so its perpendicular is flipped. The
        /// reversed signs place each index on the same side of the bond as the matching index at
        /// the first end, keeping the four lines from crossing.
        /// </summary>
        public override BondEnd SecondEnd
        {
            get
            {
                var result = new BondEndRays(this, BondAdaptionType.None,
                    this.SecondRay, this.Sketch.BondConfiguration.BondWidth);
                var r = this.GetDistanceRay(this.SecondRay, 0.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                r = this.GetDistanceRay(this.SecondRay, -0.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                r = this.GetDistanceRay(this.SecondRay, 1.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                r = this.GetDistanceRay(this.SecondRay, -1.5f * this.Sketch.BondConfiguration.QuadrupleBondDistance);
                result.AddRay(r);
                return result;
            }
        }

        /// <summary>
        /// Joins the two central connection points; used only for the bounding shape.
        /// </summary>
        private LineF GetCenterLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF cc1 = cir1.CenterConnectionPoint;
            PointF cc2 = cir2.CenterConnectionPoint;

            return new LineF(cc1, cc2);
        }

        /// <summary>
        /// Throws if either end gave no additional points. GetSecondaryLine, GetTertiaryLine and
        /// GetFourthLine apply the same check for 2, 3 and 4 points.
        /// </summary>
        private LineF GetPrimaryLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF[] ap1 = cir1.AdditionalConnectingPoints;
            PointF[] ap2 = cir2.AdditionalConnectingPoints;
            if (ap1.Length < 1 || ap2.Length < 1)
            {
                throw new InvalidOperationException("Connecting points not initialized correctly");
            }
            return new LineF(ap1[0], ap2[0]);
        }

        private LineF GetSecondaryLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF[] ap1 = cir1.AdditionalConnectingPoints;
            PointF[] ap2 = cir2.AdditionalConnectingPoints;
            if (ap1.Length < 2 || ap2.Length < 2)
            {
                throw new InvalidOperationException("Connecting points not initialized correctly");
            }
            return new LineF(ap1[1], ap2[1]);
        }

        private LineF GetTertiaryLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF[] ap1 = cir1.AdditionalConnectingPoints;
            PointF[] ap2 = cir2.AdditionalConnectingPoints;
            if (ap1.Length < 3 || ap2.Length < 3)
            {
                throw new InvalidOperationException("Connecting points not initialized correctly");
            }
            return new LineF(ap1[2], ap2[2]);
        }

        private LineF GetFourthLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF[] ap1 = cir1.AdditionalConnectingPoints;
            PointF[] ap2 = cir2.AdditionalConnectingPoints;
            if (ap1.Length < 4 || ap2.Length < 4)
            {
                throw new InvalidOperationException("Connecting points not initialized correctly");
            }
            return new LineF(ap1[3], ap2[3]);
        }

        /// <summary>
        /// The outer lines sit at ±1.5 times the spacing, so the width is 3 spacings plus the pen
        /// width. For example, a spacing of 2 and a BondWidth of 1 give 7. The casts require the
        /// connector strategy to have returned ConnectingInfoRays.
        /// </summary>
        protected override IEdgeShaped BondBoundingShape
        {
            get
            {
                var cir1 = (ConnectingInfoRays)this.FirstConnectingInfo;
                var cir2 = (ConnectingInfoRays)this.SecondConnectingInfo;
                LineF l = GetCenterLine(cir1, cir2);
                return new RotatedRectangle(l, 3 * this.Sketch.BondConfiguration.QuadrupleBondDistance
                    + this.Sketch.BondConfiguration.BondWidth);
            }
        }

        /// <summary>
        /// Base must run first, because it assigns the connecting info read below.
        /// </summary>
        protected override void CalculateBond()
        {
            base.CalculateBond();
            this.lineActions.Clear();

            var cir1 = (ConnectingInfoRays)this.FirstConnectingInfo;
            var cir2 = (ConnectingInfoRays)this.SecondConnectingInfo;

            LineF l1 = this.GetPrimaryLine(cir1, cir2);
            LineF l2 = this.GetSecondaryLine(cir1, cir2);
            LineF l3 = this.GetTertiaryLine(cir1, cir2);
            LineF l4 = this.GetFourthLine(cir1, cir2);

            this.PrimaryLineDrawing.Create(l1.P1, l1.P2, l1.P1, this.lineActions);
            this.SecondaryLineDrawing.Create(l2.P1, l2.P2, l2.P1, this.lineActions);
            this.TertiaryLineDrawing.Create(l3.P1, l3.P2, l3.P1, this.lineActions);
            this.FourthLineDrawing.Create(l4.P1, l4.P2, l4.P1, this.lineActions);
        }

        /// <summary>
        /// The four lines are drawn first so the base hatches and labels appear on top.
        /// </summary>
        protected override void DrawBond()
        {
            this.lineActions.Draw(this.DrawGraphics, this.BondPen);
            base.DrawBond();
        }

        /// <summary>
        /// No atom of a quadruple bond accepts a dot.
        /// </summary>
        internal override bool IsDotAllowed(AbstractAtom atom)
        {
            return false;
        }
    }
}
