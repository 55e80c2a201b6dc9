/*
 * Converts the editor's bond data into the MDL library's Bond record, mapping topology, bond type
 * with stereo configuration, and reacting-centre status through three Convert overloads. Types the
 * base record cannot hold, quadruple and dative, are written as triple and single, and
 * CheckForExtBondType reports which extended type such a bond has.
 */
using System;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Chem.Data.Extensions;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export
{
	internal sealed class BondExport
	{
		private BondExport()
		{ }

		#region Export
		/// <summary>
		/// Builds a fresh Bond on each call; only per-bond properties are set here, not the atoms.
		/// </summary>
		public static Bond Export(ObjectData.Bonds.BondData bondData)
		{
			// create bond
			Bond b = new Bond();

			// export topology
			b.BondTopology = Convert(bondData.BondTopology);

			// export bond type and stereo configuration
			Bond.BondTypes bt;
			Bond.StereoConfigurations sc;
			// Type and stereo come from one source value, so both are set by a single call; for
			// example, SingleUp yields Single with Up.
			Convert(bondData.BondType, out bt, out sc);
			b.BondType = bt;
			b.StereoConfiguration = sc;

			// export reacting center status
			b.ReactingCenterStatus = Convert(bondData.ReactingCenterStatus);

			return b;
		}

		/// <summary>
		/// Returns true only for Quadruple and Dative, with extbondType set to the matching
		/// extended type; every other bond type yields Standard and false.
		/// </summary>
		public static bool CheckForExtBondType(ObjectData.Bonds.BondData bondData, out ExtBond.ExtBondTypes extbondType)
		{
			ObjectData.Bonds.BondTypes bt = bondData.BondType;
			ExtBond.ExtBondTypes _extbondType = ExtBond.ExtBondTypes.Standard;

			switch(bt)
			{
				case ObjectData.Bonds.BondTypes.Quadruple:
					_extbondType = ExtBond.ExtBondTypes.Quadruple;
					break;

				case ObjectData.Bonds.BondTypes.Dative:
					_extbondType = ExtBond.ExtBondTypes.Dative;
					break;
			}

			extbondType = _extbondType;
			return (_extbondType!=ExtBond.ExtBondTypes.Standard);
		}

		private static Bond.BondTopologies Convert(ObjectData.Bonds.BondTopologies topology)
		{
			switch(topology)
			{
				case ObjectData.Bonds.BondTopologies.Either:
					return Bond.BondTopologies.Either;

				case ObjectData.Bonds.BondTopologies.Ring:
					return Bond.BondTopologies.Ring;

				case ObjectData.Bonds.BondTopologies.Chain:
					return Bond.BondTopologies.Chain;
			}

			// Any topology not listed falls back to Either.
			return Bond.BondTopologies.Either;
		}

		private static void Convert(ObjectData.Bonds.BondTypes bt, out Bond.BondTypes type, out Bond.StereoConfigurations stereo)
		{
			// These defaults cover every value the switch does not change: a plain Single with no
			// stereo.
			type = Bond.BondTypes.Single;
			stereo = Bond.StereoConfigurations.None;

			switch(bt)
			{
				case ObjectData.Bonds.BondTypes.SingleUp:
					stereo = Bond.StereoConfigurations.Up;
					break;

				case ObjectData.Bonds.BondTypes.SingleDown:
					stereo = Bond.StereoConfigurations.Down;
					break;

				case ObjectData.Bonds.BondTypes.SingleEither:
					stereo = Bond.StereoConfigurations.Either;
					break;

				case ObjectData.Bonds.BondTypes.Double:
					type = Bond.BondTypes.Double;
					break;

				// DoubleEither keeps the double order and marks it with the CisTrans stereo value.
				case ObjectData.Bonds.BondTypes.DoubleEither:
					type = Bond.BondTypes.Double;
					stereo = Bond.StereoConfigurations.CisTrans;
					break;

				case ObjectData.Bonds.BondTypes.Triple:
					type = Bond.BondTypes.Triple;
					break;

				// Quadruple has no MDL base type and is lowered to Triple; its true type can only
				// be recovered through CheckForExtBondType.
				case ObjectData.Bonds.BondTypes.Quadruple:
					type = Bond.BondTypes.Triple;
					break;

				// Dative is exported as a plain single bond, and its kind is reported by
				// CheckForExtBondType.
				case ObjectData.Bonds.BondTypes.Dative:
					type = Bond.BondTypes.Single;
					break;

				case ObjectData.Bonds.BondTypes.Aromatic:
					type = Bond.BondTypes.Aromatic;
					break;

				case ObjectData.Bonds.BondTypes.SingleOrAromatic:
					type = Bond.BondTypes.SingleOrAromatic;
					break;

				case ObjectData.Bonds.BondTypes.DoubleOrAromatic:
					type = Bond.BondTypes.DoubleOrAromatic;
					break;

				case ObjectData.Bonds.BondTypes.SingleOrDouble:
					type = Bond.BondTypes.SingleOrDouble;
					break;

				case ObjectData.Bonds.BondTypes.Any:
					type = Bond.BondTypes.Any;
					break;

				// These drawing variants, including the DoublePureUnknown type that the add and
				// alter actions may assign, all leave the Single/None defaults in place.
				case ObjectData.Bonds.BondTypes.Single:
				case ObjectData.Bonds.BondTypes.SingleUpFromBoth:
				case ObjectData.Bonds.BondTypes.SingleDownFromBoth:
				case ObjectData.Bonds.BondTypes.SingleEitherFromBoth:
				case ObjectData.Bonds.BondTypes.SingleUpHollow:
				case ObjectData.Bonds.BondTypes.SingleDownFromBothDashed:
				case ObjectData.Bonds.BondTypes.DoublePureUnknown:
					break;
			}
		}

		/// <summary>
		/// Maps each status to the MDL status of the same name; a value outside the list becomes
		/// Unmarked.
		/// </summary>
		private static Bond.ReactingCenterStatuses Convert(ObjectData.Bonds.ReactingCenterStati status)
		{
			switch(status)
			{
				case ObjectData.Bonds.ReactingCenterStati.BondMadeBroken:
					return Bond.ReactingCenterStatuses.BondMadeBroken;

				case ObjectData.Bonds.ReactingCenterStati.BondMadeBrokenAndOrderChanges:
					return Bond.ReactingCenterStatuses.BondMadeBrokenAndOrderChanges;

				case ObjectData.Bonds.ReactingCenterStati.BondOrderChanges:
					return Bond.ReactingCenterStatuses.BondOrderChanges;

				case ObjectData.Bonds.ReactingCenterStati.Center:
					return Bond.ReactingCenterStatuses.Center;

				case ObjectData.Bonds.ReactingCenterStati.CenterAndBondMadeBroken:
					return Bond.ReactingCenterStatuses.CenterAndBondMadeBroken;

				case ObjectData.Bonds.ReactingCenterStati.CenterAndBondOrderChanges:
					return Bond.ReactingCenterStatuses.CenterAndBondOrderChanges;

				case ObjectData.Bonds.ReactingCenterStati.CenterBondMadeBrokenAndOrderChanges:
					return Bond.ReactingCenterStatuses.CenterBondMadeBrokenAndOrderChanges;

				case ObjectData.Bonds.ReactingCenterStati.NoChange:
					return Bond.ReactingCenterStatuses.NoChange;

				case ObjectData.Bonds.ReactingCenterStati.NotCenter:
					return Bond.ReactingCenterStatuses.NotCenter;

				case ObjectData.Bonds.ReactingCenterStati.Unmarked:
					return Bond.ReactingCenterStatuses.Unmarked;
			}

			return Bond.ReactingCenterStatuses.Unmarked;
		}
		#endregion
	}
}
