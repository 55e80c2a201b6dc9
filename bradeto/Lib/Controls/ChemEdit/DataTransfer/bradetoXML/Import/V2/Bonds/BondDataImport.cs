/*
 * Builds a BondData from a bond XML element after the shared object-data import has run. The two
 * atom IDs and the bond type must be present; topology, reacting-center status and the hot-spot
 * flag are optional. The atom IDs are resolved through importInfo to atoms already imported. Each
 * enum text is compared with the Identifiers constants, and a default is used when none matches.
 */
using System;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Bonds
{
	internal class BondDataImport : ObjectDataImport
	{
		/// <summary>
		/// Returns a BondData, the type Import expects when it casts the base import's result.
		/// </summary>
		protected override AbstractObjectData CreateInstance()
		{
			return new BondData();
		}


		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// import the data that is common for all objectData derived instances
			BondData bondData = (BondData)base.Import(element, importInfo);

			// detremine first connected atom
			XmlElement firstAtomIDElement = ObjectDataImport.GetChildElement(element, Identifiers.BondData.FirstAtomID);

			// A missing first atom ID, second atom ID or bond type element stops the import with
			// InvalidContent. ID text that is not an integer makes XmlConvert.ToInt32 throw a
			// FormatException instead.
			if(firstAtomIDElement == null)
				throw new ImportException(ImportReasons.InvalidContent);

			// XmlConvert parsing trims surrounding whitespace and does not depend on culture, so
			// the text " 12 " gives 12.
			Int32 atomID0 = XmlConvert.ToInt32(firstAtomIDElement.InnerText);

			// detremine second connected atom
			XmlElement secondAtomIDElement = ObjectDataImport.GetChildElement(element, Identifiers.BondData.SecondAtomID);

			if(secondAtomIDElement == null)
				throw new ImportException(ImportReasons.InvalidContent);

			// Both IDs are looked up in importInfo and cast to AbstractAtomBaseData. A registered
			// object that is not an atom base makes the cast throw InvalidCastException.
			Int32 atomID1 = XmlConvert.ToInt32(secondAtomIDElement.InnerText);

			// connect atoms
			bondData.SetAtoms((AbstractAtomBaseData) importInfo.GetObjectData(atomID0), (AbstractAtomBaseData) importInfo.GetObjectData(atomID1));

			// determine bond type
			XmlElement bondTypeElement = ObjectDataImport.GetChildElement(element, Identifiers.BondData.BondType);

			if(bondTypeElement == null)
				throw new ImportException(ImportReasons.InvalidContent);

			// The bond type element is required, but unrecognized text in it is not an error: it
			// falls back to Single.
			bondData.BondType = BondDataImport.ParseBondType(bondTypeElement.InnerText);


			// assign bond topoly - optional
			XmlElement bondTopologyElement = ObjectDataImport.GetChildElement(element, Identifiers.BondData.Topology);

			// When an optional element is absent, the property keeps the value the BondData
			// constructor gave it.
			if(bondTopologyElement != null)
				bondData.BondTopology = BondDataImport.ParseBondTopology(bondTopologyElement.InnerText);


			// assign reactingCenterStatus - optional
			XmlElement reactingCenterStatusElement = ObjectDataImport.GetChildElement(element, Identifiers.BondData.ReactingCenterStatus);

			if(reactingCenterStatusElement != null)
				bondData.ReactingCenterStatus = BondDataImport.ParseReactingCenterStatus(reactingCenterStatusElement.InnerText);


			// assign sketch specific BondData members
			XmlElement hotSpotElement = ObjectDataImport.GetChildElement(element, Identifiers.BondData.HotSpot);

			// XmlConvert.ToBoolean accepts only true, false, 1 and 0, trimmed of whitespace, and
			// throws a FormatException for anything else.
			if(hotSpotElement != null)
				bondData.IsHotSpot = XmlConvert.ToBoolean(hotSpotElement.InnerText);


			return bondData;
		}


		/// <summary>
		/// The text is compared exactly and case-sensitively with each constant in turn, and the
		/// first match wins. This format names more bond types than the MDL import produces, such
		/// as the hollow and from-both wedges and the quadruple combinations. Any text matching no
		/// constant yields Single.
		/// </summary>
		private static BondTypes ParseBondType(string type)
		{
			if(type == Identifiers.BondData.BondTypes.SingleUp)
			{
				return BondTypes.SingleUp;
			}

			if(type == Identifiers.BondData.BondTypes.SingleUpHollow)
			{
				return BondTypes.SingleUpHollow;
			}

			if(type == Identifiers.BondData.BondTypes.SingleUpFromBoth)
			{
				return BondTypes.SingleUpFromBoth;
			}

			if(type == Identifiers.BondData.BondTypes.SingleDown)
			{
				return BondTypes.SingleDown;
			}

			if(type == Identifiers.BondData.BondTypes.SingleDownFromBoth)
			{
				return BondTypes.SingleDownFromBoth;
			}

			if(type == Identifiers.BondData.BondTypes.SingleDownFromBothDashed)
			{
				return BondTypes.SingleDownFromBothDashed;
			}

			if(type == Identifiers.BondData.BondTypes.SingleEither)
			{
				return BondTypes.SingleEither;
			}

			if(type == Identifiers.BondData.BondTypes.SingleEitherFromBoth)
			{
				return BondTypes.SingleEitherFromBoth;
			}

			if(type == Identifiers.BondData.BondTypes.Double)
			{
				return BondTypes.Double;
			}

			if(type == Identifiers.BondData.BondTypes.DoubleEither)
			{
				return BondTypes.DoubleEither;
			}

			if(type == Identifiers.BondData.BondTypes.DoublePureUnknown)
			{
				return BondTypes.DoublePureUnknown;
			}

			if(type == Identifiers.BondData.BondTypes.Triple)
			{
				return BondTypes.Triple;
			}

			if(type == Identifiers.BondData.BondTypes.Quadruple)
			{
				return BondTypes.Quadruple;
			}

			if(type == Identifiers.BondData.BondTypes.Dative)
			{
				return BondTypes.Dative;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrDouble)
			{
				return BondTypes.SingleOrDouble;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrTriple)
			{
				return BondTypes.SingleOrTriple;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrQuadruple)
			{
				return BondTypes.SingleOrQuadruple;
			}

			if(type == Identifiers.BondData.BondTypes.DoubleOrTriple)
			{
				return BondTypes.DoubleOrTriple;
			}

			if(type == Identifiers.BondData.BondTypes.DoubleOrQuadruple)
			{
				return BondTypes.DoubleOrQuadruple;
			}

			if(type == Identifiers.BondData.BondTypes.TripleOrQuadruple)
			{
				return BondTypes.TripleOrQuadruple;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrDoubleOrTriple)
			{
				return BondTypes.SingleOrDoubleOrTriple;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrDoubleOrQuadruple)
			{
				return BondTypes.SingleOrDoubleOrQuadruple;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrTripleOrQuadruple)
			{
				return BondTypes.SingleOrTripleOrQuadruple;
			}

			if(type == Identifiers.BondData.BondTypes.DoubleOrTripleOrQuadruple)
			{
				return BondTypes.DoubleOrTripleOrQuadruple;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrDoubleOrTripleOrQuadruple)
			{
				return BondTypes.SingleOrDoubleOrTripleOrQuadruple;
			}

			if(type == Identifiers.BondData.BondTypes.Aromatic)
			{
				return BondTypes.Aromatic;
			}

			if(type == Identifiers.BondData.BondTypes.SingleOrAromatic)
			{
				return BondTypes.SingleOrAromatic;
			}

			if(type == Identifiers.BondData.BondTypes.DoubleOrAromatic)
			{
				return BondTypes.DoubleOrAromatic;
			}

			if(type == Identifiers.BondData.BondTypes.Any)
			{
				return BondTypes.Any;
			}

			// fallback
			return BondTypes.Single;
		}


		/// <summary>
		/// Only Chain and Ring are recognized; any other text gives Either.
		/// </summary>
		private static BondTopologies ParseBondTopology(string type)
		{
			if(type == Identifiers.BondData.BondTopologies.Chain)
			{
				return BondTopologies.Chain;
			}

			if(type == Identifiers.BondData.BondTopologies.Ring)
			{
				return BondTopologies.Ring;
			}

			// fallback
			return BondTopologies.Either;
		}


		/// <summary>
		/// Nine statuses are recognized by exact comparison; any other text gives Unmarked.
		/// </summary>
		private static ReactingCenterStati ParseReactingCenterStatus(string type)
		{
			if(type == Identifiers.BondData.ReactingCenterStati.NotCenter)
			{
				return ReactingCenterStati.NotCenter;
			}

			if(type == Identifiers.BondData.ReactingCenterStati.Center)
			{
				return ReactingCenterStati.Center;
			}

			if(type == Identifiers.BondData.ReactingCenterStati.NoChange)
			{
				return ReactingCenterStati.NoChange;
			}

			if(type == Identifiers.BondData.ReactingCenterStati.BondMadeBroken)
			{
				return ReactingCenterStati.BondMadeBroken;
			}

			if(type == Identifiers.BondData.ReactingCenterStati.BondOrderChanges)
			{
				return ReactingCenterStati.BondOrderChanges;
			}

			if(type == Identifiers.BondData.ReactingCenterStati.BondMadeBrokenAndOrderChanges)
			{
				return ReactingCenterStati.BondMadeBrokenAndOrderChanges;
			}

			if(type == Identifiers.BondData.ReactingCenterStati.CenterAndBondMadeBroken)
			{
				return ReactingCenterStati.CenterAndBondMadeBroken;
			}

			if(type == Identifiers.BondData.ReactingCenterStati.CenterAndBondOrderChanges)
			{
				return ReactingCenterStati.CenterAndBondOrderChanges;
			}

			// The identifier is named CenterBondMadeBrokenAndBondOrderChanges, while the enum
			// member it maps to drops the second "Bond".
			if(type == Identifiers.BondData.ReactingCenterStati.CenterBondMadeBrokenAndBondOrderChanges)
			{
				return ReactingCenterStati.CenterBondMadeBrokenAndOrderChanges;
			}

			// fallback
			return ReactingCenterStati.Unmarked;
		}
	}
}
