using System;
using bradeto.Lib.Classes.Math.Math2D;
using Graphics = System.Drawing.Graphics;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
using RectangleF = System.Drawing.RectangleF;

namespace bradeto.Lib.Controls.ChemEdit.Shapes
{
	/// <summary>
	/// Axis-aligned rectangle shape in model coordinates.
	/// The y-axis grows downwards as on the screen, so the upper left corner
	/// is the corner with the smallest coordinates.
	/// </summary>
	internal sealed class Rectangle : IEdgeShaped, ICloneable
	{
		/// <summary>
		/// Left coordinate.
		/// </summary>
		private float x;
		/// <summary>
		/// Top coordinate.
		/// </summary>
		private float y;
		/// <summary>
		/// Extent in x-direction.
		/// </summary>
		private float width;
		/// <summary>
		/// Extent in y-direction.
		/// </summary>
		private float height;

		#region Construction

		/// <summary>
		/// Creates an empty rectangle.
		/// </summary>
		public Rectangle() : this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Creates the rectangle spanned by two opposite corners, given in any order.
		/// </summary>
		/// <param name="p1">One corner.</param>
		/// <param name="p2">The opposite corner.</param>
		public Rectangle(PointF p1, PointF p2)
			: this(System.Math.Min(p1.X, p2.X), System.Math.Min(p1.Y, p2.Y),
			       System.Math.Abs(p2.X - p1.X), System.Math.Abs(p2.Y - p1.Y))
		{
		}

		/// <summary>
		/// Creates a rectangle from its upper left corner and its size.
		/// </summary>
		/// <param name="x">Left coordinate.</param>
		/// <param name="y">Top coordinate.</param>
		/// <param name="width">Extent in x-direction.</param>
		/// <param name="height">Extent in y-direction.</param>
		public Rectangle(float x, float y, float width, float height)
		{
			// No normalization: a negative width or height is stored as given and makes IsEmpty
			// true. The two-corner constructor sorts its corners, so (5,1) and (2,4) give x 2, y
			// 1, width 3, height 3.
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Creates a rectangle from a drawing rectangle.
		/// </summary>
		/// <param name="r">The drawing rectangle.</param>
		public Rectangle(RectangleF r) : this(r.X, r.Y, r.Width, r.Height)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the left coordinate.
		/// </summary>
		public float X
		{
			get {return this.x;}
		}

		/// <summary>
		/// Gets the top coordinate.
		/// </summary>
		public float Y
		{
			get {return this.y;}
		}

		/// <summary>
		/// Gets the extent in x-direction.
		/// </summary>
		public float Width
		{
			get {return this.width;}
		}

		/// <summary>
		/// Gets the extent in y-direction.
		/// </summary>
		public float Height
		{
			get {return this.height;}
		}

		/// <summary>
		/// Gets the center point.
		/// </summary>
		public PointF Center
		{
			// x 2 with width 4 gives center x 4.
			get {return new PointF(this.x + 0.5f * this.width, this.y + 0.5f * this.height);}
		}

		/// <summary>
		/// Gets the upper left corner (smallest coordinates).
		/// </summary>
		public PointF UpperLeft
		{
			get {return new PointF(this.x, this.y);}
		}

		/// <summary>
		/// Gets the upper right corner.
		/// </summary>
		public PointF UpperRight
		{
			get {return new PointF(this.x + this.width, this.y);}
		}

		/// <summary>
		/// Gets the lower left corner.
		/// </summary>
		public PointF LowerLeft
		{
			get {return new PointF(this.x, this.y + this.height);}
		}

		/// <summary>
		/// Gets the lower right corner (largest coordinates).
		/// </summary>
		public PointF LowerRight
		{
			get {return new PointF(this.x + this.width, this.y + this.height);}
		}

		/// <summary>
		/// Gets the top edge, from the upper left to the upper right corner.
		/// </summary>
		public LineF TopLine
		{
			get {return new LineF(this.UpperLeft, this.UpperRight);}
		}

		/// <summary>
		/// Gets the bottom edge, from the lower left to the lower right corner.
		/// </summary>
		public LineF BottomLine
		{
			get {return new LineF(this.LowerLeft, this.LowerRight);}
		}

		/// <summary>
		/// Gets the left edge, from the upper left to the lower left corner.
		/// </summary>
		public LineF LeftLine
		{
			get {return new LineF(this.UpperLeft, this.LowerLeft);}
		}

		/// <summary>
		/// Gets the right edge, from the upper right to the lower right corner.
		/// </summary>
		public LineF RightLine
		{
			get {return new LineF(this.UpperRight, this.LowerRight);}
		}

		/// <summary>
		/// Gets the smallest integer drawing rectangle that encloses this rectangle.
		/// </summary>
		public System.Drawing.Rectangle DrawingRectangle
		{
			get
			{
				// Rounds outward so partly covered pixels are included: x 1.5, width 2 gives left
				// 1, right 4, width 3.
				return System.Drawing.Rectangle.FromLTRB(
					(int)System.Math.Floor(this.x), (int)System.Math.Floor(this.y),
					(int)System.Math.Ceiling(this.x + this.width), (int)System.Math.Ceiling(this.y + this.height));
			}
		}

		/// <summary>
		/// Gets this rectangle as a drawing rectangle.
		/// </summary>
		public RectangleF DrawingRectangleF
		{
			get {return new RectangleF(this.x, this.y, this.width, this.height);}
		}

		#endregion

		#region Operations

		/// <summary>
		/// Determines whether this rectangle and <code>r</code> overlap.
		/// Empty rectangles overlap nothing.
		/// </summary>
		/// <param name="r">The other rectangle.</param>
		public bool Intersects(Rectangle r)
		{
			if (r == null || r.IsEmpty || this.IsEmpty) return false;
			// Comparisons are strict, so rectangles that only touch do not intersect: x 0 width 2
			// and x 2 width 1 share only x 2. Contains, by contrast, includes the border.
			return r.x < this.x + this.width && this.x < r.x + r.width
				&& r.y < this.y + this.height && this.y < r.y + r.height;
		}

		/// <summary>
		/// Returns the common area of this rectangle and <code>r</code>;
		/// an empty rectangle if they don't overlap.
		/// </summary>
		/// <param name="r">The other rectangle.</param>
		public Rectangle Intersection(Rectangle r)
		{
			if (!this.Intersects(r)) return new Rectangle();

			// Intersects has confirmed overlap, so right exceeds left, bottom exceeds top, and the
			// result is not empty.
			float left = System.Math.Max(this.x, r.x);
			float top = System.Math.Max(this.y, r.y);
			float right = System.Math.Min(this.x + this.width, r.x + r.width);
			float bottom = System.Math.Min(this.y + this.height, r.y + r.height);
			return new Rectangle(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Returns the smallest rectangle enclosing this rectangle and <code>r</code>.
		/// An empty rectangle (or <c>null</c>) adds nothing to the union.
		/// </summary>
		/// <param name="r">The other rectangle.</param>
		public Rectangle Union(Rectangle r)
		{
			// Every path returns a new instance, so a caller can change the result without
			// touching either input.
			if (r == null || r.IsEmpty) return (Rectangle)this.Clone();
			if (this.IsEmpty) return (Rectangle)r.Clone();

			// (0,0,2,2) with (3,1,1,3) gives left 0, top 0, right 4, bottom 4, so (0,0,4,4).
			float left = System.Math.Min(this.x, r.x);
			float top = System.Math.Min(this.y, r.y);
			float right = System.Math.Max(this.x + this.width, r.x + r.width);
			float bottom = System.Math.Max(this.y + this.height, r.y + r.height);
			return new Rectangle(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Returns the smallest rectangle enclosing this rectangle and the drawing rectangle <code>r</code>.
		/// An empty rectangle adds nothing to the union.
		/// </summary>
		/// <param name="r">The drawing rectangle.</param>
		public Rectangle Union(RectangleF r)
		{
			// A RectangleF with zero width or height converts to an empty rectangle and adds
			// nothing.
			return this.Union(new Rectangle(r));
		}

		/// <summary>
		/// Enlarges this rectangle to the union of itself and <code>r</code>.
		/// </summary>
		/// <param name="r">The rectangle to enclose.</param>
		public void UnionWith(Rectangle r)
		{
			// The union is built first and then copied into the fields, so an empty rectangle
			// takes over all of r's values.
			Rectangle u = this.Union(r);
			this.x = u.x;
			this.y = u.y;
			this.width = u.width;
			this.height = u.height;
		}

		#endregion

		#region IEdgeShaped Members

		/// <summary>
		/// Checks whether edges of this shape are borders. Always returns <c>true</c>.
		/// </summary>
		public bool EdgesAreBorders
		{
			get {return true;}
		}

		/// <summary>
		/// Gets the number of edges. Always 4.
		/// </summary>
		public int EdgeCount
		{
			get {return 4;}
		}

		/// <summary>
		/// Gets an edge: 0 top, 1 right, 2 bottom, 3 left, running clockwise on the screen.
		/// </summary>
		/// <param name="index">The edge index.</param>
		public LineF GetEdge(int index)
		{
			// Each edge starts where the previous one ends, so the four edges form a closed
			// outline.
			switch (index)
			{
				case 0:
					return new LineF(this.UpperLeft, this.UpperRight);
				case 1:
					return new LineF(this.UpperRight, this.LowerRight);
				case 2:
					return new LineF(this.LowerRight, this.LowerLeft);
				case 3:
					return new LineF(this.LowerLeft, this.UpperLeft);
			}
			// Any index outside 0 to 3 throws.
			throw new ArgumentOutOfRangeException("index");
		}

		/// <summary>
		/// Gets a copy of this rectangle.
		/// </summary>
		public Rectangle BoundingRectangle
		{
			// A copy, so callers may inflate or union it without changing this rectangle.
			get {return (Rectangle)this.Clone();}
		}

		/// <summary>
		/// Checks the rectangle for emptiness: a rectangle without area is empty.
		/// </summary>
		public bool IsEmpty
		{
			// Zero width or height counts as empty, so a line-shaped rectangle contains no point
			// and intersects nothing.
			get {return this.width <= 0 || this.height <= 0;}
		}

		/// <summary>
		/// Tests if the rectangle contains a point; the border belongs to the rectangle.
		/// An empty rectangle contains nothing.
		/// </summary>
		/// <param name="p">The point to test.</param>
		public bool Contains(PointF p)
		{
			if (this.IsEmpty) return false;
			// Both bounds are inclusive: with x 0 and width 2, points at x 0 and x 2 are inside.
			return this.x <= p.X && p.X <= this.x + this.width
				&& this.y <= p.Y && p.Y <= this.y + this.height;
		}

		/// <summary>
		/// Determines whether a ray intersects the edges of this rectangle and where the intersection point lies.
		/// </summary>
		/// <param name="ray">Ray to intersect with this rectangle.</param>
		/// <param name="isp">Returns the intersection point farthest from the ray's base point.</param>
		/// <returns>Returns whether the ray intersects an edge.</returns>
		public bool RayIntersects(RayF ray, ref PointF isp)
		{
			// isp is written only when an edge is hit. Among several hits, the one farthest from
			// the base point wins.
			bool result = false;
			for (int i = 0; i < this.EdgeCount; i++)
			{
				PointF isp2 = PointF.Null;
				if (this.GetEdge(i).Intersects(ray, ref isp2))
				{
					if (!result)
					{
						result = true;
						isp = isp2;
					}
					else
					{
						VectorF v1 = new VectorF(ray.BasePoint, isp);
						VectorF v2 = new VectorF(ray.BasePoint, isp2);
						if (v2.Length > v1.Length) isp = isp2;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Inflates the rectangle by <code>size</code> on every side.
		/// </summary>
		/// <param name="size">The distance to move each edge outwards.</param>
		public void Inflate(float size)
		{
			// A negative size shrinks the rectangle. With x 0 and width 4, inflating by 1 gives x
			// -1, width 6, and by -2 gives width 0, which is empty.
			this.x -= size;
			this.y -= size;
			this.width += 2 * size;
			this.height += 2 * size;
		}

		/// <summary>
		/// Paints the rectangle's interior.
		/// </summary>
		/// <param name="g">Graphics to paint to.</param>
		/// <param name="brush">Brush to use for filling the interior.</param>
		public void Fill(Graphics g, Brush brush)
		{
			g.FillRectangle(brush, this.x, this.y, this.width, this.height);
		}

		/// <summary>
		/// Paints the rectangle's border.
		/// </summary>
		/// <param name="g">Graphics to paint to.</param>
		/// <param name="pen">Pen to use for painting the border.</param>
		public void Frame(Graphics g, Pen pen)
		{
			g.DrawRectangle(pen, this.x, this.y, this.width, this.height);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones the rectangle.
		/// </summary>
		public object Clone()
		{
			// A new instance with the same four values; nothing is shared.
			return new Rectangle(this.x, this.y, this.width, this.height);
		}

		#endregion
	}
}
