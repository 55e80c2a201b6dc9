/*
 * Writes one bond as a single XML element through an XmlTextWriter the caller supplies, together
 * with the ids the caller has already given to the bond and its two atoms. Export opens the
 * element, writes the id attribute, writes the atom ids and the bond type, and writes three
 * further children only when their values differ from their defaults. Three private mappers turn
 * enum values into identifier strings, and each one falls back to a default string for any value
 * it does not list. The class has only static members and a private constructor, so callers never
 * create an instance.
 */
#region Using Directives

using System;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V1
{
	/// <summary>
	/// Exports a bond object to the export stream.
	/// </summary>
	internal sealed class BondExport
	{
		#region Constructor

		/// <summary>
		/// Private constructor to prevent from instantiation.
		/// </summary>
		private BondExport()
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Exports a bond.
		/// </summary>
		/// <param name="writer">The XmlWriter to use.</param>
		/// <param name="bondData">The data representing the model to export.</param>
		/// <param name="id">The id of the bond to export.</param>
		/// <param name="firstAtomID">The id of the first atom of the bond.</param>
		/// <param name="secondAtomID">The id of the second atom of the bond.</param>
		public static void Export(XmlTextWriter writer, BondData bondData, int id, int firstAtomID, int secondAtomID)
		{
			// Every write up to the matching WriteEndElement becomes a child of this bond, so the
			// element nesting stays balanced.
			writer.WriteStartElement(Identifiers.BondBlock.Bond);

			// The id must be written as an attribute right after the start element; XmlTextWriter
			// throws InvalidOperationException if an attribute is written after child content.
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));

			// The atom ids are written as given, with no checks, so they point to the right atoms
			// only if the caller passes the same ids it used when it wrote those atoms.
			writer.WriteElementString(Identifiers.BondBlock.FirstAtomID, XmlConvert.ToString(firstAtomID));
			writer.WriteElementString(Identifiers.BondBlock.SecondAtomID, XmlConvert.ToString(secondAtomID));
			// The bond type is always written, while the elements below are left out when they
			// hold their default values.
			writer.WriteElementString(Identifiers.BondBlock.BondType, GetBondTypeString(bondData.BondType));
			// A bond with topology Either gets no topology element, so a missing element stands
			// for Either.
			if (bondData.BondTopology != BondTopologies.Either)
			{
				writer.WriteElementString(Identifiers.BondBlock.Topology, GetBondTopologyString(bondData.BondTopology));
			}
			// An Unmarked status is left out in the same way, so a missing element stands for
			// Unmarked.
			if (bondData.ReactingCenterStatus != ReactingCenterStati.Unmarked)
			{
				writer.WriteElementString(Identifiers.BondBlock.ReactingCenterStatus, GetReactingCenterStatusString(bondData.ReactingCenterStatus));
			}
			// Only a true flag is written, and XmlConvert.ToString(true) yields "true", so this
			// element's text is always "true" when it is present.
			if (bondData.IsHotSpot)
			{
				writer.WriteElementString(Identifiers.BondBlock.HotSpot, XmlConvert.ToString(bondData.IsHotSpot));
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Single has no case of its own: it reaches the default, as does any BondTypes value not
		/// listed here, and both export as the Single identifier.
		/// </summary>
		private static string GetBondTypeString(BondTypes type)
		{
			switch (type)
			{
				case BondTypes.SingleUp:
					return Identifiers.BondBlock.BondTypes.SingleUp;
				case BondTypes.SingleUpHollow:
					return Identifiers.BondBlock.BondTypes.SingleUpHollow;
				case BondTypes.SingleUpFromBoth:
					return Identifiers.BondBlock.BondTypes.SingleUpFromBoth;
				case BondTypes.SingleDown:
					return Identifiers.BondBlock.BondTypes.SingleDown;
				case BondTypes.SingleDownFromBoth:
					return Identifiers.BondBlock.BondTypes.SingleDownFromBoth;
				case BondTypes.SingleDownFromBothDashed:
					return Identifiers.BondBlock.BondTypes.SingleDownFromBothDashed;
				case BondTypes.SingleEither:
					return Identifiers.BondBlock.BondTypes.SingleEither;
				case BondTypes.SingleEitherFromBoth:
					return Identifiers.BondBlock.BondTypes.SingleEitherFromBoth;
				case BondTypes.Double:
					return Identifiers.BondBlock.BondTypes.Double;
				case BondTypes.DoubleEither:
					return Identifiers.BondBlock.BondTypes.DoubleEither;
				case BondTypes.DoublePureUnknown:
					return Identifiers.BondBlock.BondTypes.DoublePureUnknown;
				case BondTypes.Triple:
					return Identifiers.BondBlock.BondTypes.Triple;
				case BondTypes.Quadruple:
					return Identifiers.BondBlock.BondTypes.Quadruple;
				case BondTypes.Dative:
					return Identifiers.BondBlock.BondTypes.Dative;
				case BondTypes.Aromatic:
					return Identifiers.BondBlock.BondTypes.Aromatic;
				case BondTypes.SingleOrDouble:
					return Identifiers.BondBlock.BondTypes.SingleOrDouble;
				case BondTypes.SingleOrAromatic:
					return Identifiers.BondBlock.BondTypes.SingleOrAromatic;
				case BondTypes.DoubleOrAromatic:
					return Identifiers.BondBlock.BondTypes.DoubleOrAromatic;
				case BondTypes.Any:
					return Identifiers.BondBlock.BondTypes.Any;
				default:
					return Identifiers.BondBlock.BondTypes.Single;
			}
		}

		/// <summary>
		/// Export calls this only when the topology is not Either, so from there the default branch
		/// is reached only by values other than Chain and Ring.
		/// </summary>
		private static string GetBondTopologyString(BondTopologies type)
		{
			switch (type)
			{
				case BondTopologies.Chain:
					return Identifiers.BondBlock.BondTopologies.Chain;
				case BondTopologies.Ring:
					return Identifiers.BondBlock.BondTopologies.Ring;
				default:
					return Identifiers.BondBlock.BondTopologies.Either;
			}
		}

		/// <summary>
		/// Export calls this only for statuses other than Unmarked, so the Unmarked default is hit
		/// from there only by values not listed here.
		/// </summary>
		private static string GetReactingCenterStatusString(ReactingCenterStati type)
		{
			switch (type)
			{
				case ReactingCenterStati.NotCenter:
					return Identifiers.BondBlock.ReactingCenterStati.NotCenter;
				case ReactingCenterStati.Center:
					return Identifiers.BondBlock.ReactingCenterStati.Center;
				case ReactingCenterStati.NoChange:
					return Identifiers.BondBlock.ReactingCenterStati.NoChange;
				case ReactingCenterStati.BondMadeBroken:
					return Identifiers.BondBlock.ReactingCenterStati.BondMadeBroken;
				case ReactingCenterStati.BondOrderChanges:
					return Identifiers.BondBlock.ReactingCenterStati.BondOrderChanges;
				case ReactingCenterStati.BondMadeBrokenAndOrderChanges:
					return Identifiers.BondBlock.ReactingCenterStati.BondMadeBrokenAndOrderChanges;
				case ReactingCenterStati.CenterAndBondMadeBroken:
					return Identifiers.BondBlock.ReactingCenterStati.CenterAndBondMadeBroken;
				case ReactingCenterStati.CenterAndBondOrderChanges:
					return Identifiers.BondBlock.ReactingCenterStati.CenterAndBondOrderChanges;
				case ReactingCenterStati.CenterBondMadeBrokenAndOrderChanges:
					return Identifiers.BondBlock.ReactingCenterStati.CenterBondMadeBrokenAndBondOrderChanges;
				default:
					return Identifiers.BondBlock.ReactingCenterStati.Unmarked;
			}
		}

		#endregion // Public methods
	}
}
