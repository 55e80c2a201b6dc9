/*
 * Writes a lone pair as an XML element through the inherited atom export, adding only the
 * lone-pair element name.
 */
using System.Collections;
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms {
	internal class LonePairAtomDataExport : AbstractAtomBaseDataExport{
		protected override string XMLElementName {
			get {return Identifiers.ObjectElementNames.LonePair;}
		}
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID) {
			base.Export (writer, objectData, objectData2ID);
		}
	}
}
