/*
 * Imports a periodic-table atom from version 2 bradeto XML. The base class fills in the shared
 * atom properties, and the required symbol child is then turned into a periodic table index. A
 * missing symbol, or one that PSE maps to index 0, aborts the import with InvalidContent.
 */
using System.Xml;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	class PSEAtomDataImport : AbstractPropAtomBaseDataImport
	{
		protected override AbstractObjectData CreateInstance()
		{
			return new PSEAtomData();
		}

		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// The cast relies on base.Import returning the object created by the CreateInstance
			// override above.
			PSEAtomData pseAtomData = (PSEAtomData) base.Import(element, importInfo);

			XmlElement symbol = ObjectDataImport.GetChildElement(element, Identifiers.PSEAtomData.AtomSymbol);
			if(symbol == null) throw new ImportException(ImportReasons.InvalidContent);
			int peseIndex = PSE.GetPSEIndex(symbol.InnerText);
			if(peseIndex == 0) throw new ImportException(ImportReasons.InvalidContent);

			pseAtomData.Atom = new PSEAtomData.PSEAtom(peseIndex);

			return pseAtomData;
		}
	}
}
