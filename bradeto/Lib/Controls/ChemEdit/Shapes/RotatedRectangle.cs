/*
 * Models a rectangle rotated about its top-left corner by an angle in radians, used as an
 * edge-based shape for hit tests, ray intersection, bounds and GDI+ drawing. The corner (x, y),
 * width, height and rotation define it. The width runs along (cos, sin) and the height along
 * (-sin, cos), and every corner, edge and test is derived from these fields plus the cached cos
 * and sin. Constructors either take the values directly or build the rectangle around a line
 * segment, so that the segment lies inside it along the width. Inflate changes position and size
 * but not rotation, so the cached trig values stay valid.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Shapes
{
    internal sealed class RotatedRectangle : IEdgeShaped, ICloneable
    {
        private float x, y;
        private float width, height;
        private float rotation;

        /// <summary>
        /// Cached from rotation in every constructor and copied by Clone. All corners and Contains
        /// read these instead of rotation, so any change to rotation would also need new values
        /// here.
        /// </summary>
        private float cos, sin;

        public RotatedRectangle()
            : this(0, 0, 0, 0, 0)
        {
        }

        public RotatedRectangle(float x, float y, float width, float height, float rotation)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.rotation = rotation;

            this.cos = (float)System.Math.Cos(rotation);
            this.sin = (float)System.Math.Sin(rotation);
        }

        /// <summary>
        /// Centers the rectangle on the line: the top-left corner is P1 moved half the height
        /// against the height direction (-sin, cos). With rotation 0 and height 4, sin 0 and cos 1
        /// give x = P1.X and y = P1.Y - 2, so the band reaches 2 units to each side of the line.
        /// </summary>
        public RotatedRectangle(LineF line, float height)
        {
            this.width = line.Length;
            this.height = height;
            this.rotation = line.V.AngleToE0;

            cos = (float)System.Math.Cos(rotation);
            sin = (float)System.Math.Sin(rotation);

            this.x = line.P1.X + 0.5f * height * sin;
            this.y = line.P1.Y - 0.5f * height * cos;
        }

        /// <summary>
        /// Splits the height unevenly: topHeight lies on the side opposite to (-sin, cos) and
        /// bottomHeight on that side, so the line runs topHeight away from the top edge.
        /// </summary>
        public RotatedRectangle(LineF line, float topHeight, float bottomHeight)
        {
            this.width = line.Length;
            this.height = topHeight + bottomHeight;

            VectorF v = line.V;
            // A zero-length line has no direction, so rotation falls back to 0 instead of taking
            // AngleToE0 of it.
            if (v.Length == 0)
            {
                this.rotation = 0;
            }
            else
            {
                this.rotation = line.V.AngleToE0;
            }

            cos = (float)System.Math.Cos(rotation);
            sin = (float)System.Math.Sin(rotation);

            this.x = line.P1.X + topHeight * sin;
            this.y = line.P1.Y - topHeight * cos;
        }

        private PointF TopLeft
        {
            get
            {
                return new PointF(x, y);
            }
        }

        private PointF TopRight
        {
            get
            {
                return new PointF(x + width * cos, y + width * sin);
            }
        }

        private PointF BottomLeft
        {
            get
            {
                return new PointF(x - height * sin, y + height * cos);
            }
        }

        private PointF BottomRight
        {
            get
            {
                return new PointF(x + width * cos - height * sin, y + width * sin + height * cos);
            }
        }

        public LineF TopLine
        {
            get
            {
                return new LineF(TopLeft, TopRight);
            }
        }

        public LineF BottomLine
        {
            get
            {
                return new LineF(BottomLeft, BottomRight);
            }
        }

        public LineF LeftLine
        {
            get
            {
                return new LineF(TopLeft, BottomLeft);
            }
        }

        public LineF RightLine
        {
            get
            {
                return new LineF(TopRight, BottomRight);
            }
        }


        public bool EdgesAreBorders
        {
            get
            {
                return true;
            }
        }

        public int EdgeCount
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Edges run top-left to top-right to bottom-right to bottom-left and back, so consecutive
        /// edges share endpoints and the four form a closed loop. Any index outside 0..3 returns
        /// null.
        /// </summary>
        public LineF GetEdge(int index)
        {
            switch (index)
            {
                case 0:
                    return new LineF(TopLeft, TopRight);
                case 1:
                    return new LineF(TopRight, BottomRight);
                case 2:
                    return new LineF(BottomRight, BottomLeft);
                case 3:
                    return new LineF(BottomLeft, TopLeft);
            }
            return null;
        }

        /// <summary>
        /// Uses the same corner order as GetEdge and DrawingPoints; an index outside 0..3 gives
        /// PointF.Null.
        /// </summary>
        private PointF GetPoint(int index)
        {
            switch (index)
            {
                case 0:
                    return TopLeft;
                case 1:
                    return TopRight;
                case 2:
                    return BottomRight;

                case 3:
                    return BottomLeft;
            }

            return PointF.Null;
        }

        /// <summary>
        /// Axis-aligned box around the four corners. The min and max values start at the opposite
        /// float extremes, so the first corner always replaces them.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                float xMin = float.MaxValue;
                float xMax = float.MinValue;
                float yMin = float.MaxValue;
                float yMax = float.MinValue;

                for (int i = 0; i < 4; ++i)
                {
                    PointF p = GetPoint(i);

                    xMin = System.Math.Min(p.X, xMin);
                    xMax = System.Math.Max(p.X, xMax);
                    yMin = System.Math.Min(p.Y, yMin);
                    yMax = System.Math.Max(p.Y, yMax);
                }

                return new Rectangle(xMin, yMin, xMax - xMin, yMax - yMin);
            }
        }

        public bool IsEmpty
        {
            get
            {
                return width == 0 || height == 0;
            }
        }

        /// <summary>
        /// Rotates p - (x, y) by -rotation into the rectangle's own frame, where it spans (0, 0) to
        /// (width, height). Both coordinates are then checked with closed ranges, so points on the
        /// border count as inside.
        /// </summary>
        public bool Contains(PointF p)
        {
            PointF pp = new PointF((p.X - x) * cos + (p.Y - y) * sin,
                                    -(p.X - x) * sin + (p.Y - y) * cos);

            return Classes.Math.MathRoutines.InRangeClosed(0, width, pp.X) && Classes.Math.MathRoutines.InRangeClosed(0, height, pp.Y);
        }

        /// <summary>
        /// Returns whichever point lies farther from the ray's base point; when both distances are
        /// equal, p2 is returned.
        /// </summary>
        private PointF Farer(RayF ray, PointF p1, PointF p2)
        {
            LineF l1 = new LineF(ray.BasePoint, p1);
            LineF l2 = new LineF(ray.BasePoint, p2);

            if (l1.Length > l2.Length)
            {
                return p1;
            }
            {
                return p2;
            }
        }

        /// <summary>
        /// Tests all four sides and keeps the hit farthest from the ray's base, which for a convex
        /// shape like this is where the ray leaves it. isp is written only when some side is hit
        /// and is left as passed otherwise; the scratch point p is reused across the four tests.
        /// </summary>
        public bool RayIntersects(RayF ray, ref PointF isp)
        {
            bool intersects = false;
            PointF p = PointF.Null;
            if (TopLine.Intersects(ray, ref p))
            {
                if (intersects)
                {
                    isp = Farer(ray, isp, p);
                }
                else
                {
                    isp = p;
                }
                intersects = true;
            }

            if (BottomLine.Intersects(ray, ref p))
            {
                if (intersects)
                {
                    isp = Farer(ray, isp, p);
                }
                else
                {
                    isp = p;
                }
                intersects = true;
            }

            if (RightLine.Intersects(ray, ref p))
            {
                if (intersects)
                {
                    isp = Farer(ray, isp, p);
                }
                else
                {
                    isp = p;
                }
                intersects = true;
            }

            if (LeftLine.Intersects(ray, ref p))
            {
                if (intersects)
                {
                    isp = Farer(ray, isp, p);
                }
                else
                {
                    isp = p;
                }
                intersects = true;
            }

            return intersects;
        }

        /// <summary>
        /// Corners in top-left, top-right, bottom-right, bottom-left order, converted for the GDI+
        /// polygon calls below; a new array is built on each access.
        /// </summary>
        public System.Drawing.PointF[] DrawingPoints
        {
            get
            {
                System.Drawing.PointF[] p = new System.Drawing.PointF[4];
                for (int i = 0; i < 4; ++i)
                {
                    p[i] = GetPoint(i).DrawingPoint;
                }

                return p;
            }
        }

        public void Fill(System.Drawing.Graphics g, System.Drawing.Brush brush)
        {
            g.FillPolygon(brush, DrawingPoints);
        }

        public void Frame(System.Drawing.Graphics g, System.Drawing.Pen pen)
        {
            g.DrawPolygon(pen, DrawingPoints);
        }

        /// <summary>
        /// Moves the top-left corner by a vector of length size at rotation plus 225 degrees, then
        /// grows width and height by the square root of 2 times size. For size 2, both grow by
        /// about 2.83.
        /// </summary>
        public void Inflate(float size)
        {
            VectorF v = VectorF.AngleVectorE0(rotation + Classes.Math.MathRoutines.Deg2Rad(225));
            v = v.LengthVector(size);
            PointF p = new PointF(x, y) + v;

            x = p.X;
            y = p.Y;

            float diag = (float)System.Math.Sqrt(2) * size;
            width += diag;
            height += diag;
        }

        /// <summary>
        /// Copies the fields directly, including the cached sin and cos, so no trig is recomputed.
        /// The initializer overwrites the values set by the parameterless constructor.
        /// </summary>
        public object Clone()
        {
            return new RotatedRectangle()
            {
                x = this.x,
                y = this.y,
                height = this.height,
                width = this.width,
                rotation = this.rotation,
                sin = this.sin,
                cos = this.cos
            };
        }
    }
}
