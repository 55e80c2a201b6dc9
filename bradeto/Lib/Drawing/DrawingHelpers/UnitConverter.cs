using System.Drawing;
using System.Drawing.Drawing2D;

namespace bradeto.Lib.Drawing.DrawingHelpers
{
	/// <summary>
	/// Converts drawing dimensions.
	/// </summary>
	public sealed class UnitConverter
	{
		/// <summary>
		/// Private default constructor to prevent instantiation.
		/// </summary>
		private UnitConverter()
		{
			// Empty;
		}

		/// <summary>
		/// Converts an X from drawing units to graphics page units.
		/// </summary>
		/// <param name="g">The graphics context.</param>
		/// <param name="srcX">The X to convert.</param>
		/// <param name="srcUnit">The unit of the X to convert.</param>
		/// <returns>The X in graphics page units.</returns>
		public static float ConvertXToGraphicsPage(Graphics g, float srcX, GraphicsUnit srcUnit)
		{
			// Zero is only a default; every GraphicsUnit value is handled below.
			float gpX = 0;

			// To get pixels.
			switch(srcUnit)
			{
				case GraphicsUnit.Display:
					// Display is taken as 1/75 inch, Document as 1/300 inch and Point as 1/72
					// inch. For example, 10 mm at 96 dpi gives 10 * 96 / 25.4 ≈ 37.8 pixels.
					gpX = srcX * g.DpiX/75;
					break;

				case GraphicsUnit.Document:
					gpX = srcX * g.DpiX/300;
					break;

				case GraphicsUnit.Inch:
					gpX = srcX * g.DpiX;
					break;

				case GraphicsUnit.Millimeter:
					gpX = srcX * g.DpiX / 25.4F;
					break;

				case GraphicsUnit.Pixel:
					gpX = srcX;
					break;

				case GraphicsUnit.Point:
					gpX = srcX * g.DpiX / 72;
					break;

				case GraphicsUnit.World:
				{
					// A distance is measured as the difference of two transformed points so that
					// any translation cancels out and only scale, rotation and shear apply.
					PointF[] wp = new PointF[2];
					wp[0] = new PointF(0, 0);
					wp[1] = new PointF(srcX, 0);
					g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, wp);
					gpX = wp[1].X - wp[0].X;
					break;
				}
			}

			// PointF to get the x coordinate.
			PointF[] gp = new PointF[2];
			gp[0] = new PointF(0, 0);
			gp[1] = new PointF(gpX, 0);
			// The pixel distance becomes a page-unit distance, again as a difference of two points
			// so offsets cancel.
			TransformDeviceToPage(g, gp);

			return gp[1].X - gp[0].X;
		}

		/// <summary>
		/// Converts an X from graphics page units to drawing units.
		/// </summary>
		/// <param name="g">The graphics context.</param>
		/// <param name="graphicsX">The X to convert.</param>
		/// <param name="destUnit">The unit to convert the X to.</param>
		/// <returns>The X in the destination unit.</returns>
		public static float ConvertXFromGraphicsPage(Graphics g, float graphicsX, GraphicsUnit destUnit)
		{
			// Use PointF to transform coordinates.
			PointF[] gp = new PointF[2];
			gp[0] = new PointF(0, 0);
			gp[1] = new PointF(graphicsX, 0);
			// This is the reverse of ConvertXToGraphicsPage: page distance to pixels first, then
			// pixels to the destination unit.
			TransformPageToDevice(g, gp);
			float gpDist = gp[1].X - gp[0].X;

			// Then use the ratio of the resolution and the unit to convert
			// from pixels to the destination unit.
			float destDist = 0;
			switch(destUnit)
			{
				case GraphicsUnit.Display:
					// For example, 96 pixels at 96 dpi give 75 Display units, 300 Document units
					// or 72 points.
					destDist = gpDist * 75F / g.DpiX;
					break;

				case GraphicsUnit.Document:
					destDist = gpDist * 300F / g.DpiX;
					break;

				case GraphicsUnit.Inch:
					destDist = gpDist / g.DpiX;
					break;

				case GraphicsUnit.Millimeter:
					destDist = gpDist * 25.4F / g.DpiX;
					break;

				case GraphicsUnit.Pixel:
					destDist = gpDist;
					break;

				case GraphicsUnit.Point:
					destDist = gpDist * 72F / g.DpiX;
					break;

				case GraphicsUnit.World:
				{
					// PointF to get the x coordinate.
					gp[0] = new PointF(0, 0);
					gp[1] = new PointF(gpDist, 0);

					g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, gp);
					destDist = gp[1].X - gp[0].X;
					break;
				}
			}

			return destDist;
		}

		/// <summary>
		/// Converts a Y from drawing units to graphics page units.
		/// </summary>
		/// <param name="g">The graphics context.</param>
		/// <param name="srcY">The Y to convert.</param>
		/// <param name="srcUnit">The unit of the Y to convert.</param>
		/// <returns>The Y in graphics page units.</returns>
		public static float ConvertYToGraphicsPage(Graphics g, float srcY, GraphicsUnit srcUnit)
		{
			// Same as the X conversion, using DpiY and the y axis.
			float gpY = 0;

			// To get pixels.
			switch(srcUnit)
			{
				case GraphicsUnit.Display:
					gpY = srcY * g.DpiY/75;
					break;

				case GraphicsUnit.Document:
					gpY = srcY * g.DpiY/300;
					break;

				case GraphicsUnit.Inch:
					gpY = srcY * g.DpiY;
					break;

				case GraphicsUnit.Millimeter:
					gpY = srcY * g.DpiY / 25.4F;
					break;

				case GraphicsUnit.Pixel:
					gpY = srcY;
					break;

				case GraphicsUnit.Point:
					gpY = srcY * g.DpiY / 72;
					break;

				case GraphicsUnit.World:
				{
					PointF[] wp = new PointF[2];
					wp[0] = new PointF(0, 0);
					wp[1] = new PointF(0, srcY);
					g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, wp);
					gpY = wp[1].Y - wp[0].Y;
					break;
				}
			}

			// PointF to get the y coordinate.
			PointF[] gp = new PointF[2];
			gp[0] = new PointF(0, 0);
			gp[1] = new PointF(0, gpY);
			TransformDeviceToPage(g, gp);

			return gp[1].Y - gp[0].Y;
		}

		/// <summary>
		/// Converts a Y from graphics page units to drawing units.
		/// </summary>
		/// <param name="g">The graphics context.</param>
		/// <param name="graphicsY">The Y to convert.</param>
		/// <param name="destUnit">The unit to convert the Y to.</param>
		/// <returns>The Y in the destination unit.</returns>
		public static float ConvertYFromGraphicsPage(Graphics g, float graphicsY, GraphicsUnit destUnit)
		{
			// Use PointF to transform coordinates.
			PointF[] gp = new PointF[2];
			// Same as the X conversion, using DpiY and the y axis.
			gp[0] = new PointF(0, 0);
			gp[1] = new PointF(0, graphicsY);
			TransformPageToDevice(g, gp);
			float gpDist = gp[1].Y - gp[0].Y;

			// Then use the ratio of the resolution and the unit to convert
			// from pixels to the destination unit.
			float destDist = 0;
			switch(destUnit)
			{
				case GraphicsUnit.Display:
					destDist = gpDist * 75F / g.DpiY;
					break;

				case GraphicsUnit.Document:
					destDist = gpDist * 300F / g.DpiY;
					break;

				case GraphicsUnit.Inch:
					destDist = gpDist / g.DpiY;
					break;

				case GraphicsUnit.Millimeter:
					destDist = gpDist * 25.4F / g.DpiY;
					break;

				case GraphicsUnit.Pixel:
					destDist = gpDist;
					break;

				case GraphicsUnit.Point:
					destDist = gpDist * 72F / g.DpiY;
					break;

				case GraphicsUnit.World:
				{
					// PointF to get the y coordinate.
					gp[0] = new PointF(0, 0);
					gp[1] = new PointF(0, gpDist);

					g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, gp);
					destDist = gp[1].Y - gp[0].Y;
					break;
				}
			}

			return destDist;
		}



	
		/// <summary>
		/// Transforms points from device to page space, as g.TransformPoints does. libgdiplus
		/// (Mono off Windows) leaves them as they are; there the page unit is applied here.
		/// </summary>
		public static void TransformDeviceToPage(Graphics g, PointF[] points)
		{
			// On Windows TransformPoints already applies the page unit. Elsewhere the
			// device-to-page transform is done first and the unit scaling after it.
			g.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, points);
			if (System.Environment.OSVersion.Platform != System.PlatformID.Win32NT)
				ScaleByPageUnit(g, points, true);
		}

		/// <summary>
		/// Transforms points from page to device space, the inverse of TransformDeviceToPage.
		/// </summary>
		public static void TransformPageToDevice(Graphics g, PointF[] points)
		{
			// The unit scaling in the inverse direction follows the transform, the same order as
			// in TransformDeviceToPage.
			g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, points);
			if (System.Environment.OSVersion.Platform != System.PlatformID.Win32NT)
				ScaleByPageUnit(g, points, false);
		}

		/// <summary>
		/// A text's measured bounds in page units. libgdiplus (Mono off Windows) measures text in
		/// pixels whatever the page unit; there they are scaled here.
		/// </summary>
		public static RectangleF MeasuredToPage(Graphics g, RectangleF measured)
		{
			return TextRectangleByPageUnit(g, measured, true);
		}

		/// <summary>
		/// Where g.DrawString is given a text that stands at place (in page units). libgdiplus (Mono
		/// off Windows) draws text there without the page unit (lines get it); there it is scaled here.
		/// </summary>
		public static RectangleF PageToTextPlace(Graphics g, RectangleF place)
		{
			return TextRectangleByPageUnit(g, place, false);
		}

		/// <summary>A text's rectangle scaled to page units (toPage) or to pixels, off Windows only.</summary>
		private static RectangleF TextRectangleByPageUnit(Graphics g, RectangleF rectangle, bool toPage)
		{
			// On Windows text is measured and drawn with the page unit, so the rectangle is
			// returned unchanged.
			if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT)
				return rectangle;
			// Only the two opposite corners are scaled. Scaling about the origin moves the
			// location and the size alike.
			PointF[] corners = { rectangle.Location, new PointF(rectangle.Right, rectangle.Bottom) };
			ScaleByPageUnit(g, corners, toPage);
			return RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y);
		}

		/// <summary>Scales pixels to page units (toPage) or page units to pixels.</summary>
		private static void ScaleByPageUnit(Graphics g, PointF[] points, bool toPage)
		{
			float unitsPerInch;
			switch (g.PageUnit)
			{
				case GraphicsUnit.Point: unitsPerInch = 72; break;
				case GraphicsUnit.Millimeter: unitsPerInch = 25.4F; break;
				case GraphicsUnit.Inch: unitsPerInch = 1; break;
				case GraphicsUnit.Document: unitsPerInch = 300; break;
				// Pixel, Display and World page units are left as they are, with no scaling.
				default: return;
			}
			for (int i = 0; i < points.Length; i++)
			{
				// toPage multiplies by units per inch over dpi. For example, with a Millimeter
				// page unit at 96 dpi, 96 pixels become 25.4 mm; the other direction multiplies by
				// the inverse.
				points[i].X *= toPage ? unitsPerInch / g.DpiX : g.DpiX / unitsPerInch;
				points[i].Y *= toPage ? unitsPerInch / g.DpiY : g.DpiY / unitsPerInch;
			}
		}
	}
}
