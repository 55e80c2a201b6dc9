/*
 * Writes a metal bond's XML content after the base element data. It writes the ID of the link atom
 * and then, when there are contained atoms, a ContainedAtoms element with one AtomID per atom. IDs
 * are looked up in objectData2ID, which must already map each referenced atom to an int.
 */
using System;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using System.Xml;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.MetalBonds
{
	internal class MetalBondDataExport : ObjectDataExport
	{
		protected override string XMLElementName
		{
            get { return Identifiers.ObjectElementNames.MetalBond; }
		}

		/// <summary>
		/// Expects objectData to be a MetalBondData; the cast throws InvalidCastException for any
		/// other type.
		/// </summary>
		protected override void Export (XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export (writer, objectData, objectData2ID);
			if (writer == null || objectData == null || objectData2ID == null)
			{
				throw new ArgumentNullException("Parameters may not be null");
			}
			MetalBondData bond = (MetalBondData)objectData;
            object o = objectData2ID[bond.LinkAtom];
            // A link atom with no entry in the map is reported as an ExportException with
            // InternalError, so no ID is written for it.
            if (o == null)
            {
                throw new ExportException(ExportReasons.InternalError, objectData);
            }
            int LinkAtomID = (int)o;
			writer.WriteElementString(Identifiers.MetalBondData.LinkAtomID, XmlConvert.ToString(LinkAtomID));
            // With no contained atoms the ContainedAtoms wrapper is left out entirely, so only
            // LinkAtomID appears.
            if (bond.AtomList.Count == 0)
            {
                return;
            }
            writer.WriteStartElement(Identifiers.MetalBondData.ContainedAtoms);
            foreach (AbstractAtomBaseData atom in bond.AtomList)
            {
                int AtomID = (int)objectData2ID[atom];
                writer.WriteElementString(Identifiers.MetalBondData.AtomID, XmlConvert.ToString(AtomID));
            }
            writer.WriteEndElement();
		}
	}
}
