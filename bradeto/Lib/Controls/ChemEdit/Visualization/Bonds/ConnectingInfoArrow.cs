/*
 * Read-only record of one bond end drawn as an arrowhead: the center connection point, the left,
 * center and right head points, and whether the head is filled. The constructor takes right before
 * center, unlike the field order.
 */
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal class ConnectingInfoArrow : ConnectingInfo
    {
        private PointF arrowLeft, arrowCenter, arrowRight;
        private bool fillArrowHead;

        public ConnectingInfoArrow (PointF centerConnectionPoint, PointF arrowLeft, PointF arrowRight, PointF arrowCenter, bool fillArrowHead) : base(centerConnectionPoint)
        {
            this.arrowLeft = arrowLeft;
            this.arrowRight = arrowRight;
            this.arrowCenter = arrowCenter;
            this.fillArrowHead = fillArrowHead;
        }

        public PointF ArrowLeft { get { return arrowLeft; } }
        public PointF ArrowCenter { get { return arrowCenter; } }
        public PointF ArrowRight { get { return arrowRight; } }
        public bool FillArrowHead { get { return fillArrowHead; } }
    }
}
