/*
 * Converts one bracketed S-group from an MDL connection table into the editor's bracket object and
 * registers it with the shared import state. Import first asks CreateInstance for a concrete
 * bracket data class chosen by the S-group type. It then copies the two bracket lines with Y
 * negated, and fills in type-specific fields by testing the S-group's runtime class. The casts in
 * those branches assume CreateInstance produced the data class matching that S-group. For a type
 * CreateInstance does not list, bracketData is null, and the first member call on it throws
 * NullReferenceException.
 */
using System;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Math.Math3D;

using bradeto.Lib.Classes.Chem.Data.SGroups;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import
{
	internal sealed class BracketImport
	{
		/// <summary>
		/// Private constructor: the class is used only through its static methods.
		/// </summary>
		private BracketImport()
		{
		}

		public static void Import(BracketedSGroup bracket, ConTableImportInfo importInfo)
		{
			AbstractBracketData bracketData = CreateInstance(bracket.SGroupType);

			// Brackets 0 and 1 are the two line segments of the pair, so the S-group must supply
			// both indices. Y is negated to flip the vertical axis: a point at (1.2, 2.5) becomes
			// (1.2, -2.5) here.
			LineF bracketLine1 = new LineF((float)bracket.GetBracketPosition(0).Position1.X, -(float)bracket.GetBracketPosition(0).Position1.Y,
				(float)bracket.GetBracketPosition(0).Position2.X, -(float)bracket.GetBracketPosition(0).Position2.Y);

			LineF bracketLine2 = new LineF((float)bracket.GetBracketPosition(1).Position1.X, -(float)bracket.GetBracketPosition(1).Position1.Y,
				(float)bracket.GetBracketPosition(1).Position2.X, -(float)bracket.GetBracketPosition(1).Position2.Y);

			// The LineF objects only carry the converted endpoints; just the four points are
			// passed on.
			bracketData.SetBracketPositions(bracketLine1.P1, bracketLine1.P2, bracketLine2.P1, bracketLine2.P2);

			// The cast to AbstractConnectableBracketData relies on CreateInstance having returned
			// a connectable class for this S-group's type. Connectivity values other than EU, HH
			// and HT leave BracketConnectivity unchanged.
			if (bracket is ConnectivityBracketedSGroup)
			{
				ConnectivityBracketedSGroup connectivitySGroup = (ConnectivityBracketedSGroup)bracket;
				AbstractConnectableBracketData connectableBracketData = (AbstractConnectableBracketData)bracketData;

				switch (connectivitySGroup.Connectivity)
				{
					case ConnectivityBracketedSGroup.Connectivities.EU:
						connectableBracketData.BracketConnectivity = BracketConnectivities.EU;
						break;
					case ConnectivityBracketedSGroup.Connectivities.HH:
						connectableBracketData.BracketConnectivity = BracketConnectivities.HH;
						break;
					case ConnectivityBracketedSGroup.Connectivities.HT:
						connectableBracketData.BracketConnectivity = BracketConnectivities.HT;
						break;
				}
			}

			// The type checks below are independent ifs, each copying the one field specific to
			// that S-group class onto the matching data class.
			if (bracket is ComponentSGroup)
			{
				ComponentBracketData componentBracketData = (ComponentBracketData)bracketData;

				componentBracketData.ComponentNumber = ((ComponentSGroup)bracket).ComponentNumber;
			}
			if (bracket is CopolymerSGroup)
			{
				CopolymerSGroup copolymerSGroup = (CopolymerSGroup)bracket;
				CopolymerBracketData copolymerBracketData = (CopolymerBracketData)bracketData;

				// Sub-types map one to one by name; a value not listed leaves CopolymerSubtype
				// unchanged.
				switch (copolymerSGroup.CopolymerSubType)
				{
					case CopolymerSGroup.CopolymerSubTypes.Alternate:
						copolymerBracketData.CopolymerSubtype = CopolymerSubtypes.Alternate;
						break;
					case CopolymerSGroup.CopolymerSubTypes.Block:
						copolymerBracketData.CopolymerSubtype = CopolymerSubtypes.Block;
						break;
					case CopolymerSGroup.CopolymerSubTypes.None:
						copolymerBracketData.CopolymerSubtype = CopolymerSubtypes.None;
						break;
					case CopolymerSGroup.CopolymerSubTypes.Random:
						copolymerBracketData.CopolymerSubtype = CopolymerSubtypes.Random;
						break;
				}
			}
			if (bracket is MultipleSGroup)
			{
				MultipleBracketData multipleBracketData = (MultipleBracketData)bracketData;

				multipleBracketData.RepeatCount = ((MultipleSGroup)bracket).RepeatCount;
			}
			if (bracket is SRUSGroup)
			{
				SRUBracketData sruBracketData = (SRUBracketData)bracketData;

				sruBracketData.SRULabel = ((SRUSGroup)bracket).SRULabel;
			}

			// The bracket is stored keyed by the S-group's own ID, not by any new editor
			// identifier.
			importInfo.AddBracket(bracketData, bracket.ID);
		}


		/// <summary>
		/// Maps an S-group type to a new, empty bracket data object. Component, Copolymer, Multiple
		/// and SRU each get a dedicated class. Monomer, Mer, Mixture, Formulation and Generic share
		/// StandardBracketData, told apart by StandardBracketType. Any, Crosslink, Graft and
		/// Modification share StandardConnectableBracketData, with Any stored as Anypolymer. Any
		/// other type returns null.
		/// </summary>
		private static AbstractBracketData CreateInstance(SGroup.SGroupTypes type)
		{
			AbstractBracketData bracketData = null;
			
			switch (type)
			{
				case SGroup.SGroupTypes.Component:
					bracketData = new ComponentBracketData();
					break;
				case SGroup.SGroupTypes.Copolymer:
					bracketData = new CopolymerBracketData();
					break;
				case SGroup.SGroupTypes.Multiple:
					bracketData = new MultipleBracketData();
					break;
				case SGroup.SGroupTypes.SRU:
					bracketData = new SRUBracketData();
					break;
				case SGroup.SGroupTypes.Monomer:
					// The variable is typed as the abstract base, so a cast is needed to set the
					// subtype field.
					bracketData = new StandardBracketData();
					((StandardBracketData)bracketData).StandardBracketType = StandardBracketTypes.Monomer;
					break;
				case SGroup.SGroupTypes.Mer:
					bracketData = new StandardBracketData();
					((StandardBracketData)bracketData).StandardBracketType = StandardBracketTypes.Mer;
					break;
				case SGroup.SGroupTypes.Mixture:
					bracketData = new StandardBracketData();
					((StandardBracketData)bracketData).StandardBracketType = StandardBracketTypes.Mixture;
					break;
				case SGroup.SGroupTypes.Formulation:
					bracketData = new StandardBracketData();
					((StandardBracketData)bracketData).StandardBracketType = StandardBracketTypes.Formulation;
					break;
				case SGroup.SGroupTypes.Generic:
					bracketData = new StandardBracketData();
					((StandardBracketData)bracketData).StandardBracketType = StandardBracketTypes.Generic;
					break;
				case SGroup.SGroupTypes.Any:
					bracketData = new StandardConnectableBracketData();
					((StandardConnectableBracketData)bracketData).StandardConnectableBracketType = StandardConnectableBracketTypes.Anypolymer;
					break;
				case SGroup.SGroupTypes.Crosslink:
					bracketData = new StandardConnectableBracketData();
					((StandardConnectableBracketData)bracketData).StandardConnectableBracketType = StandardConnectableBracketTypes.Crosslink;
					break;
				case SGroup.SGroupTypes.Graft:
					bracketData = new StandardConnectableBracketData();
					((StandardConnectableBracketData)bracketData).StandardConnectableBracketType = StandardConnectableBracketTypes.Graft;
					break;
				case SGroup.SGroupTypes.Modification:
					bracketData = new StandardConnectableBracketData();
					((StandardConnectableBracketData)bracketData).StandardConnectableBracketType = StandardConnectableBracketTypes.Modification;
					break;
			}

			return bracketData;
		}
	}
}
