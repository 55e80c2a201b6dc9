/*
 * Writes one MultiTextData as a MultiText element in the V1 layout, carrying the given id as an
 * attribute. The child elements are content, position, both alignments, font, color, width and
 * orientation. Compound values are wrapped in their own element and filled by CommonTypesWriter.
 * Two helpers map the alignment enums to identifier strings.
 */
using bradeto.Lib.Classes.Math.Math2D;
using TextBlock = bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Identifiers.TextBlock;
using Common = bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Identifiers.Common;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V1
	{
	/// <summary>
	/// Static only, with a private constructor.
	/// </summary>
	internal sealed class TextExport
		{
		private TextExport(){}

		/// <summary>
		/// The final WriteEndElement closes the MultiText element opened first. Callers therefore
		/// get one self-contained element per call.
		/// </summary>
		public static void Export(System.Xml.XmlTextWriter writer, MultiTextData textData, int id)
			{
			writer.WriteStartElement(TextBlock.MultiText);
			// XmlConvert formats numbers culture-invariantly, so an id of 42 is always written as
			// "42".
			writer.WriteAttributeString(Common.IDAttribute,System.Xml.XmlConvert.ToString(id));
			writer.WriteElementString(TextBlock.Content,textData.Text);
			writer.WriteStartElement(TextBlock.Position);
			CommonTypesWriter.Write(writer,textData.Position);
			writer.WriteEndElement();
			writer.WriteElementString(TextBlock.XAlignment,GetXAlignmentString(textData.XAlignment));
			writer.WriteElementString(TextBlock.YAlignment,GetYAlignmentString(textData.YAlignment));
			
			writer.WriteStartElement(TextBlock.Font);
			CommonTypesWriter.Write(writer,textData.Font);
			writer.WriteEndElement();

			writer.WriteStartElement(TextBlock.Color);
			CommonTypesWriter.Write(writer,textData.Color);
			writer.WriteEndElement();

			// XmlConvert uses invariant formatting, so a width of 1.5 is written as "1.5" in every
			// locale.
			writer.WriteElementString(TextBlock.Width,System.Xml.XmlConvert.ToString(textData.Width));
			writer.WriteElementString(TextBlock.Orientation,System.Xml.XmlConvert.ToString(textData.Orientation));
			writer.WriteEndElement();
			}

		/// <summary>
		/// Left and any value not listed both map to the Left identifier.
		/// </summary>
		private static string GetXAlignmentString(XAlignments type)
			{
			switch(type)
				{
				case XAlignments.Center:
					return TextBlock.XAlignments.Center;
				case XAlignments.Right:
					return TextBlock.XAlignments.Right;
				case XAlignments.Left:
				default:
					return TextBlock.XAlignments.Left;
				}
			}
		/// <summary>
		/// Base and any value not listed both map to the Base identifier.
		/// </summary>
		private static string GetYAlignmentString(YAlignments type)
			{
			switch(type)
				{
				case YAlignments.Top:
					return TextBlock.YAlignments.Top;
				case YAlignments.Center:
					return TextBlock.YAlignments.Center;
				case YAlignments.Bottom:
					return TextBlock.YAlignments.Bottom;
				case YAlignments.Base:
				default:
					return TextBlock.YAlignments.Base;
				}
			}
		}
	}
