/*
 * Writes one atom of a chemical structure as XML through an XmlTextWriter. Export looks at the
 * atom's AtomType and hands it to a writer for that kind. Each kind writer opens an element named
 * for the kind and puts the caller's id on it as an attribute. It then writes the kind's own
 * children and the shared base data (position and hot spot). The PSE, query and non-PSE kinds also
 * get a properties block. Small lookup methods turn enum values into identifier strings, and each
 * falls back to a default string. Every start element is matched by an end element, so the writer
 * is back at the nesting depth where it started.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V1 {
    using System;
    using System.Xml;

    using bradeto.Lib.Classes.Chem.Data;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

    /// <summary>
    /// Holds only static methods. The private constructor below keeps anyone from creating an
    /// instance.
    /// </summary>
    internal sealed class AtomExport {
        #region Ctor

        private AtomExport() {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Any AtomType not listed in the switch writes nothing at all. Each cast expects the
        /// runtime class to match the AtomType value; if it doesn't, the cast throws
        /// InvalidCastException. The id is written exactly as given and isn't checked.
        /// </summary>
        public static void Export(XmlTextWriter writer, AbstractAtomBaseData atomData, Int32 id) {
            switch (atomData.AtomType) {
                case AtomTypes.PSEAtom:
                    ExportPSEAtom(writer, (PSEAtomData) atomData, id);
                    break;
                case AtomTypes.QueryAtom:
                    ExportQueryAtom(writer, (QueryAtomData) atomData, id);
                    break;
                case AtomTypes.NonPSEAtom:
                    ExportNonPSEAtom(writer, (NonPSEAtomData) atomData, id);
                    break;
                case AtomTypes.AtomList:
                    ExportAtomList(writer, (AtomListData) atomData, id);
                    break;
                case AtomTypes.RGroup:
                    ExportRGroup(writer, (RGroupAtomData) atomData, id);
                    break;
                case AtomTypes.LonePair:
                    ExportLonePair(writer, (LonePairAtomData) atomData, id);
                    break;
                case AtomTypes.StarAtom:
                    ExportStarAtom(writer, (StarAtomData) atomData, id);
                    break;
            }
        }
        #region PSEAtom

        private static void ExportPSEAtom(XmlTextWriter writer, PSEAtomData atomData, Int32 id) {
            // Children appear in this order: symbol, base data, then the properties block. The
            // symbol comes from the element object held in Atom, not from the data object itself.
            writer.WriteStartElement(Identifiers.AtomBlock.PSEAtom);
            writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
            writer.WriteElementString(Identifiers.AtomBlock.PSEAtomSymbol, atomData.Atom.AtomSymbol);
            WriteAtomBaseData(writer, atomData);
            WritePropAtomBaseData(writer, atomData);
            writer.WriteEndElement();
        }
        #endregion
        #region QueryAtom

        private static void ExportQueryAtom(XmlTextWriter writer, QueryAtomData atomData, Int32 id) {
            writer.WriteStartElement(Identifiers.AtomBlock.QueryAtom);
            writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
            // The query type string is written before the base data, in the same place the PSE
            // writer puts its symbol.
            writer.WriteElementString(Identifiers.AtomBlock.QueryAtomType, GetQueryAtomTypeString(atomData.QueryAtomType));
            WriteAtomBaseData(writer, atomData);
            WritePropAtomBaseData(writer, atomData);
            writer.WriteEndElement();
        }
        #endregion
        #region NonPSEAtom

        private static void ExportNonPSEAtom(XmlTextWriter writer, NonPSEAtomData atomData, Int32 id) {
            writer.WriteStartElement(Identifiers.AtomBlock.NonPSEAtom);
            writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
            // Unlike the PSE writer, the symbol is a string stored directly on the data object.
            writer.WriteElementString(Identifiers.AtomBlock.NonPSEAtomSymbol, atomData.AtomSymbol);
            WriteAtomBaseData(writer, atomData);
            WritePropAtomBaseData(writer, atomData);
            writer.WriteEndElement();
        }
        #endregion
        #region AtomList

        private static void ExportAtomList(XmlTextWriter writer, AtomListData atomData, Int32 id) {
            writer.WriteStartElement(Identifiers.AtomBlock.AtomList);
            writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
            // List members are stored as Int32 values and written as element symbols through
            // PSE.GetAtomSymbol. An empty list still produces an empty members wrapper element.
            // Atom lists get base data but no properties block.
            writer.WriteElementString(Identifiers.AtomBlock.AtomListType, GetAtomListTypeString(atomData.AtomListType));
            writer.WriteStartElement(Identifiers.AtomBlock.AtomListMembers);
            foreach (Int32 atom in atomData.Members.Members) {
                writer.WriteElementString(Identifiers.AtomBlock.AtomListMember, PSE.GetAtomSymbol(atom));
            }
            writer.WriteEndElement(); // Identifiers.AtomBlock.AtomListMembers
            WriteAtomBaseData(writer, atomData);
            writer.WriteEndElement();
        }
        #endregion
        #region RGroup

        private static void ExportRGroup(XmlTextWriter writer, RGroupAtomData atomData, Int32 id) {
            writer.WriteStartElement(Identifiers.AtomBlock.RGroup);
            writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
            // XmlConvert writes the number culture-independently, so 12 is written as "12"
            // whatever the thread's culture is.
            writer.WriteElementString(Identifiers.AtomBlock.RGroupNumber, XmlConvert.ToString(atomData.RGroupNumber));
            WriteAtomBaseData(writer, atomData);
            writer.WriteEndElement();
        }
        #endregion
        #region LonePair

        private static void ExportLonePair(XmlTextWriter writer, LonePairAtomData atomData, Int32 id) {
            // Lone pairs and star atoms carry no data of their own. Their element holds only the
            // id attribute and the base data.
            writer.WriteStartElement(Identifiers.AtomBlock.LonePair);
            writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
            WriteAtomBaseData(writer, atomData);
            writer.WriteEndElement();
        }
        #endregion
        #region StarAtom

        private static void ExportStarAtom(XmlTextWriter writer, StarAtomData atomData, Int32 id) {
            writer.WriteStartElement(Identifiers.AtomBlock.Star);
            writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
            WriteAtomBaseData(writer, atomData);
            writer.WriteEndElement();
        }
        #endregion
        #region AtomBaseData

        /// <summary>
        /// Every atom kind calls this method. Position is written by CommonTypesWriter inside its
        /// own Position element. HotSpot is written only when true, as the string "true", so a
        /// reader should treat a missing element as false.
        /// </summary>
        private static void WriteAtomBaseData(XmlTextWriter writer, AbstractAtomBaseData atomData) {
            writer.WriteStartElement(Identifiers.AtomBlock.AtomBaseData);
            writer.WriteStartElement(Identifiers.AtomBlock.Position);
            CommonTypesWriter.Write(writer, atomData.Position);
            writer.WriteEndElement();
            if (atomData.IsHotSpot) {
                writer.WriteElementString(Identifiers.AtomBlock.HotSpot, XmlConvert.ToString(true));
            }
            writer.WriteEndElement();
        }
        #endregion

        #region AtomPropBaseData

        /// <summary>
        /// Only PSE, query and non-PSE atoms reach this method. Each child is written only when its
        /// value differs from that property's unset value. An atom with every property at its
        /// default still gets an empty properties element. For example, Charge -1 is written as
        /// "-1", while Charge 0 is left out.
        /// </summary>
        private static void WritePropAtomBaseData(XmlTextWriter writer, AbstractPropAtomBaseData atomData) {
            writer.WriteStartElement(Identifiers.AtomBlock.AtomBaseProperties);
            // A mapping number of 0 means no mapping, so it is skipped.
            if (atomData.AtomAtomMappingNumber != 0) {
                writer.WriteElementString(Identifiers.AtomBlock.AtomAtomMappingNumber,XmlConvert.ToString(atomData.AtomAtomMappingNumber));
            }
            if (atomData.Charge != 0) {
                writer.WriteElementString(Identifiers.AtomBlock.Charge, XmlConvert.ToString(atomData.Charge));
            }
            // The boolean flags here and below are written only when true, so a missing element
            // means false.
            if (atomData.ExactChange) {
                writer.WriteElementString(Identifiers.AtomBlock.ExactChange, XmlConvert.ToString(atomData.ExactChange));
            }
            // None is filtered out here, so GetInvRetString only ever receives Inverted or
            // Retained from this caller.
            if (atomData.InvRetConfig != InvRetConfigs.None) {
                writer.WriteElementString(Identifiers.AtomBlock.InvRetConfig, GetInvRetString(atomData.InvRetConfig));
            }
            if (atomData.Isotope != 0) {
                writer.WriteElementString(Identifiers.AtomBlock.Isotope, XmlConvert.ToString(atomData.Isotope));
            }
            // Hydrogen, deuterium and tritium counts sit on one LocalHydrogenCount object but are
            // checked one at a time. A count of 2 for deuterium alone writes only
            // LocalDeuteriumCount.
            if (atomData.LocalHydrogenCount.LocalHydrogenCount != 0) {
                writer.WriteElementString(Identifiers.AtomBlock.LocalHydrogenCount, XmlConvert.ToString(atomData.LocalHydrogenCount.LocalHydrogenCount));
            }
            if (atomData.LocalHydrogenCount.LocalDeuteriumCount != 0) {
                writer.WriteElementString(Identifiers.AtomBlock.LocalDeuteriumCount, XmlConvert.ToString(atomData.LocalHydrogenCount.LocalDeuteriumCount));
            }
            if (atomData.LocalHydrogenCount.LocalTritiumCount != 0) {
                writer.WriteElementString(Identifiers.AtomBlock.LocalTritiumCount, XmlConvert.ToString(atomData.LocalHydrogenCount.LocalTritiumCount));
            }
            if (atomData.NoImplicitH) {
                writer.WriteElementString(Identifiers.AtomBlock.NoImplicitH, XmlConvert.ToString(atomData.NoImplicitH));
            }
            if (atomData.RadicalType != RadicalTypes.None) {
                writer.WriteElementString(Identifiers.AtomBlock.RadicalType, GetRadicalString(atomData.RadicalType));
            }
            // Default is the unset marker for ring bond counts. AsDrawn and None are real values
            // and are written.
            if (atomData.RingBondCount != RingBondCounts.Default) {
                writer.WriteElementString(Identifiers.AtomBlock.RingBondCount, GetRingBondCountString(atomData.RingBondCount));
            }
            // Substitution counts follow the same rule: only Default is left out.
            if (atomData.SubstitutionCount != SubstitutionCounts.Default) {
                writer.WriteElementString(Identifiers.AtomBlock.SubstitutionCount, GetSubstitutionCount(atomData.SubstitutionCount));
            }
            if (atomData.Unsaturated) {
                writer.WriteElementString(Identifiers.AtomBlock.Unsaturated, XmlConvert.ToString(atomData.Unsaturated));
            }
            // For valence the unset marker is -1, not 0. A valence of 0 is written as "0", while
            // -1 is left out.
            if (atomData.Valence != -1) {
                writer.WriteElementString(Identifiers.AtomBlock.Valence, XmlConvert.ToString(atomData.Valence));
            }
            writer.WriteEndElement();
        }
        
        #region Enum Export

        /// <summary>
        /// Values not named in the switch, such as an integer cast to the enum, fall back to the
        /// None string, the same as None itself.
        /// </summary>
        private static String GetInvRetString(InvRetConfigs config) {
            switch (config) {
                case InvRetConfigs.None:
                    return Identifiers.AtomBlock.InvRetConfigs.None;
                case InvRetConfigs.Inverted:
                    return Identifiers.AtomBlock.InvRetConfigs.Inverted;
                case InvRetConfigs.Retained:
                    return Identifiers.AtomBlock.InvRetConfigs.Retained;
            }
            return Identifiers.AtomBlock.InvRetConfigs.None;
        }


        /// <summary>
        /// Unknown radical values fall back to the None string. The properties writer never passes
        /// None, because it filters that value out first.
        /// </summary>
        private static String GetRadicalString(RadicalTypes type) {
            switch (type) {
                case RadicalTypes.None:
                    return Identifiers.AtomBlock.RadicalTypes.None;
                case RadicalTypes.Singlet:
                    return Identifiers.AtomBlock.RadicalTypes.Singlet;
                case RadicalTypes.Doublet:
                    return Identifiers.AtomBlock.RadicalTypes.Doublet;
                case RadicalTypes.Triplet:
                    return Identifiers.AtomBlock.RadicalTypes.Triplet;
            }
            return Identifiers.AtomBlock.RadicalTypes.None;
        }


        /// <summary>
        /// The Default case can't be reached from WritePropAtomBaseData, since that caller skips
        /// Default. Unknown values also return the Default string.
        /// </summary>
        private static String GetRingBondCountString(RingBondCounts count) {
            switch (count) {
                case RingBondCounts.Default:
                    return Identifiers.AtomBlock.RingBondCounts.Default;
                case RingBondCounts.AsDrawn:
                    return Identifiers.AtomBlock.RingBondCounts.AsDrawn;
                case RingBondCounts.None:
                    return Identifiers.AtomBlock.RingBondCounts.None;
                case RingBondCounts.One:
                    return Identifiers.AtomBlock.RingBondCounts.One;
                case RingBondCounts.Two:
                    return Identifiers.AtomBlock.RingBondCounts.Two;
                case RingBondCounts.Three:
                    return Identifiers.AtomBlock.RingBondCounts.Three;
                case RingBondCounts.FourOrMore:
                    return Identifiers.AtomBlock.RingBondCounts.FourOrMore;
            }
            return Identifiers.AtomBlock.RingBondCounts.Default;
        }


        /// <summary>
        /// Covers every named count from None to SixOrMore. Anything else maps to the Default
        /// string.
        /// </summary>
        private static String GetSubstitutionCount(SubstitutionCounts count) {
            switch (count) {
                case SubstitutionCounts.Default:
                    return Identifiers.AtomBlock.SubstitutionCounts.Default;
                case SubstitutionCounts.AsDrawn:
                    return Identifiers.AtomBlock.SubstitutionCounts.AsDrawn;
                case SubstitutionCounts.None:
                    return Identifiers.AtomBlock.SubstitutionCounts.None;
                case SubstitutionCounts.One:
                    return Identifiers.AtomBlock.SubstitutionCounts.One;
                case SubstitutionCounts.Two:
                    return Identifiers.AtomBlock.SubstitutionCounts.Two;
                case SubstitutionCounts.Three:
                    return Identifiers.AtomBlock.SubstitutionCounts.Three;
                case SubstitutionCounts.Four:
                    return Identifiers.AtomBlock.SubstitutionCounts.Four;
                case SubstitutionCounts.Five:
                    return Identifiers.AtomBlock.SubstitutionCounts.Five;
                case SubstitutionCounts.SixOrMore:
                    return Identifiers.AtomBlock.SubstitutionCounts.SixOrMore;
            }
            return Identifiers.AtomBlock.SubstitutionCounts.Default;
        }


        /// <summary>
        /// The switch has four cases. Any other value, including an integer cast to the enum, is
        /// written as AnyButHC.
        /// </summary>
        private static String GetQueryAtomTypeString(QueryAtomTypes type) {
            switch (type) {
                case QueryAtomTypes.AnyButH:
                    return Identifiers.AtomBlock.QueryAtomTypes.AnyButH;
                case QueryAtomTypes.AnyButHC:
                    return Identifiers.AtomBlock.QueryAtomTypes.AnyButHC;
                case QueryAtomTypes.Halogens:
                    return Identifiers.AtomBlock.QueryAtomTypes.Halogens;
                case QueryAtomTypes.Metals:
                    return Identifiers.AtomBlock.QueryAtomTypes.Metals;
            }
            return Identifiers.AtomBlock.QueryAtomTypes.AnyButHC;
        }


        /// <summary>
        /// Only NormalList and NotList are named. Any other value is written as the Normal string.
        /// </summary>
        private static String GetAtomListTypeString(AtomListTypes type) {
            switch (type) {
                case AtomListTypes.NormalList:
                    return Identifiers.AtomBlock.AtomListTypes.Normal;
                case AtomListTypes.NotList:
                    return Identifiers.AtomBlock.AtomListTypes.NotList;
            }
            return Identifiers.AtomBlock.AtomListTypes.Normal;
        }
        #endregion

        #endregion

        #endregion
    }
}
