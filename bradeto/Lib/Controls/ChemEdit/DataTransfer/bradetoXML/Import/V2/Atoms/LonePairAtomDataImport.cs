/*
 * Imports lone pair atoms: CreateInstance supplies the LonePairAtomData that the base importer
 * fills, and Import returns that result cast to its type.
 */
using System.Xml;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;


namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	internal class LonePairAtomDataImport : AbstractAtomBaseDataImport
	{
		protected override AbstractObjectData CreateInstance()
		{
			return new LonePairAtomData();
		}

		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			LonePairAtomData result = (LonePairAtomData)base.Import(element, importInfo);
			return (result);
		}
	}
}
