/*
 * Imports a star atom from XML, reading only what the shared atom-base import reads.
 * CreateInstance returns a StarAtomData, and Import casts the base result to that type before
 * returning it.
 */
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	internal class StarAtomDataImport : AbstractAtomBaseDataImport
	{
		protected override AbstractObjectData CreateInstance()
		{
			return new StarAtomData();
		}


		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// import the data that is common for all atomBaseData derived instances
			StarAtomData starAtomData = (StarAtomData)base.Import(element, importInfo);

			return starAtomData;
		}
	}
}
