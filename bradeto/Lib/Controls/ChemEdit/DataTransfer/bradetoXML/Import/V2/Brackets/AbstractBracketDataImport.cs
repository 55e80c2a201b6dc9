/*
 * Reads the four corner positions that every bracket kind has, from a BracketPositions child.
 * Subclasses override CreateInstance to choose the object type. Their Import calls this one first,
 * then reads their own elements.
 */
using System.Xml;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
	/// <summary>
	/// Imports the positions every bracket has via bradetoXML format 2.
	/// </summary>
	internal abstract class AbstractBracketDataImport : ObjectDataImport
	{
		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			AbstractBracketData data = (AbstractBracketData)base.Import(element, importInfo);

			XmlElement positions = ObjectDataImport.GetChildElement(element, Identifiers.AbstractBracketData.BracketPositions);
			// A missing BracketPositions element, or a missing corner inside it, ends the import
			// with InvalidContent instead of leaving default positions.
			if (positions == null)
				throw new ImportException(ImportReasons.InvalidContent);

			data.SetBracketPositions(
				ReadPosition(positions, Identifiers.AbstractBracketData.TopLeft),
				ReadPosition(positions, Identifiers.AbstractBracketData.BottomLeft),
				ReadPosition(positions, Identifiers.AbstractBracketData.TopRight),
				ReadPosition(positions, Identifiers.AbstractBracketData.BottomRight));

			return data;
		}

		private PointF ReadPosition(XmlElement positions, string elementName)
		{
			XmlElement position = ObjectDataImport.GetChildElement(positions, elementName);
			if (position == null)
				throw new ImportException(ImportReasons.InvalidContent);
			return CommonTypesReader.ReadPointF(position);
		}
	}
}
