using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

namespace bradeto.Lib.Controls.ChemEdit.Clipboard
{
	/// <summary>
	/// The editor's clipboard: copies a container in the sketch XML, MDLCT (molfile or rxnfile)
	/// and bitmap formats through the Windows Forms clipboard, and pastes the first of sketch XML,
	/// MDLCT or text that the clipboard holds; hands the clipboard data handles of the formats on
	/// to their classes.
	/// </summary>
	internal sealed class Clipboard
	{
		/// <summary>
		/// Only static members; the private constructor keeps the class from being instantiated.
		/// </summary>
		private Clipboard()
		{
		}

		public static void Copy(ObjectDataContainer container, SketchConfiguration sketchConfig)
		{
			DataObject data = new DataObject();
			// The sketch XML goes in as a stream encoded with Encoding.Default, the same encoding
			// jalviMexSketch decodes it with when pasting.
			data.SetData(jalviMexSketch.CF_INTERNALXML, new MemoryStream(Encoding.Default.GetBytes(jalviMexSketch.GetCopyData(container))));
			try
			{
				// If the MDLCT export throws, the copy still goes ahead with the XML and bitmap
				// formats only.
				data.SetData(CTfile.CF_MDLCT, CTfile.GetCopyData(container));
			}
			catch (Exception)
			{
				// not every sketch can be a molfile or rxnfile
			}
			Bitmap.AddToDataObject(data, container, sketchConfig);
			// Passing true keeps the data on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(data, true);
		}

		public static bool ClipboardPastable
		{
			get { return jalviMexSketch.ContainedInClipboard || CTfile.ContainedInClipboard || Text.ContainedInClipboard; }
		}

		/// <summary>
		/// Returns what the clipboard holds, with its top left corner at the location; null if nothing fits.
		/// </summary>
		public static ObjectDataContainer Paste(PointF location)
		{
			ObjectDataContainer container = null;
			// The order sets precedence, sketch XML over MDLCT over text, matching
			// ClipboardPastable.
			if (jalviMexSketch.ContainedInClipboard)
			{
				container = jalviMexSketch.FetchFromClipboard();
			}
			else if (CTfile.ContainedInClipboard)
			{
				container = CTfile.FetchFromClipboard();
			}
			else if (Text.ContainedInClipboard)
			{
				MultiTextData text = Text.FetchFromClipboard();
				// A failed text fetch leaves container null, so Paste returns null.
				if (text != null)
				{
					container = new ObjectDataContainer();
					container.Add(text);
				}
			}
			return MoveTo(container, location);
		}

		public static IntPtr GetClipboardData(ObjectDataContainer container, string format)
		{
			if (format == CTfile.CF_MDLCT)
				return CTfile.GetClipboardData(container);
			if (format == jalviMexSketch.CF_INTERNALXML)
				return jalviMexSketch.GetClipboardData(container);
			// Formats other than MDLCT and sketch XML yield no handle.
			return IntPtr.Zero;
		}

		public static ObjectDataContainer SetClipboardData(PointF location, IntPtr data, string format)
		{
			if (format == CTfile.CF_MDLCT)
				return MoveTo(CTfile.SetClipboardData(data), location);
			if (format == jalviMexSketch.CF_INTERNALXML)
				return MoveTo(jalviMexSketch.SetClipboardData(data), location);
			return null;
		}

		private static ObjectDataContainer MoveTo(ObjectDataContainer container, PointF location)
		{
			// Containers without positions are returned unmoved.
			if (container == null || !container.ProvidesPositions)
				return container;

			TransformationF tf = new TransformationF();
			// For example, location (100, 50) and top left (20, 10) give a shift of (80, 40).
			tf.Translate(location - container.TopLeftPosition);
			container.Transform(tf);
			return container;
		}
	}
}
