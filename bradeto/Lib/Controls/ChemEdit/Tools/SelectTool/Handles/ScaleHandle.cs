/*
 * A selection handle placed at one of eight compass positions around a box. Every instance draws
 * the same bitmap, and the mouse cursor shown over the handle follows the axis along which that
 * position resizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles
{
  /// <summary>
  /// Description of ScaleHandle.
  /// </summary>
  internal class ScaleHandle : AbstractBitmapHandle
  {
    #region static
    /// <summary>
    /// The Bitmap(Type, string) constructor loads an embedded resource looked up next to this type;
    /// the static field means all handles share one image.
    /// </summary>
    private static readonly Bitmap scaleHandle = new Bitmap(typeof(ScaleHandle), "scale.bmp");
    #endregion
    #region Constructor region
    public ScaleHandle(PointF center, IEditor editor, Locations location) : base(center, editor)
    {
      this.location = location;
    }

    private Locations location;
    #endregion
    #region Interface
    public Locations Location
    {
      get { return location; }
    }
    #endregion
    #region AbstractBitmapHandle overrides
    public override Cursor AboveCursor
    {
      get
      {
        // Opposite positions share a cursor because they drag along the same axis: North and South
        // vertical, NorthEast and SouthWest on one diagonal, and so on.
        switch (location)
        {
          case Locations.North:
          case Locations.South:
            return Cursors.SizeNS;
          case Locations.NorthEast:
          case Locations.SouthWest:
            return Cursors.SizeNESW;
          case Locations.East:
          case Locations.West:
            return Cursors.SizeWE;
          case Locations.SouthEast:
          case Locations.NorthWest:
            return Cursors.SizeNWSE;
          default:
            // Reached only for values outside the declared enum, for example an int cast to
            // Locations.
            return Cursors.Arrow;
        }
      }
    }

    protected override Bitmap Bitmap
    {
      get { return scaleHandle; }
    }
    #endregion
    /// <summary>
    /// Declared clockwise from North, so the values run from North = 0 to NorthWest = 7.
    /// </summary>
    public enum Locations : int {North, NorthEast, East, SouthEast, South, SouthWest, West, NorthWest};
  }
}
