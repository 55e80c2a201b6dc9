/*
 * Writes a bracket's four corner points, each in its own child element, grouped under one
 * bracket-positions element that follows the color written by the base class.
 */
using System.Collections;
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
{
	/// <summary>
	/// Bracket data export: Abstract class.
	/// </summary>
	/// <remarks>
	/// - Exports an bracket data instance.
	/// </remarks>
	internal abstract class AbstractBracketDataExport : ObjectDataExport
	{
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export (writer, objectData, objectData2ID);

			// No null checks are made here, so writer and objectData must be non-null, and a
			// non-bracket object makes the cast throw.
			AbstractBracketData bracketData = (AbstractBracketData)objectData;


			// Corners are written in the order top-left, bottom-left, top-right, bottom-right, and
			// each is wrapped in its own element.
			writer.WriteStartElement(Identifiers.AbstractBracketData.BracketPositions);
				writer.WriteStartElement(Identifiers.AbstractBracketData.TopLeft);
					CommonTypesWriter.Write(writer, bracketData.TopLeft);
				writer.WriteEndElement();

				writer.WriteStartElement(Identifiers.AbstractBracketData.BottomLeft);
					CommonTypesWriter.Write(writer, bracketData.BottomLeft);
				writer.WriteEndElement();

				writer.WriteStartElement(Identifiers.AbstractBracketData.TopRight);
					CommonTypesWriter.Write(writer, bracketData.TopRight);
				writer.WriteEndElement();

				writer.WriteStartElement(Identifiers.AbstractBracketData.BottomRight);
					CommonTypesWriter.Write(writer, bracketData.BottomRight);
				writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}
}
