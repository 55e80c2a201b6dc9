/*
 * Reads version 1 atom elements from XML into atom data objects and registers each one under the
 * id attribute of its element. Import picks a reader by element name. Each reader consumes its
 * element through a fixed sequence of children and fills its type-specific fields. It then calls
 * ReadAtomBaseData and, for the PSE, query and non-PSE kinds, ReadPropAtomBaseData before closing
 * the element. The Parse helpers turn string codes into enumeration values and fall back to a
 * default on unknown text.
 */
using System.Xml;
using System.Collections;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V1 {
	internal sealed class AtomImport {
		private AtomImport() { }

		internal static void Import(XmlTextReader reader, ImportInfo info) {
			// The id is read while the reader still sits on the atom element, before the readers
			// below move past it. A missing or non-numeric attribute makes the conversion throw.
			int id = XmlConvert.ToInt32(reader.GetAttribute(Identifiers.Common.IDAttribute));

			AbstractAtomBaseData atomData = null;

			// IsStartElement moves to content first, so whitespace before the element does not
			// prevent a match; the name itself must match exactly.
			if (reader.IsStartElement(Identifiers.AtomBlock.PSEAtom)) {
				atomData = ImportPSEAtom(reader);
			} else if (reader.IsStartElement(Identifiers.AtomBlock.QueryAtom)) {
				atomData = ImportQueryAtom(reader);
			} else if (reader.IsStartElement(Identifiers.AtomBlock.NonPSEAtom)) {
				atomData = ImportNonPSEAtom(reader);
			} else if (reader.IsStartElement(Identifiers.AtomBlock.AtomList)) {
				atomData = ImportAtomlist(reader);
			} else if (reader.IsStartElement(Identifiers.AtomBlock.RGroup)) {
				atomData = ImportRGroup(reader);
			} else if (reader.IsStartElement(Identifiers.AtomBlock.LonePair)) {
				atomData = ImportLonePair(reader);
			} else if (reader.IsStartElement(Identifiers.AtomBlock.Star)) {
				atomData = ImportStarAtom(reader);
			} else {
				// An unknown element is skipped together with its children. An empty PSEAtomData
				// is registered in its place, so the id is still registered.
				reader.Skip();
				atomData = new PSEAtomData();
			}

			if (atomData != null) {
				info.AddObjectData(id, atomData);
			}
		}

		private static AbstractAtomBaseData ImportPSEAtom(XmlTextReader reader) {
			PSEAtomData atomData = new PSEAtomData();
			// The children must come in this order: symbol, AtomBaseData, AtomBaseProperties.
			// ReadElementString with a name throws if the next element has a different name.
			reader.ReadStartElement(Identifiers.AtomBlock.PSEAtom);
			string pseSymbol = reader.ReadElementString(Identifiers.AtomBlock.PSEAtomSymbol);
			int pseIndex = PSE.GetPSEIndex(pseSymbol);
			// A zero index from GetPSEIndex is treated as an unusable symbol and aborts the whole
			// import with InvalidContent.
			if (pseIndex == 0) {
				throw new ImportException(ImportReasons.InvalidContent);
			}

			atomData.Atom = new PSEAtomData.PSEAtom(pseIndex);

			ReadAtomBaseData(reader, atomData);
			ReadPropAtomBaseData(reader, atomData);

			reader.ReadEndElement();

			return atomData;
		}

		private static AbstractAtomBaseData ImportQueryAtom(XmlTextReader reader) {
			QueryAtomData atomData = new QueryAtomData();
			reader.ReadStartElement(Identifiers.AtomBlock.QueryAtom);

			// The type is read before the base data, matching the element order; an unrecognised
			// type string becomes AnyButHC.
			atomData.QueryAtomType = ParseQueryAtomType(reader.ReadElementString(Identifiers.AtomBlock.QueryAtomType));

			ReadAtomBaseData(reader, atomData);
			ReadPropAtomBaseData(reader, atomData);

			reader.ReadEndElement();

			return atomData;
		}

		private static AbstractAtomBaseData ImportNonPSEAtom(XmlTextReader reader) {
			NonPSEAtomData atomData = new NonPSEAtomData();
			reader.ReadStartElement(Identifiers.AtomBlock.NonPSEAtom);

			// The symbol is stored exactly as read, with no PSE lookup, unlike ImportPSEAtom.
			atomData.AtomSymbol = reader.ReadElementString(Identifiers.AtomBlock.NonPSEAtomSymbol);

			ReadAtomBaseData(reader, atomData);
			ReadPropAtomBaseData(reader, atomData);

			reader.ReadEndElement();

			return atomData;
		}

		private static AbstractAtomBaseData ImportAtomlist(XmlTextReader reader) {
			AtomListData atomData = new AtomListData();
			reader.ReadStartElement(Identifiers.AtomBlock.AtomList);

			atomData.AtomListType = ParseAtomListType(reader.ReadElementString(Identifiers.AtomBlock.AtomListType));
				
			ArrayList members = new ArrayList();
			// The members wrapper is opened here and closed by the ReadEndElement below, before
			// AtomBaseData is read.
			reader.ReadStartElement(Identifiers.AtomBlock.AtomListMembers);
			string memberSymbol;
			int memberPSE;
			// Members are read until the next element is not a member, for example the wrapper's
			// end tag. Each symbol must give a nonzero PSE index or the import fails. With no
			// members, the resulting array is empty.
			while (reader.IsStartElement(Identifiers.AtomBlock.AtomListMember)) {
				memberSymbol = reader.ReadElementString();
				memberPSE = PSE.GetPSEIndex(memberSymbol);
				if (memberPSE == 0) {
					throw new ImportException(ImportReasons.InvalidContent);
				}
				members.Add(memberPSE);
			}
			// The ArrayList holds boxed ints, so they are unboxed one by one into the int[] that
			// AtomListMembers takes.
			int[] memberArray = new int[members.Count];
			for (int i = 0; i < members.Count; i ++) {
				memberArray[i] = (int)members[i];
			}

			atomData.Members = new AtomListData.AtomListMembers(memberArray);
			reader.ReadEndElement();

			// Atom lists, R-groups, lone pairs and star atoms have no AtomBaseProperties element;
			// only AtomBaseData is read for them.
			ReadAtomBaseData(reader, atomData);

			reader.ReadEndElement();

			return atomData;
		}

		private static AbstractAtomBaseData ImportRGroup(XmlTextReader reader) {
			RGroupAtomData atomData = new RGroupAtomData();

			reader.ReadStartElement(Identifiers.AtomBlock.RGroup);

			// The R-group number must be an integer text; XmlConvert throws on anything else.
			atomData.RGroupNumber = XmlConvert.ToInt32(reader.ReadElementString(Identifiers.AtomBlock.RGroupNumber));

			ReadAtomBaseData(reader, atomData);

			reader.ReadEndElement();

			return atomData;
		}

		private static AbstractAtomBaseData ImportLonePair(XmlTextReader reader) {
			LonePairAtomData atomData = new LonePairAtomData();

			reader.ReadStartElement(Identifiers.AtomBlock.LonePair);

			ReadAtomBaseData(reader, atomData);

			reader.ReadEndElement();

			return atomData;
		}

		private static AbstractAtomBaseData ImportStarAtom(XmlTextReader reader) {
			StarAtomData atomData = new StarAtomData();

			reader.ReadStartElement(Identifiers.AtomBlock.Star);

			ReadAtomBaseData(reader, atomData);

			reader.ReadEndElement();

			return atomData;
		}

		/// <summary>
		/// Position must be the first child. The remaining children may come in any order: HotSpot
		/// is parsed, and every other child is skipped along with its content.
		/// </summary>
		private static void ReadAtomBaseData(XmlTextReader reader, AbstractAtomBaseData ad) {
			reader.ReadStartElement(Identifiers.AtomBlock.AtomBaseData);

			reader.ReadStartElement(Identifiers.AtomBlock.Position);
			ad.Position = CommonTypesReader.ReadPointF(reader);
			reader.ReadEndElement(); // Position

			// IsStartElement returns false on the closing AtomBaseData tag, which ends the loop.
			// The Skip in the else branch is what moves past unknown elements, so the loop cannot
			// stall on them.
			while (reader.IsStartElement()) {
				if (reader.IsStartElement(Identifiers.AtomBlock.HotSpot)) {
					ad.IsHotSpot = XmlConvert.ToBoolean(reader.ReadElementString());
				} else {
					reader.Skip();
				}
			}

			reader.ReadEndElement(); // AtomBaseData
		}

		private static void ReadPropAtomBaseData(XmlTextReader reader, AbstractPropAtomBaseData ad) {
			// MoveToContent places the reader on the element itself, so IsEmptyElement tests the
			// properties element and not whitespace before it.
			reader.MoveToContent();
			bool emptyBlock = reader.IsEmptyElement;

			reader.ReadStartElement(Identifiers.AtomBlock.AtomBaseProperties);

			// A self-closing properties element has no end tag. ReadStartElement has already
			// consumed it, and going on to ReadEndElement would fail on whatever node follows.
			if (emptyBlock) {
				return;
			}

			// Children may come in any order, and each known child sets its property, a repeated
			// one overwriting the earlier value. Unknown children are consumed by ReadInnerXml,
			// which reads past the whole element. A property that is absent from the XML keeps the
			// value the new atom object already had.
			while (reader.IsStartElement()) {
				if (reader.IsStartElement(Identifiers.AtomBlock.AtomAtomMappingNumber)) {
					ad.AtomAtomMappingNumber = XmlConvert.ToInt32(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.Charge)) {
					ad.Charge = XmlConvert.ToInt32(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.ExactChange)) {
					ad.ExactChange = XmlConvert.ToBoolean(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.InvRetConfig)) {
					ad.InvRetConfig = ParseInvRetConfig(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.Isotope)) {
					ad.Isotope = XmlConvert.ToInt32(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.LocalHydrogenCount)) {
					// The three hydrogen isotope counts are written into the object returned by
					// LocalHydrogenCount, not onto the atom itself.
					ad.LocalHydrogenCount.LocalHydrogenCount = XmlConvert.ToInt32(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.LocalDeuteriumCount)) {
					ad.LocalHydrogenCount.LocalDeuteriumCount = XmlConvert.ToInt32(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.LocalTritiumCount)) {
					ad.LocalHydrogenCount.LocalTritiumCount = XmlConvert.ToInt32(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.NoImplicitH)) {
					ad.NoImplicitH = XmlConvert.ToBoolean(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.RadicalType)) {
					ad.RadicalType = ParseRadicalType(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.RingBondCount)) {
					ad.RingBondCount = ParseRingBondCount(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.SubstitutionCount)) {
					ad.SubstitutionCount = ParseSubstitutionCount(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.Unsaturated)) {
					ad.Unsaturated = XmlConvert.ToBoolean(reader.ReadElementString());
				} else if (reader.IsStartElement(Identifiers.AtomBlock.Valence)) {
					ad.Valence = XmlConvert.ToInt32(reader.ReadElementString());
				} else {
					reader.ReadInnerXml();
				}
			}

			reader.ReadEndElement(); // AtomBaseProperties
		}

		/// <summary>
		/// Each Parse helper compares the text with the codes in Identifiers using ordinal,
		/// case-sensitive string equality. Any other text, including a different letter case, gives
		/// the fallback value, here None.
		/// </summary>
		private static bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs ParseInvRetConfig(string config) {
			if (config == Identifiers.AtomBlock.InvRetConfigs.Inverted) {
				return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.Inverted;
			} else if (config == Identifiers.AtomBlock.InvRetConfigs.Retained) {
				return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.Retained;
			} else {
				return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.None;
			}
		}

		private static bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes ParseRadicalType(string type) {
			if (type == Identifiers.AtomBlock.RadicalTypes.Singlet) {
				return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.Singlet;
			} else if (type == Identifiers.AtomBlock.RadicalTypes.Doublet) {
				return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.Doublet;
			} else if (type == Identifiers.AtomBlock.RadicalTypes.Triplet) {
				return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.Triplet;
			} else {
				return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.None;
			}
		}

		/// <summary>
		/// Unknown text gives RingBondCounts.Default, which is a different value from the None
		/// code.
		/// </summary>
		private static RingBondCounts ParseRingBondCount(string count) {
			if (count == Identifiers.AtomBlock.RingBondCounts.AsDrawn) {
				return RingBondCounts.AsDrawn;
			} else if (count == Identifiers.AtomBlock.RingBondCounts.None) {
				return RingBondCounts.None;
			} else if (count == Identifiers.AtomBlock.RingBondCounts.One) {
				return RingBondCounts.One;
			} else if (count == Identifiers.AtomBlock.RingBondCounts.Two) {
				return RingBondCounts.Two;
			} else if (count == Identifiers.AtomBlock.RingBondCounts.Three) {
				return RingBondCounts.Three;
			} else if (count == Identifiers.AtomBlock.RingBondCounts.FourOrMore) {
				return RingBondCounts.FourOrMore;
			} else {
				return RingBondCounts.Default;
			}
		}

		private static SubstitutionCounts ParseSubstitutionCount(string count) {
			if (count == Identifiers.AtomBlock.SubstitutionCounts.AsDrawn) {
				return SubstitutionCounts.AsDrawn;
			} else if (count == Identifiers.AtomBlock.SubstitutionCounts.None) {
				return SubstitutionCounts.None;
			} else if (count == Identifiers.AtomBlock.SubstitutionCounts.One) {
				return SubstitutionCounts.One;
			} else if (count == Identifiers.AtomBlock.SubstitutionCounts.Two) {
				return SubstitutionCounts.Two;
			} else if (count == Identifiers.AtomBlock.SubstitutionCounts.Three) {
				return SubstitutionCounts.Three;
			} else if (count == Identifiers.AtomBlock.SubstitutionCounts.Four) {
				return SubstitutionCounts.Four;
			} else if (count == Identifiers.AtomBlock.SubstitutionCounts.Five) {
				return SubstitutionCounts.Five;
			} else if (count == Identifiers.AtomBlock.SubstitutionCounts.SixOrMore) {
				return SubstitutionCounts.SixOrMore;
			} else {
				return SubstitutionCounts.Default;
			}
		}

		/// <summary>
		/// Both the AnyButHC code and any unrecognised text return AnyButHC.
		/// </summary>
		private static QueryAtomTypes ParseQueryAtomType(string type) {
			if (type == Identifiers.AtomBlock.QueryAtomTypes.Halogens) {
				return QueryAtomTypes.Halogens;
			} else if (type == Identifiers.AtomBlock.QueryAtomTypes.Metals) {
				return QueryAtomTypes.Metals;
			} else if (type == Identifiers.AtomBlock.QueryAtomTypes.AnyButH) {
				return QueryAtomTypes.AnyButH;
			} else if (type == Identifiers.AtomBlock.QueryAtomTypes.AnyButHC) {
				return QueryAtomTypes.AnyButHC;
			} else {
				return QueryAtomTypes.AnyButHC;
			}
		}

		/// <summary>
		/// Only the NotList code gives a negated list; every other value, including an empty
		/// string, gives NormalList.
		/// </summary>
		private static AtomListTypes ParseAtomListType(string type) {
			if (type == Identifiers.AtomBlock.AtomListTypes.NotList) {
				return AtomListTypes.NotList;
			} else {
				return AtomListTypes.NormalList;
			}
		}
	}
}
