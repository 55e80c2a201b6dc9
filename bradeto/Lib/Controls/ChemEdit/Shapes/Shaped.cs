using System;
using System.Drawing;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Shapes
  {
  // Base class for all shaped objects

  internal interface IShaped : ICloneable
    {
    Rectangle BoundingRectangle		{get;}

    bool IsEmpty					{get;}

    bool Contains(PointF p);
    /// <summary>
    /// Implementations here write isp only when returning true, and then set it to the hit farthest
    /// from the ray's base point.
    /// </summary>
    bool RayIntersects(RayF ray,ref PointF isp);
    
    void Inflate(float size);

    // interface if we need to do some drawing
    // these methodes should only be used for test reason 
    void Fill(Graphics g,Brush brush);
    void Frame(Graphics g,Pen pen);    
    }
  }
