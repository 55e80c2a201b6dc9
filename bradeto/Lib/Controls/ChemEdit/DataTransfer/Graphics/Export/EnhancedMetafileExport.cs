using System;
using System.Drawing;
using System.Drawing.Imaging;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export
{
	/// <summary>
	/// Draws a container into an enhanced metafile (Windows' EMF; the handle is a Windows GDI
	/// object, so this export works on Windows only).
	/// </summary>
	internal sealed class EnhancedMetafileExport
	{
		// methods --------------------

		private EnhancedMetafileExport ()
		{
		}

		// public
		/// <summary>
		/// Returns the handle of an enhanced metafile holding the drawn container; the caller deletes it.
		/// </summary>
		public static IntPtr Export (ObjectDataContainer container, SketchConfiguration sketchConfig)
		{
			// The sketch is filled from a clone, not from the caller's container.
			ObjectDataContainer exportContainer = (ObjectDataContainer)container.Clone();
			Sketch exportSketch = new Sketch(sketchConfig);
			exportSketch.MainDataObjectContainer.AddContainerContents(exportContainer);

			// the metafile refers to the screen and is sized by the sketch's bounding box, in points
			System.Drawing.Graphics screen = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
			// Layout is first computed on the screen so the bounding box, in points, is known
			// before the metafile exists.
			screen.PageUnit = GraphicsUnit.Point;
			exportSketch.CalculateAll(screen);
			RectangleF bb = exportSketch.BoundingRectangle;
			IntPtr hdc = screen.GetHdc();
			Metafile metafile = new Metafile(hdc, bb, MetafileFrameUnit.Point, EmfType.EmfPlusDual);
			// The HDC must be released before the screen Graphics is disposed.
			screen.ReleaseHdc(hdc);
			screen.Dispose();

			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(metafile);
			g.PageUnit = GraphicsUnit.Point;
			// Layout is computed again on the metafile's own Graphics before drawing, so the
			// drawing uses the device it is recorded on.
			exportSketch.CalculateAll(g);
			exportSketch.Draw(g);
			g.Dispose();

			// After this call the Metafile object can no longer be used; the returned handle
			// belongs to the caller.
			return metafile.GetHenhmetafile();
		}
	}
} // namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export
