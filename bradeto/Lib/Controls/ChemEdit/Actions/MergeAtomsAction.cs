/*
 * Merges pairs of atoms that are to become one, each pair keeping KeepAtom and removing
 * RemoveAtom. When two pairs are joined by bonds at both ends, the bonds are merged first. For
 * each pair, the removed atom's fragment moves into the kept atom's fragment, duplicate bonds to a
 * shared partner are deleted, and the removed atom's bonds are reconnected to the kept atom. Metal
 * bonds left invalid are removed, the removed atom is deleted, and the kept atom is moved to the
 * pair's target position. Every step pushes its undo actions onto one stack, and all fragments are
 * reprocessed at the end.
 */
using System;
using System.Collections.Generic;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	internal class MergeAtomsAction : AbstractAction
	{
		/// <summary>
		/// Shared with the caller's list: MergeBonds removes pairs from it, so the caller sees the
		/// list shrink.
		/// </summary>
		private List<AtomMergePair> mergePairs;

		public MergeAtomsAction(Sketch target, List<AtomMergePair> mergePairs)
			: base( target )
		{
			this.mergePairs = mergePairs;
		}


		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> UndoStack = new Stack<IEnumerable<IAction>>();
			Stack<IEnumerable<IAction>> TempStack = new Stack<IEnumerable<IAction>>();
			
			IAction TempAction = null;

			if (this.mergePairs.Count == 0)
				return FlatUndoStack( UndoStack );

			// These recalculation actions are only put on the undo stack, not run, so they are
			// placed before every other entry.
			foreach (MetalBondData BondData in base.Target.MainDataObjectContainer.MetalBonds)
				UndoStack.Push( new IAction[] { new RecalculateMetalBondAction( base.Target, BondData ) } );

			// Remove bonds connecting equal fragments (can be part of a ring structure or stereo bond or somthing like that).
			MergeBonds( UndoStack );

			// Pairs handled by MergeBonds have already been removed from the list, so they are not
			// processed again here.
			foreach (AtomMergePair Pair in this.mergePairs)
			{
				foreach (AbstractAtomBaseData AtomData in Pair.RemoveAtom.Fragment.FragmentAtoms)
				{
					if (AtomData != Pair.RemoveAtom)
					{
						this.Target.MainDataObjectContainer.Contains( AtomData );
						TempAction = new AlterAtomFragmentAction( base.Target, AtomData, Pair.KeepAtom.Fragment );
						UndoStack.Push( TempAction.Do() );
					}
				}

				// Bonds from the two atoms to the same partner would become parallel bonds after
				// the merge, so one of each such pair is deleted first.
				List<BondData> BondsToDelete = GetBondsToDelete( Pair );

				foreach (BondData Bond in BondsToDelete)
				{
					// A bond can be picked more than once, so bonds already removed from the
					// container are skipped.
					if (base.Target.MainDataObjectContainer.Contains( Bond ) == true)
					{
						TempAction = new RemoveBondDataAction( base.Target, Bond );

						UndoStack.Push( TempAction.Do() );
					}
				}

				// A snapshot is taken because reconnecting a bond changes RemoveAtom's list of
				// connected bonds while it is being walked.
				BondData[] RemoveAtomBonds = new BondData[Pair.RemoveAtom.ConnectedBondCount];

				for (int i = 0; i < Pair.RemoveAtom.ConnectedBondCount; ++i)
				{
					RemoveAtomBonds[i] = Pair.RemoveAtom.GetConnectedBond( i );
				}

				foreach (BondData Bond in RemoveAtomBonds)
				{
					TempAction = null;

					// Whichever end held RemoveAtom is moved to KeepAtom, and the other end stays
					// unchanged.
					if (Bond.FirstAtom == Pair.RemoveAtom)
						TempAction = new ReconnectBondAction( base.Target, Bond, Pair.KeepAtom, Bond.SecondAtom );
					else
						TempAction = new ReconnectBondAction( base.Target, Bond, Bond.FirstAtom, Pair.KeepAtom );

					TempStack.Push( TempAction.Do() );
				}

				List<MetalBondData> MetalBonds = new List<MetalBondData>( base.Target.MainDataObjectContainer.MetalBonds );

				foreach (MetalBondData MetalBond in MetalBonds)
				{
					// After reconnection a metal bond linked to KeepAtom may no longer be valid,
					// and such metal bonds are deleted.
					if (MetalBond.LinkAtom == Pair.KeepAtom && !MetalBond.LinkAtomValid)
					{
						TempAction = new RemoveMetalBondDataAction( base.Target, MetalBond );

						UndoStack.Push( TempAction.Do() );
					}
				}

				TempAction = new DeleteAtomDataAction( base.Target, Pair.RemoveAtom );

				TempStack.Push( TempAction.Do() );

				IEnumerable<IAction>[] ActionArray = TempStack.ToArray();

				// Stack.ToArray lists the top entry first, so walking it backwards pushes the
				// entries onto UndoStack in the order they had in TempStack.
				for (int i = ActionArray.Length - 1; i >= 0; --i)
				{
					UndoStack.Push( ActionArray[i] );
				}

				TempStack.Clear();

				// The kept atom is moved last, after all bonds point to it, to the position chosen
				// for the merged atom.
				VectorF MoveVector = Pair.TargetPosition - Pair.KeepAtom.Position;
				TransformationF Trafo = new TransformationF();
				Trafo.Translate( MoveVector );

				TempAction = new TransformObjectDataAction( base.Target, Pair.KeepAtom, Trafo );
				UndoStack.Push( TempAction.Do() );
			} // foreach( AtomMergePair Pair in this.mergePairs )

			ProcessFragmentProperties( UndoStack );

			return FlatUndoStack( UndoStack );
		} // public override IEnumerable<IAction> Do( )

		/// <summary>
		/// Finds two pairs whose KeepAtoms are bonded and whose RemoveAtoms are bonded too. The two
		/// bonds are merged through MergeBondAction, and both pairs leave the list. The method then
		/// restarts on the shorter list, since removing an item while its foreach loops run would
		/// make List throw.
		/// </summary>
		private void MergeBonds(Stack<IEnumerable<IAction>> UndoStack)
		{
			if (UndoStack == null)
				return;

			foreach (AtomMergePair CurrentPair in this.mergePairs)
			{
				List<BondData> KeepAtomBondPartnerBonds = new List<BondData>();

				// Collects KeepAtom's bonds that lead to another pair's KeepAtom; these are the
				// bonds that a RemoveAtom bond could coincide with.
				for (int KeepBondIndex = 0; KeepBondIndex < CurrentPair.KeepAtom.ConnectedBondCount; ++KeepBondIndex)
				{
					BondData KeepAtomBond = CurrentPair.KeepAtom.GetConnectedBond( KeepBondIndex );
					AbstractAtomBaseData KeepBondPartner = KeepAtomBond.GetPartner( CurrentPair.KeepAtom );

					foreach (AtomMergePair TestPair in this.mergePairs)
					{
						if (CurrentPair != TestPair)
						{
							if (TestPair.KeepAtom == KeepBondPartner)
							{
								KeepAtomBondPartnerBonds.Add( KeepAtomBond );
							}
						}
					}
				}

				for (int RemoveBondIndex = 0; RemoveBondIndex < CurrentPair.RemoveAtom.ConnectedBondCount; ++RemoveBondIndex)
				{
					BondData RemoveAtomBond = CurrentPair.RemoveAtom.GetConnectedBond( RemoveBondIndex );
					AbstractAtomBaseData RemoveBondPartner = RemoveAtomBond.GetPartner( CurrentPair.RemoveAtom );

					foreach (AtomMergePair TestPair in this.mergePairs)
					{
						if (CurrentPair != TestPair)
						{
							if (TestPair.RemoveAtom == RemoveBondPartner)
							{
								// Remove atoms are positioned on top of each other and connected with a bond. Both atoms should be
								// removed by AtomMerger. The bond between them has to be deleted.

								foreach (BondData CheckBond in KeepAtomBondPartnerBonds)
								{
									if (CurrentPair.KeepAtom.IsConnectedTo( CheckBond ) == true
										&& TestPair.KeepAtom.IsConnectedTo( CheckBond ) == true)
									{
										MergeBond( UndoStack, RemoveAtomBond, CurrentPair, TestPair );
										this.mergePairs.Remove( CurrentPair );
										this.mergePairs.Remove( TestPair );

										// call MergeBonds recursively with the remaining merge pairs, because there may be another equal bond to merge.
										MergeBonds( UndoStack );

										return;
									}
								}
							}
						}
					}
				}
			}
		}

		private void MergeBond(Stack<IEnumerable<IAction>> UndoStack, BondData Bond, AtomMergePair Pair1, AtomMergePair Pair2)
		{
			if (UndoStack == null || Bond == null || Pair1 == null || Pair2 == null)
				return;

			IAction Action = new MergeBondAction( this.Target, Bond, Pair1, Pair2 );

			UndoStack.Push( Action.Do() );
		}

		/// <summary>
		/// Each fragment is passed as both old and new data, so AlterFragmentDataAction processes
		/// it in place and records an undo entry.
		/// </summary>
		private void ProcessFragmentProperties(Stack<IEnumerable<IAction>> UndoStack)
		{
			if (UndoStack == null)
				return;

			IAction Action;
			// Loop through all fragments in the sketch.
			foreach (FragmentData CurrentFragment in base.Target.MainDataObjectContainer.Fragments)
			{
				// Let the fragment process itself.
				Action = new AlterFragmentDataAction( base.Target, CurrentFragment, CurrentFragment );
				UndoStack.Push( Action.Do() );
			}
		}

		private List<BondData> GetBondsToDelete(AtomMergePair pair)
		{
			List<BondData> BondsToDelete = new List<BondData>();

			AbstractAtomBaseData Atom1 = pair.KeepAtom;
			AbstractAtomBaseData Atom2 = pair.RemoveAtom;

			for (int Index1 = 0; Index1 < Atom1.ConnectedBondCount; ++Index1)
			{
				BondData Bond1 = Atom1.GetConnectedBond( Index1 );
				AbstractAtomBaseData Atom1Partner = Bond1.GetPartner( Atom1 );

				for (int Index2 = 0; Index2 < Atom2.ConnectedBondCount; ++Index2)
				{
					BondData Bond2 = Atom2.GetConnectedBond( Index2 );
					AbstractAtomBaseData Atom2Partner = Bond2.GetPartner( Atom2 );

					if (Atom1Partner == Atom2Partner)
					{
						BondsToDelete.Add( ChooseBondToDelete( Bond1, Bond2 ) );
					}
				}
			}

			return BondsToDelete;
		}

		/// <summary>
		/// Deletes the bond with the higher precedence number, e.g. a kept Double (2) against a
		/// removed Single (1) deletes the Double; on a tie the second bond is deleted.
		/// </summary>
		private BondData ChooseBondToDelete(BondData bond1, BondData bond2)
		{
			if (GetBondPrecedence( bond1 ) <= GetBondPrecedence( bond2 ))
			{
				return bond2;
			}
			else
			{
				return bond1;
			}
		}

		/// <summary>
		/// Ranks bond types from 1 for Single to 30 for Any; any other type gets 0, so it is kept
		/// against every listed type when it is the first bond.
		/// </summary>
		private int GetBondPrecedence(BondData bond)
		{
			switch (bond.BondType)
			{
				case BondTypes.Single:
					return 1;
				case BondTypes.Double:
					return 2;
				case BondTypes.Triple:
					return 3;
				case BondTypes.Quadruple:
					return 4;
				case BondTypes.Dative:
					return 5;
				case BondTypes.SingleUp:
					return 6;
				case BondTypes.SingleUpFromBoth:
					return 7;
				case BondTypes.SingleUpHollow:
					return 8;
				case BondTypes.SingleDown:
					return 9;
				case BondTypes.SingleDownFromBoth:
					return 10;
				case BondTypes.SingleDownFromBothDashed:
					return 11;
				case BondTypes.SingleEither:
					return 12;
				case BondTypes.SingleEitherFromBoth:
					return 13;
				case BondTypes.DoubleEither:
					return 14;
				case BondTypes.DoublePureUnknown:
					return 15;
				case BondTypes.SingleOrDouble:
					return 16;
				case BondTypes.SingleOrTriple:
					return 17;
				case BondTypes.SingleOrQuadruple:
					return 18;
				case BondTypes.DoubleOrTriple:
					return 19;
				case BondTypes.DoubleOrQuadruple:
					return 20;
				case BondTypes.TripleOrQuadruple:
					return 21;
				case BondTypes.SingleOrDoubleOrTriple:
					return 22;
				case BondTypes.SingleOrDoubleOrQuadruple:
					return 23;
				case BondTypes.SingleOrTripleOrQuadruple:
					return 24;
				case BondTypes.DoubleOrTripleOrQuadruple:
					return 25;
				case BondTypes.SingleOrDoubleOrTripleOrQuadruple:
					return 26;
				case BondTypes.Aromatic:
					return 27;
				case BondTypes.SingleOrAromatic:
					return 28;
				case BondTypes.DoubleOrAromatic:
					return 29;
				case BondTypes.Any:
					return 30;
				default:
					return 0;
			}
		}
	}
}
