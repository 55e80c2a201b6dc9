/*
 * Imports a multiple bracket: the base reads the corners, then the required RepeatCount child
 * gives the repeat count.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
	/// <summary>
	/// Imports a MultipleBracketData instance via bradetoXML format 2.
	/// </summary>
	internal class MultipleBracketDataImport : AbstractBracketDataImport
	{
		protected override AbstractObjectData CreateInstance()
		{
			return new MultipleBracketData();
		}

		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			MultipleBracketData data = (MultipleBracketData)base.Import(element, importInfo);

			XmlElement repeatCountElem = ObjectDataImport.GetChildElement(element, Identifiers.MultipleBracketData.RepeatCount);
			if (repeatCountElem == null)
				throw new ImportException(ImportReasons.InvalidContent);

			// The count is parsed with XML rules, so "3" gives 3. Text that is not an integer
			// throws FormatException rather than ImportException.
			data.RepeatCount = XmlConvert.ToInt32(repeatCountElem.InnerText);

			return data;
		}
	}
}
