/*
 * Collects one bond end's center point and any number of extra connecting points, in insertion
 * order. AbstractTripleBond reads index 0 and 1 as its outer lines, and the getter copies the list
 * into a fresh array.
 */
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal class ConnectingInfoRays : ConnectingInfo
    {
        private System.Collections.ArrayList additionalConnectingPoints = new System.Collections.ArrayList();

        public ConnectingInfoRays(PointF centerConnectingPoint)
            : base(centerConnectingPoint)
        {
        }

        public PointF[] AdditionalConnectingPoints
        {
            get
            {
                return (PointF[]) additionalConnectingPoints.ToArray (typeof (PointF));
            }
        }

        public void AddConnectingPoint(PointF point)
        {
            additionalConnectingPoints.Add (point);
        }
    }
}
