/*
 * Converts one MDL connection-table bond into a BondData and registers it with the import info
 * under the bond's ID. Topology, bond type combined with its stereo marking, and reacting-center
 * status are each mapped to the editor's enums. The end atoms are looked up by connection-table
 * ID, after being redirected when an atom-group removal reconnected the bond. AssignExtBondType
 * separately sets an existing BondData to quadruple or dative from an extended bond type and
 * reports whether anything changed.
 */
using System;

using bradeto.Lib.Classes.Chem.Data.Bonds;
using static bradeto.Lib.Classes.Chem.Data.Extensions.ExtBond;
using bradeto.Lib.Classes.Chem.Data.MultipleGroupRemovement;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import
{
	internal sealed class BondImport
	{
		/// <summary>
		/// Only static members are used, so no instances are created.
		/// </summary>
		private BondImport()
		{
		}


		public static void Import(Bond bond, ConTableImportInfo importInfo)
		{
			BondData bondData = new BondData();

			bondData.BondTopology = Convert(bond.BondTopology);
			bondData.BondType = Convert(bond.BondType, bond.StereoConfiguration);
			bondData.ReactingCenterStatus = Convert(bond.ReactingCenterStatus);

			int firstAtomID = bond.FirstAtom;
			int secondAtomID = bond.SecondAtom;

			// prüfen, ob die Bindung in der Atomgruppenentfernungsliste enthalten ist
			if(importInfo.RemoveInfo.IsBondReconnected(bond.ID))
			{
				// neue endständige Atome ermitteln
				BondReconnectInfo reconnectInfo = importInfo.RemoveInfo.GetReconnectInfo(bond.ID);

				// For a bond on the atom-group removal list, both ends are replaced by the IDs
				// from its reconnect info; otherwise the connection-table IDs are kept.
				firstAtomID = reconnectInfo.NewFirstAtomID;
				secondAtomID = reconnectInfo.NewSecondAtomID;
			}

			// Atoms are resolved by connection-table ID through importInfo, so they have to be
			// registered there before the bond is imported.
			bondData.SetAtoms
			(
				importInfo.GetAtomDataWithConTableID(firstAtomID),
				importInfo.GetAtomDataWithConTableID(secondAtomID)
			);

			importInfo.AddBond(bondData, bond.ID);
		}


		public static bool AssignExtBondType(BondData bondData, ExtBondTypes extbondType)
		{
			// A null bond reports true without doing anything.
			if(bondData == null)
				return true;

			BondTypes oldBondType = bondData.BondType;

			// Only Quadruple and Dative set a type. Any other value leaves the type as it was, so
			// the result is false; it is also false when the type was already set, e.g. Dative on
			// a bond that is already Dative.
			switch(extbondType)
			{
				case ExtBondTypes.Quadruple:
					bondData.BondType = BondTypes.Quadruple;
					break;

				case ExtBondTypes.Dative:
					bondData.BondType = BondTypes.Dative;
					break;
			}

			return (oldBondType != bondData.BondType);
		}


		/// <summary>
		/// Unknown topologies fall back to Either.
		/// </summary>
		private static BondTopologies Convert(Bond.BondTopologies topology)
		{
			switch(topology)
			{
				case Bond.BondTopologies.Either:
					return BondTopologies.Either;

				case Bond.BondTopologies.Ring:
					return BondTopologies.Ring;

				case Bond.BondTopologies.Chain:
					return BondTopologies.Chain;
			}

			return BondTopologies.Either;
		}


		/// <summary>
		/// The stereo marking refines the order: Single with Up gives SingleUp, with Down
		/// SingleDown, and with Either or CisTrans SingleEither. Double with Either or CisTrans
		/// gives DoubleEither. Unknown orders map to Single.
		/// </summary>
		private static BondTypes Convert(Bond.BondTypes type, Bond.StereoConfigurations stereo)
		{
			switch(type)
			{
				case Bond.BondTypes.Single:
				{
					switch(stereo)
					{
						case Bond.StereoConfigurations.None:
							return BondTypes.Single;

						case Bond.StereoConfigurations.Up:
							return BondTypes.SingleUp;

						case Bond.StereoConfigurations.Either:
						case Bond.StereoConfigurations.CisTrans:
							return BondTypes.SingleEither;
						
						case Bond.StereoConfigurations.Down:
							return BondTypes.SingleDown;
					}

					return BondTypes.Single;
				}


				case Bond.BondTypes.Double:
				{
					switch(stereo)
					{
						case Bond.StereoConfigurations.None:
							return BondTypes.Double;

						case Bond.StereoConfigurations.Either:
						case Bond.StereoConfigurations.CisTrans:
							return BondTypes.DoubleEither;
					}

					return BondTypes.Aromatic;
				}


				case Bond.BondTypes.Triple:
					return BondTypes.Triple;

				case Bond.BondTypes.Aromatic:
					return BondTypes.Aromatic;

				case Bond.BondTypes.SingleOrAromatic:
					return BondTypes.SingleOrAromatic;

				case Bond.BondTypes.DoubleOrAromatic:
					return BondTypes.DoubleOrAromatic;

				case Bond.BondTypes.SingleOrDouble:
					return BondTypes.SingleOrDouble;

				case Bond.BondTypes.Any:
					return BondTypes.Any;
			}

			return BondTypes.Single;
		}


		/// <summary>
		/// Each status maps to its namesake; unknown values give Unmarked.
		/// </summary>
		private static ReactingCenterStati Convert(Bond.ReactingCenterStatuses status)
		{
			switch(status)
			{
				case Bond.ReactingCenterStatuses.NotCenter:
					return ReactingCenterStati.NotCenter;

				case Bond.ReactingCenterStatuses.Center:
					return ReactingCenterStati.Center;

				case Bond.ReactingCenterStatuses.NoChange:
					return ReactingCenterStati.NoChange;

				case Bond.ReactingCenterStatuses.BondMadeBroken:
					return ReactingCenterStati.BondMadeBroken;

				case Bond.ReactingCenterStatuses.BondOrderChanges:
					return ReactingCenterStati.BondOrderChanges;

				case Bond.ReactingCenterStatuses.BondMadeBrokenAndOrderChanges:
					return ReactingCenterStati.BondMadeBrokenAndOrderChanges;

				case Bond.ReactingCenterStatuses.CenterAndBondMadeBroken:
					return ReactingCenterStati.CenterAndBondMadeBroken;

				case Bond.ReactingCenterStatuses.CenterAndBondOrderChanges:
					return ReactingCenterStati.CenterAndBondOrderChanges;

				case Bond.ReactingCenterStatuses.CenterBondMadeBrokenAndOrderChanges:
					return ReactingCenterStati.CenterBondMadeBrokenAndOrderChanges;
				
				case Bond.ReactingCenterStatuses.Unmarked:
					return ReactingCenterStati.Unmarked;
			}

			return ReactingCenterStati.Unmarked;
		}
	}
}
