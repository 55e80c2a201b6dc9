/*
 * Writes a PSE atom as XML: first the base class's content, then the element symbol of its atom.
 */
using System.Xml;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms {
	internal class PSEAtomDataExport : AbstractPropAtomBaseDataExport {

		protected override string XMLElementName {
			get { return Identifiers.ObjectElementNames.PSEAtom; }
		}

		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID) {
			base.Export(writer, objectData, objectData2ID);

			// The cast throws InvalidCastException if this exporter is given any object other than
			// PSEAtomData.
			bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.PSEAtomData pseData = (bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.PSEAtomData)objectData;
			writer.WriteElementString(Identifiers.PSEAtomData.AtomSymbol, pseData.Atom.AtomSymbol);
		}
	}
}
