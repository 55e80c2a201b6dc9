/*
 * Writes the bond-specific child elements after the fields that the base exporter writes. The two
 * atom IDs come from the shared object-to-ID map, and the bond type is always present. Topology,
 * reacting center status and the hot spot flag appear only when they differ from their default.
 * Three private switch methods turn the enum values into identifier strings, and each falls back
 * to a default string for any value it does not list.
 */
using System;
using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Bonds
{
  internal class BondDataExport : ObjectDataExport
  {
    protected override String XMLElementName
    {
      get
      {
        return Identifiers.ObjectElementNames.Bond;
      }
    }

    protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
    {
      base.Export(writer, objectData, objectData2ID);
      BondData bondData = (BondData)objectData;

      // The Hashtable indexer returns null for an atom with no ID. In that case the element is
      // left out instead of the cast failing, so a bond can be written with only one atom
      // reference, or none.
      object fstAtomID = objectData2ID[bondData.FirstAtom];
      if (fstAtomID != null)
      {
        int tempID = (int)fstAtomID;
        writer.WriteElementString(Identifiers.BondData.FirstAtomID, XmlConvert.ToString(tempID));
      }

      object scndAtomID = objectData2ID[bondData.SecondAtom];
      if (scndAtomID != null)
      {
        int tempID = (int)scndAtomID;
        writer.WriteElementString(Identifiers.BondData.SecondAtomID, XmlConvert.ToString(tempID));
      }

      // The bond type is the only bond field written unconditionally; Single is written through
      // the default branch of the mapping.
      writer.WriteElementString(Identifiers.BondData.BondType, GetBondTypeString(bondData.BondType));

      // Either is the default topology and is omitted. An importer must therefore treat a missing
      // topology element as Either.
      if (bondData.BondTopology != BondTopologies.Either)
      {
        writer.WriteElementString(Identifiers.BondData.Topology, GetBondTopologyString(bondData.BondTopology));
      }

      // Unmarked is omitted in the same way, so this element only appears for a marked status.
      if (bondData.ReactingCenterStatus != ReactingCenterStati.Unmarked)
      {
        writer.WriteElementString(Identifiers.BondData.ReactingCenterStatus, GetReactingCenterStatusString(bondData.ReactingCenterStatus));
      }

      // Written only when true, so the element's text is always "true" when it is present.
      if (bondData.IsHotSpot)
      {
        writer.WriteElementString(Identifiers.BondData.HotSpot, XmlConvert.ToString(bondData.IsHotSpot));
      }
    }

    /// <summary>
    /// Maps each listed bond type to its identifier string. Any value without a case, including
    /// Single itself, becomes the Single string, so a new enum member that is not added here is
    /// silently exported as a single bond.
    /// </summary>
    private string GetBondTypeString(BondTypes type)
    {
      switch (type)
      {
        case BondTypes.Double: return Identifiers.BondData.BondTypes.Double;
        case BondTypes.DoubleEither: return Identifiers.BondData.BondTypes.DoubleEither;
        case BondTypes.DoublePureUnknown: return Identifiers.BondData.BondTypes.DoublePureUnknown;
        case BondTypes.Triple: return Identifiers.BondData.BondTypes.Triple;
        case BondTypes.Quadruple: return Identifiers.BondData.BondTypes.Quadruple;

        case BondTypes.Dative: return Identifiers.BondData.BondTypes.Dative;

        case BondTypes.SingleUp: return Identifiers.BondData.BondTypes.SingleUp;
        case BondTypes.SingleUpHollow: return Identifiers.BondData.BondTypes.SingleUpHollow;
        case BondTypes.SingleUpFromBoth: return Identifiers.BondData.BondTypes.SingleUpFromBoth;

        case BondTypes.SingleDown: return Identifiers.BondData.BondTypes.SingleDown;
        case BondTypes.SingleDownFromBoth: return Identifiers.BondData.BondTypes.SingleDownFromBoth;
        case BondTypes.SingleDownFromBothDashed: return Identifiers.BondData.BondTypes.SingleDownFromBothDashed;

        case BondTypes.SingleEither: return Identifiers.BondData.BondTypes.SingleEither;
        case BondTypes.SingleEitherFromBoth: return Identifiers.BondData.BondTypes.SingleEitherFromBoth;

        case BondTypes.Aromatic: return Identifiers.BondData.BondTypes.Aromatic;
        case BondTypes.SingleOrAromatic: return Identifiers.BondData.BondTypes.SingleOrAromatic;
        case BondTypes.DoubleOrAromatic: return Identifiers.BondData.BondTypes.DoubleOrAromatic;

        case BondTypes.SingleOrDouble: return Identifiers.BondData.BondTypes.SingleOrDouble;
        case BondTypes.SingleOrTriple: return Identifiers.BondData.BondTypes.SingleOrTriple;
        case BondTypes.SingleOrQuadruple: return Identifiers.BondData.BondTypes.SingleOrQuadruple;

        case BondTypes.DoubleOrTriple: return Identifiers.BondData.BondTypes.DoubleOrTriple;
        case BondTypes.DoubleOrQuadruple: return Identifiers.BondData.BondTypes.DoubleOrQuadruple;

        case BondTypes.TripleOrQuadruple: return Identifiers.BondData.BondTypes.TripleOrQuadruple;

        case BondTypes.SingleOrDoubleOrTriple: return Identifiers.BondData.BondTypes.SingleOrDoubleOrTriple;
        case BondTypes.SingleOrDoubleOrQuadruple: return Identifiers.BondData.BondTypes.SingleOrDoubleOrQuadruple;
        case BondTypes.SingleOrTripleOrQuadruple: return Identifiers.BondData.BondTypes.SingleOrTripleOrQuadruple;
        case BondTypes.DoubleOrTripleOrQuadruple: return Identifiers.BondData.BondTypes.DoubleOrTripleOrQuadruple;

        case BondTypes.SingleOrDoubleOrTripleOrQuadruple: return Identifiers.BondData.BondTypes.SingleOrDoubleOrTripleOrQuadruple;

        case BondTypes.Any: return Identifiers.BondData.BondTypes.Any;

        default: return Identifiers.BondData.BondTypes.Single;
      }
    }

    /// <summary>
    /// Chain and Ring have their own strings, and everything else maps to Either. Export only calls
    /// this after Either has been filtered out.
    /// </summary>
    private string GetBondTopologyString(BondTopologies type)
    {
      switch (type)
      {
        case BondTopologies.Chain: return Identifiers.BondData.BondTopologies.Chain;
        case BondTopologies.Ring: return Identifiers.BondData.BondTopologies.Ring;
        default: return Identifiers.BondData.BondTopologies.Either;
      }
    }

    /// <summary>
    /// Maps the reacting center status to its identifier. Values that are not listed fall back to
    /// Unmarked, even though Export has already skipped Unmarked itself.
    /// </summary>
    private string GetReactingCenterStatusString(ReactingCenterStati type)
    {
      switch (type)
      {
        case ReactingCenterStati.NotCenter: return Identifiers.BondData.ReactingCenterStati.NotCenter;
        case ReactingCenterStati.Center: return Identifiers.BondData.ReactingCenterStati.Center;
        case ReactingCenterStati.NoChange: return Identifiers.BondData.ReactingCenterStati.NoChange;
        case ReactingCenterStati.BondMadeBroken: return Identifiers.BondData.ReactingCenterStati.BondMadeBroken;
        case ReactingCenterStati.BondOrderChanges: return Identifiers.BondData.ReactingCenterStati.BondOrderChanges;
        case ReactingCenterStati.BondMadeBrokenAndOrderChanges: return Identifiers.BondData.ReactingCenterStati.BondMadeBrokenAndOrderChanges;
        case ReactingCenterStati.CenterAndBondMadeBroken: return Identifiers.BondData.ReactingCenterStati.CenterAndBondMadeBroken;
        case ReactingCenterStati.CenterAndBondOrderChanges: return Identifiers.BondData.ReactingCenterStati.CenterAndBondOrderChanges;
        case ReactingCenterStati.CenterBondMadeBrokenAndOrderChanges: return Identifiers.BondData.ReactingCenterStati.CenterBondMadeBrokenAndBondOrderChanges;
        default: return Identifiers.BondData.ReactingCenterStati.Unmarked;
      }
    }

  }
}
