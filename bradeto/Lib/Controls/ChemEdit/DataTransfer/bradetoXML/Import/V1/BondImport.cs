/*
 * Reads one bond element of the version 1 bradeto XML format into a BondData and registers it in
 * the shared ImportInfo under its id. The two atom ids are resolved through ImportInfo, so both
 * atoms must already be registered before this bond is read. The three Parse helpers compare the
 * text against the format's identifier strings and fall back to a default for anything
 * unrecognized.
 */
using System;
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Chem.Data;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V1
{
	sealed class BondImport
	{
		private BondImport()
		{}

		/// <summary>
		/// The reader must be positioned on the bond start element, because the id attribute is
		/// read from the current node before ReadStartElement moves past it. On return, the reader
		/// is past the bond end tag.
		/// </summary>
		internal static void Import(XmlTextReader reader, ImportInfo info)
		{
			BondData	bondData = new BondData();
			// A missing id attribute gives null, and non-numeric text fails in XmlConvert. Either
			// case throws before anything is registered.
			int			id = XmlConvert.ToInt32(reader.GetAttribute(Identifiers.Common.IDAttribute));
			
			// FirstAtomID, SecondAtomID and BondType must follow in exactly this order, because
			// ReadElementString with a name throws if the next element has a different name.
			reader.ReadStartElement(Identifiers.BondBlock.Bond);
			
			int firstAtomID = XmlConvert.ToInt32(reader.ReadElementString(Identifiers.BondBlock.FirstAtomID));
			// The looked-up object is cast to an atom, so an id that refers to a non-atom throws
			// here.
			AbstractAtomBaseData		firstAtomData = (AbstractAtomBaseData) info.GetObjectData(firstAtomID);
			int secondAtomID = XmlConvert.ToInt32(reader.ReadElementString(Identifiers.BondBlock.SecondAtomID));
			AbstractAtomBaseData		secondAtomData = (AbstractAtomBaseData) info.GetObjectData(secondAtomID);
			bondData.SetAtoms(firstAtomData, secondAtomData);
			bondData.BondType		= ParseBondType(reader.ReadElementString(Identifiers.BondBlock.BondType));

			// The remaining children are optional and may come in any order. IsStartElement
			// returns false at the bond's end tag, which ends the loop. Elements not listed are
			// skipped along with their content.
			while(reader.IsStartElement())
			{
				if		(reader.IsStartElement(Identifiers.BondBlock.Topology)) bondData.BondTopology = ParseBondTopology(reader.ReadElementString());
				else if	(reader.IsStartElement(Identifiers.BondBlock.ReactingCenterStatus)) bondData.ReactingCenterStatus = ParseReactingCenterStatus(reader.ReadElementString());
				else if	(reader.IsStartElement(Identifiers.BondBlock.HotSpot)) bondData.IsHotSpot = XmlConvert.ToBoolean(reader.ReadElementString());
				else reader.Skip();
			}
			// Consumes the bond end tag.
			reader.ReadEndElement();

			// The bond is registered only after the whole element has been parsed successfully.
			info.AddObjectData(id, bondData);
		}

		private static BondTypes ParseBondType(string type)
		{
			if(type == Identifiers.BondBlock.BondTypes.SingleUp)					return BondTypes.SingleUp;
			else if(type == Identifiers.BondBlock.BondTypes.SingleUpHollow)			return BondTypes.SingleUpHollow;
			else if(type == Identifiers.BondBlock.BondTypes.SingleUpFromBoth)		return BondTypes.SingleUpFromBoth;
			else if(type == Identifiers.BondBlock.BondTypes.SingleDown)				return BondTypes.SingleDown;
			else if(type == Identifiers.BondBlock.BondTypes.SingleDownFromBoth)		return BondTypes.SingleDownFromBoth;
			else if(type == Identifiers.BondBlock.BondTypes.SingleDownFromBothDashed)	return BondTypes.SingleDownFromBothDashed;
			else if(type == Identifiers.BondBlock.BondTypes.SingleEither)			return BondTypes.SingleEither;
			else if(type == Identifiers.BondBlock.BondTypes.SingleEitherFromBoth)	return BondTypes.SingleEitherFromBoth;
			else if(type == Identifiers.BondBlock.BondTypes.Double)					return BondTypes.Double;
			else if(type == Identifiers.BondBlock.BondTypes.DoubleEither)			return BondTypes.DoubleEither;
			else if(type == Identifiers.BondBlock.BondTypes.DoublePureUnknown)		return BondTypes.DoublePureUnknown;
			else if(type == Identifiers.BondBlock.BondTypes.Triple)					return BondTypes.Triple;
			else if(type == Identifiers.BondBlock.BondTypes.Quadruple)				return BondTypes.Quadruple;
			else if(type == Identifiers.BondBlock.BondTypes.Dative)					return BondTypes.Dative;
			else if(type == Identifiers.BondBlock.BondTypes.Aromatic)				return BondTypes.Aromatic;
			else if(type == Identifiers.BondBlock.BondTypes.SingleOrDouble)			return BondTypes.SingleOrDouble;
			else if(type == Identifiers.BondBlock.BondTypes.SingleOrAromatic)		return BondTypes.SingleOrAromatic;
			else if(type == Identifiers.BondBlock.BondTypes.DoubleOrAromatic)		return BondTypes.DoubleOrAromatic;
			else if(type == Identifiers.BondBlock.BondTypes.Any)					return BondTypes.Any;
			// Text that matches none of the identifiers, including an empty string, gives Single.
			return BondTypes.Single;
		}

		private static BondTopologies ParseBondTopology(string type)
		{
			if(type == Identifiers.BondBlock.BondTopologies.Chain)			return BondTopologies.Chain;
			else if(type == Identifiers.BondBlock.BondTopologies.Ring)		return BondTopologies.Ring;
			// Any text other than the Chain or Ring identifier gives Either.
			return BondTopologies.Either;
		}

		private static ReactingCenterStati ParseReactingCenterStatus(string type)
		{
			if(type == Identifiers.BondBlock.ReactingCenterStati.NotCenter)					return ReactingCenterStati.NotCenter;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.Center)				return ReactingCenterStati.Center;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.NoChange)				return ReactingCenterStati.NoChange;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.BondMadeBroken)		return ReactingCenterStati.BondMadeBroken;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.BondOrderChanges)		return ReactingCenterStati.BondOrderChanges;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.BondMadeBrokenAndOrderChanges) return ReactingCenterStati.BondMadeBrokenAndOrderChanges;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.CenterAndBondMadeBroken)	return ReactingCenterStati.CenterAndBondMadeBroken;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.CenterAndBondOrderChanges)return ReactingCenterStati.CenterAndBondOrderChanges;
			else if(type == Identifiers.BondBlock.ReactingCenterStati.CenterBondMadeBrokenAndBondOrderChanges) return ReactingCenterStati.CenterBondMadeBrokenAndOrderChanges;
			// Unmatched text gives Unmarked.
			return ReactingCenterStati.Unmarked;
		}
	}
}
