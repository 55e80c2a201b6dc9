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
		public static Bond Export(ChemEdit.ObjectData.Bonds.BondData bondData)
		{
			// create bond
			Bond b = new Bond();

			// export topology
			b.BondTopology = Convert(bondData.BondTopology);

			// export bond type and stereo configuration
			Bond.BondTypes bt;
			Bond.StereoConfigurations sc;
			Convert(bondData.BondType, out bt, out sc);
			b.BondType = bt;
			b.StereoConfiguration = sc;

			// export reacting center status
			b.ReactingCenterStatus = Convert(bondData.ReactingCenterStatus);

			return b;
		}

		public static bool CheckForExtBondType(ChemEdit.ObjectData.Bonds.BondData bondData, out ExtBond.ExtBondTypes extbondType)
		{
			ChemEdit.ObjectData.Bonds.BondTypes bt = bondData.BondType;
			ExtBond.ExtBondTypes _extbondType = ExtBond.ExtBondTypes.Standard;

			switch(bt)
			{
				case ChemEdit.ObjectData.Bonds.BondTypes.Quadruple:
					_extbondType = ExtBond.ExtBondTypes.Quadruple;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Dative:
					_extbondType = ExtBond.ExtBondTypes.Dative;
					break;
			}

			extbondType = _extbondType;
			return (_extbondType!=ExtBond.ExtBondTypes.Standard);
		}

		private static Bond.BondTopologies Convert(ChemEdit.ObjectData.Bonds.BondTopologies topology)
		{
			switch(topology)
			{
				case ChemEdit.ObjectData.Bonds.BondTopologies.Either:
					return Bond.BondTopologies.Either;

				case ChemEdit.ObjectData.Bonds.BondTopologies.Ring:
					return Bond.BondTopologies.Ring;

				case ChemEdit.ObjectData.Bonds.BondTopologies.Chain:
					return Bond.BondTopologies.Chain;
			}

			return Bond.BondTopologies.Either;
		}

		private static void Convert(ChemEdit.ObjectData.Bonds.BondTypes bt, out Bond.BondTypes type, out Bond.StereoConfigurations stereo)
		{
			type = Bond.BondTypes.Single;
			stereo = Bond.StereoConfigurations.None;

			switch(bt)
			{
				case ChemEdit.ObjectData.Bonds.BondTypes.SingleUp:
					stereo = Bond.StereoConfigurations.Up;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.SingleDown:
					stereo = Bond.StereoConfigurations.Down;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.SingleEither:
					stereo = Bond.StereoConfigurations.Either;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Double:
					type = Bond.BondTypes.Double;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.DoubleEither:
					type = Bond.BondTypes.Double;
					stereo = Bond.StereoConfigurations.CisTrans;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Triple:
					type = Bond.BondTypes.Triple;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Quadruple:
					type = Bond.BondTypes.Triple;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Dative:
					type = Bond.BondTypes.Single;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Aromatic:
					type = Bond.BondTypes.Aromatic;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.SingleOrAromatic:
					type = Bond.BondTypes.SingleOrAromatic;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.DoubleOrAromatic:
					type = Bond.BondTypes.DoubleOrAromatic;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.SingleOrDouble:
					type = Bond.BondTypes.SingleOrDouble;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Any:
					type = Bond.BondTypes.Any;
					break;

				case ChemEdit.ObjectData.Bonds.BondTypes.Single:
				case ChemEdit.ObjectData.Bonds.BondTypes.SingleUpFromBoth:
				case ChemEdit.ObjectData.Bonds.BondTypes.SingleDownFromBoth:
				case ChemEdit.ObjectData.Bonds.BondTypes.SingleEitherFromBoth:
				case ChemEdit.ObjectData.Bonds.BondTypes.SingleUpHollow:
				case ChemEdit.ObjectData.Bonds.BondTypes.SingleDownFromBothDashed:
				case ChemEdit.ObjectData.Bonds.BondTypes.DoublePureUnknown:
					break;
			}
		}

		private static Bond.ReactingCenterStatuses Convert(ChemEdit.ObjectData.Bonds.ReactingCenterStati status)
		{
			switch(status)
			{
				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.BondMadeBroken:
					return Bond.ReactingCenterStatuses.BondMadeBroken;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.BondMadeBrokenAndOrderChanges:
					return Bond.ReactingCenterStatuses.BondMadeBrokenAndOrderChanges;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.BondOrderChanges:
					return Bond.ReactingCenterStatuses.BondOrderChanges;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.Center:
					return Bond.ReactingCenterStatuses.Center;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.CenterAndBondMadeBroken:
					return Bond.ReactingCenterStatuses.CenterAndBondMadeBroken;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.CenterAndBondOrderChanges:
					return Bond.ReactingCenterStatuses.CenterAndBondOrderChanges;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.CenterBondMadeBrokenAndOrderChanges:
					return Bond.ReactingCenterStatuses.CenterBondMadeBrokenAndOrderChanges;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.NoChange:
					return Bond.ReactingCenterStatuses.NoChange;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.NotCenter:
					return Bond.ReactingCenterStatuses.NotCenter;

				case ChemEdit.ObjectData.Bonds.ReactingCenterStati.Unmarked:
					return Bond.ReactingCenterStatuses.Unmarked;
			}

			return Bond.ReactingCenterStatuses.Unmarked;
		}
		#endregion
	}
}
