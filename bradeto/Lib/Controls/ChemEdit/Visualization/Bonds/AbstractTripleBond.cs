/*
 * Renders a bond as three parallel lines: a center line between the two atoms' center connection
 * points, plus two outer lines offset by the configured TripleBondDistance. CalculateBond turns
 * both ends' connecting infos into line actions, and DrawBond later replays them. The bond ends
 * and the bounding shape use the same offset, so hit testing matches what is drawn.
 */
using System;
using System.Drawing;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;
using bradeto.Lib.Drawing.DrawingHelpers;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal abstract class AbstractTripleBond : AbstractBond
    {
        /// <summary>
        /// Subclasses supply the drawing style for each line. Primary is the center line; secondary
        /// and tertiary run through the additional connecting points at index 0 and index 1.
        /// </summary>
        protected abstract ILineDrawing PrimaryLineDrawing{get;}
        protected abstract ILineDrawing SecondaryLineDrawing{get;}
        protected abstract ILineDrawing TertiaryLineDrawing{get;}

        /// <summary>
        /// Drawing commands that CalculateBond builds and DrawBond replays, so drawing itself does
        /// no geometry work.
        /// </summary>
        LineActions lineActions = new LineActions();

        public AbstractTripleBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
            : base(owner, bondData, firstAtom, secondAtom)
        { }

        public override bool CanAdaptTo { get { return false; } }

        public override BondEnd FirstEnd 
        {
            get
            {
                // The end carries the center ray plus two rays offset by plus and minus
                // TripleBondDistance, one for each outer line.
                BondEndRays bondEnd = new BondEndRays(this, BondAdaptionType.None, FirstRay, Sketch.BondConfiguration.BondWidth);
                RayF addRay = GetDistanceRay(FirstRay, Sketch.BondConfiguration.TripleBondDistance);
                bondEnd.AddRay(addRay);
                addRay = GetDistanceRay(FirstRay, -Sketch.BondConfiguration.TripleBondDistance);
                bondEnd.AddRay(addRay);
                return bondEnd;
            }
        }

        public override BondEnd SecondEnd
        {
            get
            {
                BondEndRays bondEnd = new BondEndRays(this, BondAdaptionType.None, SecondRay, Sketch.BondConfiguration.BondWidth);
                // Same three rays as FirstEnd, but here the negative offset is added before the
                // positive one.
                RayF addRay = GetDistanceRay(SecondRay, -Sketch.BondConfiguration.TripleBondDistance);
                bondEnd.AddRay(addRay);
                addRay = GetDistanceRay(SecondRay, Sketch.BondConfiguration.TripleBondDistance);
                bondEnd.AddRay(addRay);
                return bondEnd;
            }
        }

        protected override IEdgeShaped BondBoundingShape 
        {
            get 
            {
                ConnectingInfoRays firstInfo = (ConnectingInfoRays)FirstConnectingInfo;
                ConnectingInfoRays secondInfo = (ConnectingInfoRays)SecondConnectingInfo;
                LineF centerLine = GetPrimaryLine(firstInfo, secondInfo);
                // The width covers both outer lines plus half a bond width beyond each. With
                // distance 4 and bond width 1, the rectangle is 2*4+1 = 9 wide around the center
                // line.
                return new RotatedRectangle(centerLine,
                    2 * Sketch.BondConfiguration.TripleBondDistance + Sketch.BondConfiguration.BondWidth);
            }
        }

        private LineF GetPrimaryLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF fromPoint = cir1.CenterConnectionPoint;
            PointF toPoint = cir2.CenterConnectionPoint;
            return new LineF(fromPoint, toPoint);
        }

        private LineF GetSecondaryLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF[] fromPoints = cir1.AdditionalConnectingPoints;
            PointF[] toPoints = cir2.AdditionalConnectingPoints;
            // Needs at least one additional point on each end, and GetTertiaryLine needs two; with
            // fewer, the indexing throws IndexOutOfRangeException. Each read of
            // AdditionalConnectingPoints builds a new array.
            return new LineF(fromPoints[0], toPoints[0]);
        }

        private LineF GetTertiaryLine(ConnectingInfoRays cir1, ConnectingInfoRays cir2)
        {
            PointF[] fromPoints = cir1.AdditionalConnectingPoints;
            PointF[] toPoints = cir2.AdditionalConnectingPoints;
            return new LineF(fromPoints[1], toPoints[1]);
        }

        protected override void CalculateBond()
        {
            base.CalculateBond ();
            // Cleared first so that recalculating replaces the three lines instead of appending to
            // the previous ones.
            lineActions.Clear();
            // Both connecting infos must be ConnectingInfoRays, or the cast throws
            // InvalidCastException. They are read only after base.CalculateBond has run.
            ConnectingInfoRays firstInfo = (ConnectingInfoRays)FirstConnectingInfo;
            ConnectingInfoRays secondInfo = (ConnectingInfoRays)SecondConnectingInfo;

            LineF line1 = GetPrimaryLine(firstInfo, secondInfo);
            LineF line2 = GetSecondaryLine(firstInfo, secondInfo);
            LineF line3 = GetTertiaryLine(firstInfo, secondInfo);

            PrimaryLineDrawing.Create(line1.P1, line1.P2, line1.P1, lineActions);
            SecondaryLineDrawing.Create(line2.P1, line2.P2, line2.P1, lineActions);
            TertiaryLineDrawing.Create(line3.P1, line3.P2, line3.P1, lineActions);
        }

        protected override void DrawBond()
        {
            // The lines are drawn before base.DrawBond, so anything the base draws lands on top of
            // them.
            lineActions.Draw(DrawGraphics, BondPen);
            base.DrawBond();
        }

        internal override bool IsDotAllowed(AbstractAtom atom)
        {
            return true;
        }
    }
}
