using System;
using System.Collections;
using System.Drawing;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Highlights;

using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;


namespace bradeto.Lib.Controls.ChemEdit.Shapes {
  /// <summary>
  /// Polygon shape.
  /// </summary>
  internal sealed class Polygon : IEdgeShaped, ICloneable
    {
    /// <summary>
    /// A list of points defining the polygon
    /// </summary>
    ArrayList points = new ArrayList();

    /// <summary>
    /// Creates a polygon instance.
    /// </summary>      
    public Polygon() {
      // No code - fully managed resources only
    }

    /// <summary>
    /// Creates a polygon instance.
    /// </summary>
    /// <param name="points">List of points defining the polygon</param>      
    public Polygon(IEnumerable points) {
      // Each element must be a PointF or the cast throws. The points go into this polygon's own
      // list, not the caller's collection.
      IEnumerator enu = points.GetEnumerator();
      while (enu.MoveNext()) {
        PointF point = (PointF)enu.Current;
        this.points.Add(point);
      }
    }

    /// <summary>
    /// Add point to the polygon
    /// </summary>
    /// <param name="point">The point to add</param>
    public void AddPoint(PointF point){
      points.Add(point);
    }

    /// <summary>
    /// Checks whether edges of this shape are borders. Always returns <c>true</c>.
    /// </summary>
    public bool EdgesAreBorders {
      get {
        return true;
      }
    }

    /// <summary>
    /// Gets the number of edges for the polygon
    /// </summary>
    /// <value>The number of edges in the polygon</value>
    public int EdgeCount {
      get {
        // The closing edge runs from the last point back to the first, so n points give n edges.
        return points.Count;
      }
    }

    /// <summary>
    /// Get an edge from the polygon defined by an index
    /// </summary>
    /// <param name="index">The edge index</param>
    public LineF GetEdge(int index) {
      PointF p1 = (PointF)points[index];
      // Wraps to point 0: with four points, edge 3 joins point 3 and point 0.
      PointF p2 = (PointF)points[(index + 1) % points.Count];
      return new LineF(p1, p2);
    }
   
    /// <summary>
    /// The polygon as an array of PointF
    /// </summary>
    /// <value>The polygon as an array of PointF</value>
    public System.Drawing.PointF[] DrawingPoints {
      get {
        System.Drawing.PointF[] result = new System.Drawing.PointF[points.Count];
        for (int i = 0; i < points.Count; i++) {
          result[i] = ((PointF)points[i]).DrawingPoint;
        }
        return result;
      }
    }

    /// <summary>
    /// Tests if the Polygon contains a given PointF.
    /// </summary>    
    public bool Contains(PointF p) {
      // Fewer than three points enclose no area, matching IsEmpty.
      if (points.Count < 3)
        return false;

      // A vertex counts as contained. There, one vector below would have zero length and no
      // direction.
      foreach (PointF point in points) {
        if (point == p)
          return true;
      }

      // Summing the signed angles between successive vertex vectors gives about plus or minus 360
      // degrees for a point inside and about 0 outside.
      float angle = 0;
      for (int i = 0; i < points.Count; i++) {
        int p0 = i;
        int p1 = (i + 1) % points.Count;
        VectorF vecP0 = new VectorF(p, (PointF)points[p0]);
        VectorF vecP1 = new VectorF(p, (PointF)points[p1]);
        angle += vecP0.AngleTo(vecP1);
      }
      angle = MathRoutines.Rad2Deg(angle);
      // The wide closed windows 90..450 and -450..-90 accept either winding direction and absorb
      // rounding in the angle sum.
      return (MathRoutines.InRangeClosed(90f, 450f, angle) || MathRoutines.InRangeClosed(-450f, -90f, angle));
    }

    /// <summary>
    /// Gets the bounding rectangle for the given polygon (slow)
    /// </summary>
    /// <value>The bounding rectangle for the polygon.</value>
    public Rectangle BoundingRectangle {
      get {
        if (points.Count == 0) {
          return new Rectangle(0, 0, 0, 0);
        }

        // Extreme start values let the first point set all four bounds. Points (1,5) and (4,2)
        // give left 1, top 2, width 3, height 3.
        float left = float.MaxValue;
        float right = float.MinValue;
        float top = float.MaxValue;
        float bottom = float.MinValue;
        foreach (PointF point in points) {
          if (point.X < left)
            left = point.X;
          if (point.X > right)
            right = point.X;
          if (point.Y < top)
            top = point.Y;
          if (point.Y > bottom)
            bottom = point.Y;
        }

        return new Rectangle(left, top, right - left, bottom - top);
      }
    }

    /// <summary>
    /// Checks the shape for emptyness.
    /// </summary>    
    public bool IsEmpty {
      get {
        // EdgeCount equals the point count, so fewer than three points is empty, as in Contains.
        return EdgeCount < 3;
      }
    }

    /// <summary>
    /// Inflates the polygon in all directions. Not supported yet.
    /// </summary>    
    public void Inflate(float size) {
      throw new ApplicationException("Inflating of polygons not supported yet");
    }

    /// <summary>
    /// Determines whether a ray intersects this polygon and where the intersection point lies.
    /// </summary>
    /// <param name="ray">Ray to intersect with this polygon instance.</param>
    /// <param name="isp">Reference parameter which returns the intersection point.</param>
    /// <returns>Returns whether a ray intersects this polygon and where the intersection point lies.</returns>
    public bool RayIntersects(RayF ray, ref PointF isp) {
      bool isfirstpoint = false;
      for (int i = 0; i < EdgeCount; i++) {
        LineF edge = GetEdge(i);
        PointF tmpisp = PointF.Null;
        if (edge.Intersects(ray, ref tmpisp)) {
          if (!isfirstpoint) {
            isfirstpoint = true;
            isp = tmpisp;
          }
          else {
            // Keeps the intersection farthest from the ray's base point. isp is written only when
            // some edge is hit.
            float old = (new LineF(ray.BasePoint, isp)).Length;
            float newval = (new LineF(ray.BasePoint, tmpisp)).Length;
            if (newval > old) {
              isp = tmpisp;
            }
          }
        }
      }
      return isfirstpoint;
    }

    /// <summary>
    /// Paints the shape onto the provided graphics with an initialized solid brush of the provided color.
    /// </summary>
    /// <param name="g">Graphics to paint to.</param>
    /// <param name="brush">Brush to use for filling shape's interior.</param>    
    public void Fill(Graphics g, Brush brush) {
      g.FillPolygon(brush, DrawingPoints);
    }

    /// <summary>
    /// Paints the shape's border onto the provided graphics with an initialized pen of the provided color and solid line style.
    /// </summary>
    /// <param name="g">Graphics to paint to.</param>
    /// <param name="pen">Pen to use for painting the border.</param>    
    public void Frame(Graphics g, System.Drawing.Pen pen) {
      g.DrawPolygon(pen, DrawingPoints);
    }

    /// <summary>
    /// Clones the polygon
    /// </summary>    
    public object Clone(){
      // The constructor copies each point into a new list, so the clone does not share the list
      // with this polygon.
      return new Polygon(points);
    }
  }
}
