/*
 * Holds the fixed center point where a bond meets one of its atoms; subclasses add the extra
 * points that particular bond styles need.
 */
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal abstract class ConnectingInfo
    {
        private PointF centerConnectionPoint;

        protected ConnectingInfo(PointF centerConnectionPoint)
        {
            this.centerConnectionPoint = centerConnectionPoint;
        }

        public PointF CenterConnectionPoint
        {
            get
            {
                return centerConnectionPoint;
            }
        }
    }
}
