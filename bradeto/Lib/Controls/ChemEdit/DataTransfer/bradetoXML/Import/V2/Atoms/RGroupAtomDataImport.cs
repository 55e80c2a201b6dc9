/*
 * Reads an R-group atom from XML: the shared atom fields come from the base import, then a
 * required R group number child element is parsed as an integer.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	/// <summary>
	/// Summary description for RGroupAtomDataImport.
	/// </summary>
	internal class RGroupAtomDataImport : AbstractAtomBaseDataImport
	{
		protected override ObjectData.AbstractObjectData CreateInstance()
		{
			return new RGroupAtomData();
		}

		public override ObjectData.AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			RGroupAtomData groupAtomData = (RGroupAtomData)base.Import(element, importInfo);
			// R group number
			XmlElement idElement = ObjectDataImport.GetChildElement(element, Identifiers.RGroupAtomData.RGroupNumber);
			// A missing number element aborts with InvalidContent; non-integer text makes
			// XmlConvert throw instead.
			if (null == idElement)
				throw new ImportException(ImportReasons.InvalidContent);
			groupAtomData.RGroupNumber = XmlConvert.ToInt32(idElement.InnerText);
			return groupAtomData;
		}

	}
}
