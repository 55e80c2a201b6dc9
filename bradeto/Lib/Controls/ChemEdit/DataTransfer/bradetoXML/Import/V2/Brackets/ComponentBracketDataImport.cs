/*
 * Imports a component bracket: the base reads the corners, then the required ComponentNumber child
 * is parsed as an integer.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
	/// <summary>
	/// Imports a ComponentBracketData instance via bradetoXML format 2.
	/// </summary>
	internal class ComponentBracketDataImport : AbstractBracketDataImport
	{
		protected override AbstractObjectData CreateInstance()
		{
			return new ComponentBracketData();
		}

		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			ComponentBracketData data = (ComponentBracketData)base.Import(element, importInfo);

			XmlElement numberElem = ObjectDataImport.GetChildElement(element, Identifiers.ComponentBracketData.ComponentNumber);
			if (numberElem == null)
				throw new ImportException(ImportReasons.InvalidContent);

			// XmlConvert.ToInt32 throws FormatException or OverflowException for text such as
			// "1.5" or a value beyond Int32, not ImportException.
			data.ComponentNumber = XmlConvert.ToInt32(numberElem.InnerText);

			return data;
		}
	}
}
