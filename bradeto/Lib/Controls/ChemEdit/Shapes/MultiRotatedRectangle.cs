/*
 * Treats a list of rotated rectangles as one edge-shaped object. Add stores the result of Clone
 * for each rectangle rather than the caller's instance. Edges are numbered four per rectangle in
 * insertion order. A point is contained when any member contains it. The whole shape is empty only
 * when every member is empty, and a list with no members counts as empty.
 */
using System;
using System.Collections;
using System.Drawing;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Shapes
	{
	internal sealed class MultiRotatedRectangle : IEdgeShaped, ICloneable
		{	
		private ArrayList rectangles=new ArrayList();
		#region IEdgeShaped Members

		public void Add(RotatedRectangle r)
			{
			rectangles.Add(r.Clone());
			}
		public void Add(MultiRotatedRectangle mr)
			{
			foreach(RotatedRectangle rr in mr.rectangles)
				rectangles.Add(rr.Clone());
			}
		public bool EdgesAreBorders
			{
			get
				{
				return false;
				}
			}

		public int EdgeCount
			{
			get
				{
				// all rectangles times four
				return rectangles.Count*4;
				}
			}

		/// <summary>
		/// For example, index 9 maps to rectangle 2, edge 1. An index at or beyond EdgeCount fails
		/// inside the ArrayList lookup.
		/// </summary>
		public LineF GetEdge(int index)
			{
			// get rectangle index
			int rectIdx=index/4;
			int eIdx=index%4;

			// get rectangle
			RotatedRectangle rr=(RotatedRectangle)rectangles[rectIdx];

			return rr.GetEdge(eIdx);
			}

		#endregion

		#region IShaped Members

		public Rectangle BoundingRectangle
			{
			get
				{
				Rectangle ret=new Rectangle(0,0,0,0);

				foreach(RotatedRectangle rr in rectangles)
					ret=ret.Union(rr.BoundingRectangle);

				return ret;
				}
			}

		public bool IsEmpty
			{
			get
				{
				bool ret=true;

				foreach(RotatedRectangle rr in rectangles)
					ret&=rr.IsEmpty;

				return ret;
				}
			}

		public bool Contains(PointF p)
			{
			foreach(RotatedRectangle rr in rectangles)
				if(rr.Contains(p))
					return true;

			return false;
			}

		/// <summary>
		/// Of all the members the ray hits, this keeps the intersection point farthest from the
		/// ray's base point. When no member is hit, it returns false and leaves isp unchanged.
		/// </summary>
		public bool RayIntersects(RayF ray, ref PointF isp)
			{
			bool includes=false;

			foreach(RotatedRectangle rr in rectangles)
				{
				PointF tisp=PointF.Null;

				if(rr.RayIntersects(ray,ref tisp))
					{
					if(!includes)
						{
						isp=tisp;
						includes=true;
						}
					else
						{
						VectorF v=new VectorF(ray.BasePoint,isp);
						VectorF tv=new VectorF(ray.BasePoint,tisp);

						if(tv.Length > v.Length)
							isp=tisp;
						}
					}
				}

			return includes;
			}

		public void Fill(Graphics g, Brush brush)
			{
			foreach(RotatedRectangle rr in rectangles)
				rr.Fill(g,brush);
			}

		public void Frame(Graphics g, Pen pen)
			{
			foreach(RotatedRectangle rr in rectangles)
				rr.Frame(g,pen);
			}


		public void Inflate(float size)
			{
			foreach(RotatedRectangle rr in rectangles)
				rr.Inflate(size);
			}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// This copies through Add, so each member rectangle is cloned again for the new instance.
		/// </summary>
		public object Clone()
			{
			MultiRotatedRectangle mr=new MultiRotatedRectangle();

			foreach(RotatedRectangle rr in rectangles)
				mr.Add(rr);

			return mr;
			}

		#endregion
		}
	}
