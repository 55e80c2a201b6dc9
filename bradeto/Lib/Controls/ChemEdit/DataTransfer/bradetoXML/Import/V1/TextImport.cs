#region Using Directives

using System;
using System.Drawing;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V1
{
	/// <summary>
	/// Reads text objects from the import stream.
	/// </summary>
	internal sealed class TextImport
	{
		#region Construction

		/// <summary>
		/// Private constructor to prevent from instantiation.
		/// </summary>
		private TextImport()
		{
		}

		#endregion // Construction

		#region Import text

		/// <summary>
		/// Imports all kinds of text objects.
		/// </summary>
		/// <param name="reader">The xml reader to read from.</param>
		/// <param name="info">The <see cref="ObjectData.ImportInfo"/> that is filled during the import.</param>
		internal static void Import(XmlTextReader reader, ImportInfo info)
		{
			// Text is the older form without Width and Orientation; MultiText carries both.
			// Anything else is skipped whole so the caller's loop advances.
			if (reader.IsStartElement(Identifiers.TextBlock.Text))
			{
				ImportTextData(reader, info);
			}
			else if (reader.IsStartElement(Identifiers.TextBlock.MultiText))
			{
				ImportMultiTextData(reader, info);
			}
			else
			{
				// unkown at the moment
				reader.Skip();
			}
		}

		/// <summary>
		/// Imports the text data.
		/// </summary>
		/// <param name="reader">The reader to use.</param>
		/// <param name="info">The import information used to log import objects.</param>
		private static void ImportTextData(XmlTextReader reader, ImportInfo info)
		{
			// create a new instance of the text block data
			MultiTextData textData = new MultiTextData();

			// read all element information
			int id = XmlConvert.ToInt32(reader.GetAttribute(Identifiers.Common.IDAttribute));
			reader.ReadStartElement(Identifiers.TextBlock.Text);

			textData.Text = reader.ReadElementString(Identifiers.TextBlock.Content);

			reader.ReadStartElement(Identifiers.TextBlock.Position);
			textData.Position = CommonTypesReader.ReadPointF(reader);
			reader.ReadEndElement();

			textData.XAlignment = ParseXAlignment(reader.ReadElementString(Identifiers.TextBlock.XAlignment));
			textData.YAlignment = ParseYAlignment(reader.ReadElementString(Identifiers.TextBlock.YAlignment));

			reader.ReadStartElement(Identifiers.TextBlock.Font);
			textData.Font = CommonTypesReader.ReadFont(reader);
			reader.ReadEndElement();

			reader.ReadStartElement(Identifiers.TextBlock.Color);
			textData.Color = CommonTypesReader.ReadColor(reader);
			reader.ReadEndElement();

			// This screen graphics context is used only to measure text. PageUnit Point makes the
			// measured width come out in points.
			System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
			graphics.PageUnit = GraphicsUnit.Point;
			bradeto.Lib.Drawing.TextHelpers.PrecalcedText prepText = new bradeto.Lib.Drawing.TextHelpers.PrecalcedText();
			// The text is laid out at the origin with Left/Top alignment. Only the bounding width
			// is used, so the stored alignment does not affect it.
			prepText.Set(graphics, textData.Font, 0, 0, textData.Text, bradeto.Lib.Drawing.TextHelpers.XAlignments.Left, bradeto.Lib.Drawing.TextHelpers.YAlignments.Top);
			// Adds 2 points to the measured width; for example, 40.5 becomes 42.5.
			textData.Width = prepText.BoundingRectangleF.Width + 2.0f;
			// A Text element carries no orientation, so it is always imported unrotated.
			textData.Orientation = 0;

			// The end tag must follow Color directly; any extra child throws XmlException.
			reader.ReadEndElement();

			// log
			info.AddObjectData(id, textData);
		}

		/// <summary>
		/// Imports the multi text data.
		/// </summary>
		/// <param name="reader">The reader to use.</param>
		/// <param name="info">The import information used to log import objects.</param>
		private static void ImportMultiTextData(XmlTextReader reader, ImportInfo info)
		{
			// create a new instance of the text block data
			MultiTextData textData = new MultiTextData();

			// read all element information
			int id = XmlConvert.ToInt32(reader.GetAttribute(Identifiers.Common.IDAttribute));
			// The children are read in exactly the order TextExport.Export writes them.
			reader.ReadStartElement(Identifiers.TextBlock.MultiText);

			textData.Text = reader.ReadElementString(Identifiers.TextBlock.Content);

			reader.ReadStartElement(Identifiers.TextBlock.Position);
			textData.Position = CommonTypesReader.ReadPointF(reader);
			reader.ReadEndElement();

			textData.XAlignment = ParseXAlignment(reader.ReadElementString(Identifiers.TextBlock.XAlignment));
			textData.YAlignment = ParseYAlignment(reader.ReadElementString(Identifiers.TextBlock.YAlignment));

			reader.ReadStartElement(Identifiers.TextBlock.Font);
			textData.Font = CommonTypesReader.ReadFont(reader);
			reader.ReadEndElement();

			reader.ReadStartElement(Identifiers.TextBlock.Color);
			textData.Color = CommonTypesReader.ReadColor(reader);
			reader.ReadEndElement();

			// Width and Orientation are required here. An empty or non-numeric value makes
			// XmlConvert.ToSingle throw FormatException.
			textData.Width = XmlConvert.ToSingle(reader.ReadElementString(Identifiers.TextBlock.Width));
			textData.Orientation = XmlConvert.ToSingle(reader.ReadElementString(Identifiers.TextBlock.Orientation));

			reader.ReadEndElement();

			// log
			info.AddObjectData(id, textData);
		}

		/// <summary>
		/// Returns the x alignment that corresponds to the import value.
		/// </summary>
		/// <param name="type">The import value.</param>
		/// <returns>A value of the <see cref="XAlignments"/> enumeration.</returns>
		private static XAlignments ParseXAlignment(string type)
		{
			if (type == Identifiers.TextBlock.XAlignments.Center)
			{
				return XAlignments.Center;
			}
			else if (type == Identifiers.TextBlock.XAlignments.Right)
			{
				return XAlignments.Right;
			}
			return XAlignments.Left;
		}

		/// <summary>
		/// Returns the y alignment that corresponds to the import value.
		/// </summary>
		/// <param name="type">The import value.</param>
		/// <returns>A value of the <see cref="YAlignments"/> enumeration.</returns>
		private static YAlignments ParseYAlignment(string type)
		{
			if (type == Identifiers.TextBlock.YAlignments.Top)
			{
				return YAlignments.Top;
			}
			else if (type == Identifiers.TextBlock.YAlignments.Center)
			{
				return YAlignments.Center;
			}
			else if (type == Identifiers.TextBlock.YAlignments.Bottom)
			{
				return YAlignments.Bottom;
			}
			return YAlignments.Top;
		}

		#endregion // Import text
	}
}
