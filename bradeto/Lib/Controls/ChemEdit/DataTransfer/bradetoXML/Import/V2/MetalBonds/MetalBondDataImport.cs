/*
 * Reads a metal-bond element of the V2 XML format into a MetalBondData. The base importer creates
 * the instance through CreateInstance and applies the optional color. This class then resolves the
 * link atom id and each contained atom id to objects already known to ImportInfo.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.MetalBonds
{
    internal class MetalBondDataImport : ObjectDataImport
    {
        protected override AbstractObjectData CreateInstance()
        {
            return new MetalBondData();
        }

        public override AbstractObjectData Import(System.Xml.XmlElement element, ImportInfo importInfo)
        {
            MetalBondData mbd = (MetalBondData)base.Import(element, importInfo);

            if (element == null || importInfo == null)
                throw new ArgumentNullException("Parameters may not be null");

            // A missing link-atom element makes the content invalid, and the import stops with an
            // exception.
            XmlElement metalAtomIdElement = GetChildElement(element, Identifiers.MetalBondData.LinkAtomID);

            if (metalAtomIdElement == null)
                throw new ImportException(ImportReasons.InvalidContent);

            int metalAtomId = XmlConvert.ToInt32(metalAtomIdElement.InnerText);
            // The numeric id is mapped to an object through importInfo and cast to an atom type.
            mbd.LinkAtom = (AbstractAtomBaseData) importInfo.GetObjectData(metalAtomId);

            List<AbstractAtomBaseData> containedAtoms = new List<AbstractAtomBaseData>();
            XmlElement containedAtomsElement = GetChildElement(element, Identifiers.MetalBondData.ContainedAtoms);

            // Only child nodes named with the atom-id identifier count, so whitespace, comments or
            // other elements are skipped.
            foreach (XmlNode containedAtomIdNode in containedAtomsElement.ChildNodes)
            {
                if (containedAtomIdNode.Name.Equals(Identifiers.MetalBondData.AtomID))
                {
                    int containedAtomId = XmlConvert.ToInt32(containedAtomIdNode.InnerText);
                    containedAtoms.Add((AbstractAtomBaseData)importInfo.GetObjectData(containedAtomId));
                }
            }

            // A bond must contain at least one atom. For example, a contained-atoms element with
            // no atom-id children leaves the count at 0 and raises RequiredDataMissing.
            if (containedAtoms.Count == 0)
                throw new ImportException(ImportReasons.RequiredDataMissing);

            mbd.SetContainedAtoms(containedAtoms);

            return mbd;
        }
    }
}
