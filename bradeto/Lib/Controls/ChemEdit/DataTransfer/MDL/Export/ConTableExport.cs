/*
 * Converts the editor's object container into an MDL connection table through a ConTableBuilder.
 * Atoms are added first, then bonds, then brackets, then extended data. Two hashtables map editor
 * atom and bond objects to the IDs the builder returns. That order is required because bonds look
 * up atom IDs, brackets look up both atom and bond IDs, and metal bonds look up atom IDs. Each
 * exporter instance keeps this state and is used for a single export.
 */
using System;
using System.Collections;

using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Builders;
using bradeto.Lib.Classes.Chem.Data.Builders.SGroups;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Chem.Data.Extensions;
using bradeto.Lib.Classes.Chem.Data.SGroups;
using bradeto.Lib.Classes.Math.Math3D;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export {

	internal sealed class ConTableExport {
		/// <summary>
		/// A fresh instance is created on every call, so the ID maps and the builder never carry
		/// over between exports.
		/// </summary>
		public static ConTable Export(ObjectDataContainer container) {
			ConTableExport export = new ConTableExport(container);

			return export.BuildConnectionTable();
		}

		private ObjectDataContainer container;

		private ConTableBuilder builder = new ConTableBuilder();
		/// <summary>
		/// Filled only by AddAtoms. The Hashtable indexer returns null for an editor atom that was
		/// never added, and casting that null to int throws.
		/// </summary>
		private Hashtable atomData2ID = new Hashtable();
		/// <summary>
		/// Only non-dative bonds get an entry, because dative bonds are never added to the builder
		/// as regular bonds.
		/// </summary>
		private Hashtable bondData2ID = new Hashtable();

		private ConTableExport(ObjectDataContainer container) {
			this.container = container;
		}

		private ConTable BuildConnectionTable() {
			AddAtoms();
			AddBonds();
			AddBrackets();
			AddExtendedInformation();
			return builder.ConTable;
		}

		/// <summary>
		/// Atoms are added in the container's enumeration order. If the same atom object appears
		/// twice, Hashtable.Add throws on the duplicate key.
		/// </summary>
		private void AddAtoms() {
			foreach (AbstractObjectData objectData in container) {
				if (objectData.MainObjectType == MainObjectTypes.Atom) {
					AbstractAtomBaseData atomData = (AbstractAtomBaseData)objectData;

					Atom atom = AtomExport.Export(atomData);
					
					int id = builder.AddAtom(atom);
					
					atomData2ID.Add(atomData, id);
				}
			}
		}

		private void AddBonds() {
			foreach (AbstractObjectData objectData in container) {
				if (objectData.MainObjectType == MainObjectTypes.Bond) {
					BondData bondData = (BondData)objectData;
					
					// The empty catch below means any failure for a bond, such as an endpoint atom
					// missing from atomData2ID, skips only that bond and lets the loop continue.
					try {
						bool bondDataIsDative = bondData.BondType == BondTypes.Dative;
					
						Bond bond = BondExport.Export(bondData);
				
						int firstAtomID = (int)atomData2ID[bondData.FirstAtom];
						int secondAtomID = (int)atomData2ID[bondData.SecondAtom];
						
						// A regular bond gets a bond row, and any extended type refers to it by
						// bond ID. A dative bond gets no bond row, and its extended entry refers
						// to the pair of atom IDs instead.
						if (!bondDataIsDative) {
							int id = builder.AddBond(bond, firstAtomID, secondAtomID);

							bondData2ID.Add(bondData, id);
							
							ExtBond.ExtBondTypes extBondType;
					
							if (BondExport.CheckForExtBondType(bondData, out extBondType)) {
								ExtBond extBond = new ExtBond(id, extBondType);
								
								builder.AddExtBond(extBond);							
							}
						} else {
							ExtBond.ExtBondTypes extBondType;
					
							if (BondExport.CheckForExtBondType(bondData, out extBondType)) {
								ExtBond extBond = new ExtBond(firstAtomID, secondAtomID, extBondType);
								
								builder.AddExtBond(extBond);							
							}
						}
					} catch {}
				}
			}
		}

		/// <summary>
		/// Builds one SGroup per bracket, in the order BracketExport returns them, and passes them
		/// to the builder in a single call.
		/// </summary>
		private void AddBrackets() {
			Bracket[] generalBrackets = BracketExport.Export(container);

			SGroup[] sGroups = new SGroup[generalBrackets.Length];

			for (int i = 0; i < generalBrackets.Length; ++i) {
				sGroups[i] = CreateSGroup(generalBrackets[i]);
			}
			
			builder.AddSGroups(sGroups);
		}

		/// <summary>
		/// Registers the left and then the right crossing bonds by bond ID, followed by the
		/// contained atoms by atom ID. It then adds two bracket lines and applies any settings
		/// specific to the builder's subtype.
		/// </summary>
		private SGroup CreateSGroup(Bracket bracket) {
			BracketedSGroupBuilder sGroupBuilder = CreateSGroupBuilder(bracket);

			BondData[] crossingBonds;

			crossingBonds = bracket.LeftCrossingBonds;

			foreach (BondData bondData in crossingBonds) {
				sGroupBuilder.AddCrossingBond((int)bondData2ID[bondData]);
			}

			crossingBonds = bracket.RightCrossingBonds;

			foreach (BondData bondData in crossingBonds) {
				sGroupBuilder.AddCrossingBond((int)bondData2ID[bondData]);
			}

			AbstractAtomBaseData[] containedAtoms = bracket.ContainedAtoms;

			foreach (AbstractAtomBaseData atomData in containedAtoms) {
				sGroupBuilder.AddAtom((int)atomData2ID[atomData]);
			}

			BracketedSGroup.BracketPosition bracketPosition;

			bracketPosition = new BracketedSGroup.BracketPosition();
			// Y is negated and Z is set to 0, so an editor corner at (10, 20) is written as (10,
			// -20, 0). The left bracket runs from bottom-left to top-left, and the right bracket
			// from top-right to bottom-right.
			bracketPosition.Position1 = new Point(
				bracket.BracketData.BottomLeft.X, -bracket.BracketData.BottomLeft.Y, 0.0
				);
			bracketPosition.Position2 = new Point(
				bracket.BracketData.TopLeft.X, -bracket.BracketData.TopLeft.Y, 0.0
				);
			sGroupBuilder.AddBracket(bracketPosition);

			bracketPosition = new BracketedSGroup.BracketPosition();
			bracketPosition.Position1 = new Point(
				bracket.BracketData.TopRight.X, -bracket.BracketData.TopRight.Y, 0.0
				);
			bracketPosition.Position2 = new Point(
				bracket.BracketData.BottomRight.X, -bracket.BracketData.BottomRight.Y, 0.0
				);
			sGroupBuilder.AddBracket(bracketPosition);

			// Each cast of BracketData assumes that its runtime type matches the BracketType that
			// CreateSGroupBuilder used to pick this builder subtype.
			if (sGroupBuilder is ComponentSGroupBuilder) {
				ComponentSGroupBuilder b = (ComponentSGroupBuilder)sGroupBuilder;
				ComponentBracketData d = (ComponentBracketData)bracket.BracketData;

				b.SetComponentNumber(d.ComponentNumber);
			}

			if (sGroupBuilder is ConnectivityBracketedSGroupBuilder) {
				ConnectivityBracketedSGroupBuilder b = (ConnectivityBracketedSGroupBuilder)sGroupBuilder;
				AbstractConnectableBracketData d = (AbstractConnectableBracketData)bracket.BracketData;

				b.SetConnectivity(Convert(d.BracketConnectivity));
			}

			if (sGroupBuilder is CopolymerSGroupBuilder) {
				CopolymerSGroupBuilder b = (CopolymerSGroupBuilder)sGroupBuilder;
				CopolymerBracketData d = (CopolymerBracketData)bracket.BracketData;

				b.SetCopolymerSubType(Convert(d.CopolymerSubtype));
			}

			if (sGroupBuilder is SRUSGroupBuilder) {
				SRUSGroupBuilder b = (SRUSGroupBuilder)sGroupBuilder;
				SRUBracketData d = (SRUBracketData)bracket.BracketData;

				b.SetSRULabel(d.SRULabel);
			}

			if (sGroupBuilder is MultipleSGroupBuilder) {
				MultipleSGroupBuilder b = (MultipleSGroupBuilder)sGroupBuilder;
				MultipleBracketData d = (MultipleBracketData)bracket.BracketData;

				b.SetRepeatCount(d.RepeatCount);
			}

			return sGroupBuilder.SGroup;
		}

		/// <summary>
		/// Simple bracket types share the base builder. Types that carry extra data get a dedicated
		/// builder subtype, and any unlisted type returns null.
		/// </summary>
		private BracketedSGroupBuilder CreateSGroupBuilder(Bracket bracket) {
			switch (bracket.BracketData.BracketType) {

				case BracketTypes.Formulation:
					return new BracketedSGroupBuilder(SGroup.SGroupTypes.Formulation);

				case BracketTypes.Generic:
					return new BracketedSGroupBuilder(SGroup.SGroupTypes.Generic);

				case BracketTypes.Mer:
					return new BracketedSGroupBuilder(SGroup.SGroupTypes.Mer);

				case BracketTypes.Mixture:
					return new BracketedSGroupBuilder(SGroup.SGroupTypes.Mixture);

				case BracketTypes.Monomer:
					return new BracketedSGroupBuilder(SGroup.SGroupTypes.Monomer);

				case BracketTypes.Component:
					return new ComponentSGroupBuilder(SGroup.SGroupTypes.Component);

				case BracketTypes.Anypolymer:
					return new ConnectivityBracketedSGroupBuilder(SGroup.SGroupTypes.Any);

				case BracketTypes.Crosslink:
					return new ConnectivityBracketedSGroupBuilder(SGroup.SGroupTypes.Crosslink);

				case BracketTypes.Graft:
					return new ConnectivityBracketedSGroupBuilder(SGroup.SGroupTypes.Graft);

				case BracketTypes.Modification:
					return new ConnectivityBracketedSGroupBuilder(SGroup.SGroupTypes.Modification);

				case BracketTypes.Copolymer:
					return new CopolymerSGroupBuilder(SGroup.SGroupTypes.Copolymer);

				case BracketTypes.SRU:
					return new SRUSGroupBuilder(SGroup.SGroupTypes.SRU);

				case BracketTypes.Multiple:
					return new MultipleSGroupBuilder(SGroup.SGroupTypes.Multiple);

				default:
					return null;
			}
		}

		/// <summary>
		/// Any value outside HT, HH and EU is exported as HT.
		/// </summary>
		private ConnectivityBracketedSGroup.Connectivities Convert(BracketConnectivities connectivities) {
			switch (connectivities) {
				case BracketConnectivities.HT:
					return ConnectivityBracketedSGroup.Connectivities.HT;

				case BracketConnectivities.HH:
					return ConnectivityBracketedSGroup.Connectivities.HH;

				case BracketConnectivities.EU:
					return ConnectivityBracketedSGroup.Connectivities.EU;
					
				default:
					return ConnectivityBracketedSGroup.Connectivities.HT;
			}
		}

		/// <summary>
		/// Any value not listed here is exported as None.
		/// </summary>
		private CopolymerSGroup.CopolymerSubTypes Convert(CopolymerSubtypes type) {
			switch (type) {
				case CopolymerSubtypes.None:
					return CopolymerSGroup.CopolymerSubTypes.None;

				case CopolymerSubtypes.Alternate:
					return CopolymerSGroup.CopolymerSubTypes.Alternate;

				case CopolymerSubtypes.Block:
					return CopolymerSGroup.CopolymerSubTypes.Block;

				case CopolymerSubtypes.Random:
					return CopolymerSGroup.CopolymerSubTypes.Random;

				default:
					return CopolymerSGroup.CopolymerSubTypes.None;
			}
		}

		/// <summary>
		/// The table is marked chiral when the container has at least one chiral flag. Each metal
		/// bond becomes a delocalized entry made of its link atom ID and the IDs of its atoms, in
		/// AtomList order.
		/// </summary>
		private void AddExtendedInformation() {
			builder.ConTable.Chiral = container.ChiralFlags.Count > 0;

			foreach (MetalBondData metalBondData in container.MetalBonds) {
				int linkAtomID = (int)atomData2ID[metalBondData.LinkAtom];
				IntCollection idCollection = new IntCollection();

				foreach (AbstractAtomBaseData atomData in metalBondData.AtomList) {
					idCollection.Add((int)atomData2ID[atomData]);
				}
				
				ExtDelocalized extDelocalizedBond = new ExtDelocalized(linkAtomID, idCollection);

				builder.AddExtDelocalized(extDelocalizedBond);
			}
		}
	}
}
