/*
 * Treats a list of rectangles as one edge-shaped outline: edges are numbered four per rectangle,
 * point and ray tests run over every rectangle, and filling and inflating act on each one, while
 * framing and bounds use their union. Edge indices depend on insertion order.
 */
using System;
using System.Collections;
using System.Drawing;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Shapes
{
	internal sealed class MultiRectangle : IEdgeShaped, ICloneable
	{
		/// <summary>
		/// Holds Rectangle objects only; every accessor casts its elements to Rectangle.
		/// </summary>
		private ArrayList rectangles = new ArrayList();
		

		public void Add(Rectangle r)
		{
			if (r == null || r.IsEmpty) return;
			this.rectangles.Add(r.Clone()); // evtl. ist sogar ein Doppelclone nötig.
		}
	
		public void Add(MultiRectangle mr)
		{
			if (mr == null || mr.IsEmpty) return;
			// Adds the other container's rectangle objects themselves, not clones, so both
			// containers then share them and Inflate on one also changes the other.
			foreach (Rectangle r in mr.rectangles) this.rectangles.Add(r);
		}

		public void Add(RectangleF r)
		{
			if (r.IsEmpty) return;
			// Builds a new Rectangle from the float values, so the stored rectangle is not tied to
			// the caller's value.
			Rectangle r2 = new Rectangle(r.X, r.Y, r.Width, r.Height);
			this.rectangles.Add(r2);
		}

		public bool EdgesAreBorders
		{
			get {return false;}
		}

		public int EdgeCount
		{
			get {return this.rectangles.Count*4;}
		}

		public LineF GetEdge(int index)
		{
			// Edge index 9, for example, selects rectangle 2 and its edge 1; an index at or beyond
			// EdgeCount fails in the list lookup.
			int ri = index/4;
			int ei = index%4;
			Rectangle r = (Rectangle)this.rectangles[ri];
			return r.GetEdge(ei);
		}

		public Rectangle BoundingRectangle
		{
			get
			{
				Rectangle r = new Rectangle(0, 0, 0, 0);
				foreach (Rectangle rr in this.rectangles) r = r.Union(rr);
				return r;
			}
		}

		public bool IsEmpty
		{
			get
			{
				bool b = true;
				// True when the list is empty or every rectangle in it is empty.
				foreach (Rectangle r in this.rectangles) b &= r.IsEmpty;
				return b;
			}
		}

		public bool Contains(PointF p)
		{
			foreach (Rectangle r in this.rectangles) 
				if (r.Contains(p)) return true;
			return false;
		}

		public bool RayIntersects (RayF ray, ref PointF isp)
		{
			bool result = false;

			foreach (Rectangle r in this.rectangles)
			{
				PointF isp2 = PointF.Null;
				if (r.RayIntersects(ray, ref isp2))
				{
					if (result == false) 
					{
						result = true; 
						isp = isp2;
					}
					else
					{
						VectorF v1 = new VectorF(ray.BasePoint, isp);
						VectorF v2 = new VectorF(ray.BasePoint, isp2);
						// When several rectangles are hit, the hit farthest from the ray's base
						// point is kept.
						if (v2.Length > v1.Length) isp = isp2;
					}
				}
			}

			return result;
		}

		public void Fill(Graphics g, Brush brush)
		{
			foreach (Rectangle r in this.rectangles) r.Fill (g, brush);
		}

		public void Frame(Graphics g, Pen pen)
		{
			RectangleF r = this.BoundingRectangle.DrawingRectangleF;
			g.DrawRectangle(pen, r.Left, r.Top, r.Width, r.Height);
		}

		public void Inflate(float size)
		{
			foreach (Rectangle r in this.rectangles) r.Inflate(size);
		}

		#region ICloneable-Member

		public object Clone()
		{
			MultiRectangle result = new MultiRectangle();
			foreach (Rectangle r in this.rectangles) result.Add(r);
			return result;
		}

		#endregion
	}
}
