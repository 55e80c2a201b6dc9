using System;

using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Shapes
{
    /// <summary>
    /// Interface of shapes that are described by a set of edges.
    /// </summary>
	internal interface IEdgeShaped : ICloneable
	{
		bool EdgesAreBorders { get; }
		int EdgeCount { get; }
		/// <summary>
		/// Valid indices are 0 to EdgeCount - 1.
		/// </summary>
		LineF GetEdge(int index);
		/// <summary>
		/// isp is ref, so callers must assign it before calling.
		/// </summary>
		bool RayIntersects(RayF ray, ref PointF isp);
		Rectangle BoundingRectangle { get; }
		bool IsEmpty { get; }
		bool Contains(PointF p);
		void Inflate(float size);
		void Fill(System.Drawing.Graphics g, System.Drawing.Brush brush);
		void Frame(System.Drawing.Graphics g, System.Drawing.Pen pen);
	}
}
