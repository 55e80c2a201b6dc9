/*
 * Exports a MultiTextData in the V2 layout. After the base content, it writes the text, position,
 * both alignments, font, width, orientation and the AutoSize flag. It writes a background color
 * element only when a background color is set. Two helpers map alignment enums to identifier
 * strings, and unknown values fall back to Left and Base.
 */
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Texts
{
	internal class MultiTextDataExport : ObjectDataExport
		{

		/// <summary>
		/// Element name used by the base exporter for the MultiText element.
		/// </summary>
		protected override string XMLElementName { get { return Identifiers.ObjectElementNames.MultiText; } }

		protected override void Export(System.Xml.XmlWriter writer, AbstractObjectData objectData, System.Collections.Hashtable objectData2ID)
			{
			// base.Export runs before the null checks, so those checks only skip this class's own
			// additions.
			base.Export(writer,objectData,objectData2ID);
			if(writer==null) return;
			if(objectData==null) return;
			if(objectData2ID==null) return;
			// objectData must be a MultiTextData, or the cast throws InvalidCastException.
			MultiTextData multiTextData = (MultiTextData)objectData;
			writer.WriteElementString(Identifiers.MultiTextData.Content,multiTextData.Text);
			writer.WriteStartElement(Identifiers.MultiTextData.Position);
			CommonTypesWriter.Write(writer,multiTextData.Position);
			writer.WriteEndElement();
			writer.WriteElementString(Identifiers.MultiTextData.XAlignment,GetXAlignmentString(multiTextData.XAlignment));
			writer.WriteElementString(Identifiers.MultiTextData.YAlignment,GetYAlignmentString(multiTextData.YAlignment));
			
			writer.WriteStartElement(Identifiers.MultiTextData.Font);
			CommonTypesWriter.Write(writer,multiTextData.Font);
			writer.WriteEndElement();

			
			// XmlConvert writes invariant text. For example, a width of 2.5 becomes "2.5" and an
			// AutoSize of true becomes "true".
			writer.WriteElementString(Identifiers.MultiTextData.Width,System.Xml.XmlConvert.ToString(multiTextData.Width));
			writer.WriteElementString(Identifiers.MultiTextData.Orientation,System.Xml.XmlConvert.ToString(multiTextData.Orientation));
			writer.WriteElementString(Identifiers.MultiTextData.AutoSize,System.Xml.XmlConvert.ToString(multiTextData.AutoSize));		
			// An empty background color writes no element at all, so an absent BackgroundColor
			// element stands for an empty color.
			if(!multiTextData.BackgroundColor.IsEmpty)
				{
				writer.WriteStartElement(Identifiers.MultiTextData.BackgroundColor);
				CommonTypesWriter.Write(writer,multiTextData.BackgroundColor);
				writer.WriteEndElement();
				}
			}

		/// <summary>
		/// Left and any unlisted value map to Left.
		/// </summary>
		private string GetXAlignmentString(XAlignments type)
			{
			switch(type)
				{
				case XAlignments.Center:
					return Identifiers.MultiTextData.XAlignments.Center;
				case XAlignments.Right:
					return Identifiers.MultiTextData.XAlignments.Right;
				case XAlignments.Left:
				default:
					return Identifiers.MultiTextData.XAlignments.Left;
				}
			}
		/// <summary>
		/// Base and any unlisted value map to Base.
		/// </summary>
		private string GetYAlignmentString(YAlignments type)
			{
			switch(type)
				{
				case YAlignments.Top:
					return Identifiers.MultiTextData.YAlignments.Top;
				case YAlignments.Center:
					return Identifiers.MultiTextData.YAlignments.Center;
				case YAlignments.Bottom:
					return Identifiers.MultiTextData.YAlignments.Bottom;
				case YAlignments.Base:
				default:
					return Identifiers.MultiTextData.YAlignments.Base;
				}
			}
		}
	}
