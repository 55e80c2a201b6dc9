/*
 * Reads a standard bracket from a bradetoXML version 2 element: the base import fills the common
 * bracket fields, then the required bracket-type child element is mapped to an enum value and
 * stored on the result.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
	/// <summary>
	/// Imports a StandardBracketData instance via bradetoXML format 2.
	/// </summary>
	internal class StandardBracketDataImport : AbstractBracketDataImport
	{
		#region Import-Members

		#region CreateInstance

		protected override AbstractObjectData CreateInstance()
		{
			return new StandardBracketData();
		}
		#endregion

		#region Import

		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// This cast holds only if base.Import returns the object made by CreateInstance.
			StandardBracketData data = (StandardBracketData)base.Import(element, importInfo);

			XmlElement bracketTypeElem = ObjectDataImport.GetChildElement(element, Identifiers.StandardBracketData.BracketType);
			// A missing bracket-type child makes the whole import fail with InvalidContent.
			if (bracketTypeElem == null)
				throw new ImportException(ImportReasons.InvalidContent);

			data.StandardBracketType = this.ParseStandardBracketType(bracketTypeElem.InnerText);

			return data;
		}
		#endregion

		private StandardBracketTypes ParseStandardBracketType(string type)
		{
			// Matching is exact and case-sensitive; any other text, an empty one included, becomes
			// Generic instead of failing.
			if (type == Identifiers.StandardBracketData.StandardBracketTypes.Formulation)
				return StandardBracketTypes.Formulation;
			else if (type == Identifiers.StandardBracketData.StandardBracketTypes.Mer)
				return StandardBracketTypes.Mer;
			else if (type == Identifiers.StandardBracketData.StandardBracketTypes.Mixture)
				return StandardBracketTypes.Mixture;
			else if (type == Identifiers.StandardBracketData.StandardBracketTypes.Monomer)
				return StandardBracketTypes.Monomer;
			else
				return StandardBracketTypes.Generic;
		}
		#endregion
	}
}
