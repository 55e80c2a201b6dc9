/*
 * Builds NonPSEAtomData from a V2 XML element: the base import fills the shared atom properties,
 * then the required symbol child supplies AtomSymbol.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	internal class NonPSEAtomDataImport : AbstractPropAtomBaseDataImport
	{
		// methods --------------------

		// protected
		protected override AbstractObjectData CreateInstance ()
		{
			return new NonPSEAtomData ();
		}

		// public
		override public AbstractObjectData Import (XmlElement element, ImportInfo importInfo)
		{
			NonPSEAtomData objData = (NonPSEAtomData)base.Import (element, importInfo);
			XmlElement symbolElement = ObjectDataImport.GetChildElement (element, Identifiers.NonPSEAtomData.AtomSymbol);
			// A missing symbol child fails the whole import with InvalidContent rather than
			// leaving the symbol unset.
			if (symbolElement == null)
			{
				throw new ImportException (ImportReasons.InvalidContent);
			}
			objData.AtomSymbol = symbolElement.InnerText;
			return objData;
		}
	}
} // namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
