/*
 * A bitmap handle drawn on one side of a selection. Its Location chooses the cursor and bitmap it
 * shows, and all four images are loaded from embedded resources keyed on the ShearHandle type.
 */
using System;
using System.Windows.Forms;

using Bitmap = System.Drawing.Bitmap;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles
{
	internal class ShearHandle : AbstractBitmapHandle
	{
		#region types
		public enum Locations
		{
			Top,
			Bottom,
			Left,
			Right
		}
		#endregion
		
		#region fields
		/// <summary>
		/// Static, so the cursors and bitmaps are loaded once and shared by every ShearHandle
		/// instance.
		/// </summary>
		private static readonly Cursor shearWECursor = new Cursor (typeof (ShearHandle), "shearWE.cur");
		private static readonly Cursor shearNSCursor = new Cursor (typeof (ShearHandle), "shearNS.cur");
		private static readonly Bitmap shearWEBitmap = new Bitmap (typeof (ShearHandle), "shearWE.bmp");
		private static readonly Bitmap shearNSBitmap = new Bitmap (typeof (ShearHandle), "shearNS.bmp");

		private Locations location;
		#endregion

		#region constructor/destructor
		public ShearHandle(PointF center, IEditor editor, Locations location) : base(center, editor)
		{
			this.location = location;
		}
		#endregion

		#region overrides
		#region properties
		public Locations Location
		{
			get {  return location; }
		}
		/// <summary>
		/// Left and Right handles show the north-south cursor, and Top and Bottom show the
		/// west-east one; an enum value outside the four names yields null.
		/// </summary>
		public override Cursor AboveCursor
		{
			get {
				switch (location)
				{
					case Locations.Left:
					case Locations.Right:
						return shearNSCursor;
					case Locations.Top:
					case Locations.Bottom:
						return shearWECursor;
					default:
						return null;
				}
			}
		}
		#endregion
		#endregion
		#region methods
		/// <summary>
		/// Uses the same mapping as AboveCursor, so a handle's bitmap always matches its cursor.
		/// </summary>
		protected override Bitmap Bitmap
		{
			get
			{
				switch (location)
				{
					case Locations.Left:
					case Locations.Right:
						return shearNSBitmap;
					case Locations.Top:
					case Locations.Bottom:
						return shearWEBitmap;
					default:
						return null;
				}
			}
		}
		#endregion
	}
}
