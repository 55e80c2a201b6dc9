/*
 * Reads an SRU bracket from XML: the connectable-bracket fields come from the base imports, then a
 * required label element is copied as text.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
	/// <summary>
	/// Summary description for SRUBracketDataImport.
	/// </summary>
	internal class SRUBracketDataImport : AbstractConnectableBracketDataImport
	{
		protected override ObjectData.AbstractObjectData CreateInstance()
		{
			return new SRUBracketData();
		}

		public override ObjectData.AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			SRUBracketData sRUBracketData = (SRUBracketData)base.Import(element, importInfo);
			XmlElement fragmentOrSatelliteElement = ObjectDataImport.GetChildElement(element, Identifiers.SRUBracketData.SRULabel);
			// A missing label element aborts the import with InvalidContent; the label text is
			// stored verbatim, without trimming.
			if (null == fragmentOrSatelliteElement)
				throw new ImportException(ImportReasons.InvalidContent);
			sRUBracketData.SRULabel = fragmentOrSatelliteElement.InnerText;
			return sRUBracketData;
		}
	}
}
