using System.Drawing;
using System.Drawing.Drawing2D;

namespace bradeto.Lib.Drawing.DrawingHelpers {
    /// <summary>
    /// DrawingHelper is a crowbar collecting static drawing functions
    /// </summary>
    public sealed class DrawingHelper {
        private DrawingHelper() {
        }

        /// <summary>
        /// Axis-aligned bounds of the points. An empty array gives RectangleF.Empty. For example,
        /// (1,5) and (3,2) give x 1, y 2, width 2, height 3.
        /// </summary>
        public static RectangleF PointFsRectangle(PointF[] points) {
            if ( points.Length == 0 )
                return RectangleF.Empty;

            float xmin = points[0].X, xmax = points[0].X;
            float ymin = points[0].Y, ymax = points[0].Y;
            for ( int i = 1; i < points.Length; i++ ) {
                if ( points[i].X < xmin ) xmin = points[i].X;
                if ( points[i].X > xmax ) xmax = points[i].X;
                if ( points[i].Y < ymin ) ymin = points[i].Y;
                if ( points[i].Y > ymax ) ymax = points[i].Y;
            }
            return new RectangleF(xmin, ymin, xmax - xmin, ymax - ymin);
        }


        /// <summary>To draw a filled circular sector from -alpha to alpha (GDI+ draws clickwise from x-axis, +y down to bottom),
        /// better use the FillPie function. This function is just to draw the boundaries of a circular sector, 
        /// similar to FillPie but without xradius, yradius.
        /// </summary>		
        public static void CircleSector(Graphics g, Pen pen, float mx, float my, float r, float startAngle, float sweepAngle) {
            // The arc is drawn in the square that bounds the circle of radius r around (mx, my).
            // Angles are in degrees, as DrawArc takes them.
            RectangleF rect = new RectangleF(mx - r, my - r, 2 * r, 2 * r);
            g.DrawArc(pen, rect, startAngle, sweepAngle);
        }


        // makes a union of two rectangles, where one or both of the rectangles may be empty. If both 
        // are empty, the function returns an empty rect again.
        public static RectangleF UnionRectangle(RectangleF rect1, RectangleF rect2) {
            // Union with an empty rectangle would stretch the result to the origin. For example,
            // Empty and (5,5,1,1) would give (0,0,6,6).
            if ( rect1.IsEmpty ) return rect2;
            else if ( rect2.IsEmpty ) return rect1;
            return RectangleF.Union(rect1, rect2);
        }


        public static RectangleF TransformRect(RectangleF rect, Matrix T) {
            // All four corners are transformed because a rotation or shear can move the extremes
            // off the two diagonal corners. The result bounds the transformed rectangle.
            PointF[] pointsF = { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
                                 new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
            // The points are transformed in place.
            T.TransformPoints(pointsF);
            return PointFsRectangle(pointsF);
        }
    }
}
