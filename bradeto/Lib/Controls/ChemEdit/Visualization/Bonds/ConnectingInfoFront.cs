/*
 * Read-only record of one bond end with a front edge: a left and a right point beside the center
 * connection point, plus a UseCenterConnectionPoint flag that this class only stores and passes
 * on.
 */
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal class ConnectingInfoFront : ConnectingInfo
    {
        private bool useCenterConnectionPoint;
        private PointF left;
        private PointF right;
        
        public ConnectingInfoFront(PointF centerConnectionPoint, bool useCenterConnectionPoint, PointF left, PointF right) : base(centerConnectionPoint)
        {
            this.useCenterConnectionPoint = useCenterConnectionPoint;
            this.left = left;
            this.right = right;
        }

        public bool UseCenterConnectionPoint
        {
            get { return useCenterConnectionPoint; }
        }
        
        public PointF Left
        {
            get { return left; }
        }
        
        public PointF Right
        {
            get { return right; }
        }
    }
}
