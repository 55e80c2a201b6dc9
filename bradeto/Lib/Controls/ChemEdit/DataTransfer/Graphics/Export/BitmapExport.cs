/*
 * Renders the clone of an object container into a bitmap sized to its drawing plus a border, and
 * returns null for a null container. The first pass lays out a new sketch on a small scratch
 * bitmap in point units, only to learn its bounding rectangle. The second pass creates a bitmap of
 * that size in screen pixels and draws into it.
 */
using System;
using System.Drawing;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export {
	internal sealed class BitmapExport {

		private BitmapExport() {}

		public static Bitmap Export(ObjectDataContainer container, SketchConfiguration sketchConfig, int border) {
			if (container == null) {
				return default(Bitmap);
			}

			ObjectDataContainer exportContainer = (ObjectDataContainer)container.Clone();
			Sketch exportSketch = new Sketch(sketchConfig);
			exportSketch.MainDataObjectContainer.AddContainerContents(exportContainer);

			// Find screen resolution
			System.Drawing.Graphics sysGraphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
			float screenDpiX = sysGraphics.DpiX;
			float screenDpiY = sysGraphics.DpiY;
			sysGraphics.Dispose();

			// qualify bounding box
			Bitmap bm = new Bitmap(10, 10);
			System.Drawing.Graphics meGraphics = System.Drawing.Graphics.FromImage(bm);
			meGraphics.PageUnit = GraphicsUnit.Point;
			exportSketch.CalculateAll(meGraphics);
			RectangleF bb = exportSketch.BoundingRectangle;
			meGraphics.Dispose();

			// Points become pixels as points × dpi / 72, plus 1 for the int truncation and the
			// border on each side. For example, a box 144 pt wide at 96 dpi with border 5 gives
			// 192 + 1 + 10 = 203 pixels.
			Size bbPixelSize = new Size((int)(bb.Width * screenDpiX / 72d) + 1 + 2 * border
				, (int)(bb.Height * screenDpiY / 72d) + 1 + 2 * border);
			
			// paint on bitmap
			bm = new Bitmap(bbPixelSize.Width, bbPixelSize.Height);
			meGraphics = System.Drawing.Graphics.FromImage(bm);
			meGraphics.FillRectangle(new SolidBrush(SystemColors.Window), 0, 0, bbPixelSize.Width, bbPixelSize.Height);
			meGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			
			meGraphics.PageUnit = GraphicsUnit.Point;
			exportSketch.CalculateAll(meGraphics);

			// translate display to point (0,0) actual display coordinates
			meGraphics.TranslateTransform(-bb.X, -bb.Y);
			// The border is given in pixels but the page unit is points, so it is converted back:
			// 5 pixels at 96 dpi is 3.75 points.
			meGraphics.TranslateTransform((float)border * 72f / (float)screenDpiX, (float)border * 72 / (float)screenDpiY);
			exportSketch.Draw(meGraphics);

			meGraphics.Dispose();

			return bm;
		}
	}
}
