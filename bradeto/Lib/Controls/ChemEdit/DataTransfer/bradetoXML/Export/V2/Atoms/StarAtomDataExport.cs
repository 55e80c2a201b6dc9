/*
 * Writes star atoms and query atoms as XML elements. A star atom writes only what the base
 * exporter writes, under its own element name. A query atom first writes its base property data
 * and then adds one child element that holds its query type as an identifier string.
 */
using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms
{
	class StarAtomDataExport : AbstractAtomBaseDataExport
	{
		protected override string XMLElementName { get { return Identifiers.ObjectElementNames.StarAtom; } }

		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export (writer, objectData, objectData2ID);
		}
	}

	class QueryAtomDataExport : AbstractPropAtomBaseDataExport
	{
		protected override string XMLElementName { get { return Identifiers.ObjectElementNames.QueryAtom; } }

		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export (writer, objectData, objectData2ID);

			// The cast assumes the caller passes only QueryAtomData to this exporter.
			QueryAtomData queryAtomData = (QueryAtomData)objectData;

			// The query type element comes after everything the base class writes, so it is the
			// last child of the atom element.
			writer.WriteElementString(Identifiers.QueryAtomData.QueryAtomType, GetQueryAtomTypeString(queryAtomData.QueryAtomType));
		}
		
		private string GetQueryAtomTypeString(QueryAtomTypes type)
		{
			switch (type) {
				case QueryAtomTypes.AnyButH:
					return Identifiers.QueryAtomData.QueryAtomTypes.AnyButH;
					
				case QueryAtomTypes.AnyButHC:
					return Identifiers.QueryAtomData.QueryAtomTypes.AnyButHC;
					
				case QueryAtomTypes.Halogens:
					return Identifiers.QueryAtomData.QueryAtomTypes.Halogens;
					
				case QueryAtomTypes.Metals:
					return Identifiers.QueryAtomData.QueryAtomTypes.Metals;
				
				// Any type not listed, including one added later to the enum, is written as
				// AnyButHC, the same string that AnyButHC itself produces.
				default:
					return Identifiers.QueryAtomData.QueryAtomTypes.AnyButHC;
			}
		}
	}
}
