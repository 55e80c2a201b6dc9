/*
 * Draws a double bond whose main line runs along the bond axis while the second line is offset to
 * one side by the full DistancePixel. Each end gets one offset ray adapted by the bisector.
 * PrimaryLine joins the centre connection points and SecondaryLine the first additional connecting
 * points. DoubleBondStateRight differs only in the offset signs and the bounding extents.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal class DoubleBondStateLeft : AbstractDoubleBondState
    {
        public DoubleBondStateLeft(AbstractDoubleBond context)
            : base(context)
        { }

        public override BondEnd FirstEnd
        {
            get
            {
                var RET = new BondEndRays(context, BondAdaptionType.Bisector, context.FirstRay, WidthPixel);
                var RAY = context.GetDistanceRay(context.FirstRay, DistancePixel);
                RET.AddRay(RAY);
                return RET;
            }
        }

        public override BondEnd SecondEnd
        {
            get
            {
                var RET = new BondEndRays(context, BondAdaptionType.Bisector, context.SecondRay, WidthPixel);
                // Negated against FirstEnd's offset; DoubleBondStateRight uses the opposite pair
                // of signs.
                var RAY = context.GetDistanceRay(context.SecondRay, -DistancePixel);
                RET.AddRay(RAY);
                return RET;
            }
        }

        public override LineF PrimaryLine
        {
            get
            {
                var PT1 = context.FirstConnectingInfo.CenterConnectionPoint;
                var PT2 = context.SecondConnectingInfo.CenterConnectionPoint;
                return new LineF(PT1, PT2);
            }
        }

        public override LineF SecondaryLine
        {
            get
            {
                // Both casts require ray-based connecting infos at both ends.
                var C1 = (ConnectingInfoRays)context.FirstConnectingInfo;
                var C2 = (ConnectingInfoRays)context.SecondConnectingInfo;
                var CON1 = C1.AdditionalConnectingPoints;
                var CON2 = C2.AdditionalConnectingPoints;
                return new LineF(CON1[0], CON2[0]);
            }
        }

        public override IEdgeShaped BoundingShape
        {
            get
            {
                // Extends half a stroke plus DistancePixel to one side and half a stroke to the
                // other: with DistancePixel 6 and WidthPixel 2 that is 7 and 1 pixels.
                return new RotatedRectangle(PrimaryLine, 0.5f * WidthPixel + DistancePixel, 0.5f * WidthPixel);
            }
        }
    }
}
