/*
 * Builds the on-screen object for one editor data object, picking the visual class from the data's
 * runtime type and, for bonds, from the bond type. Create is the single entry point: it tests the
 * data against each known data class in turn and hands it to a small private method that wraps it
 * with the sketch given to the constructor. Bond creation also asks the sketch for the visual
 * objects of the bond's two atoms, so those should already be registered with the sketch when a
 * bond is built. Data of any type not tested yields null.
 */
using System;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Brackets;
using bradeto.Lib.Controls.ChemEdit.Visualization.Fragments;
using bradeto.Lib.Controls.ChemEdit.Visualization.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.ReactionFigures;
using bradeto.Lib.Controls.ChemEdit.Visualization.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.Visualization.Texts;

namespace bradeto.Lib.Controls.ChemEdit.Factories {
	class VisualObjectFactory {

		#region Constructor

		/// <summary>
		/// The factory keeps this one sketch for its whole life, so building visuals for another
		/// sketch needs a new factory.
		/// </summary>
		public VisualObjectFactory(Sketch sketch) {
			this.sketch = sketch;
		}

		#endregion

		#region Attributes

		/// <summary>
		/// This sketch is passed to every visual built here, and CreateBond also reads its atom
		/// visuals and its main data container.
		/// </summary>
		private Sketch sketch;

		#endregion

		#region Methods

		/// <summary>
		/// A null argument also returns null, because every is test fails on null.
		/// </summary>
		public AbstractVisualObject Create(AbstractObjectData objectData) {
			// The tests run top to bottom and the first match wins, so if a listed data class
			// derived from one tested further down, reordering the checks would change which
			// visual is built.
			if (objectData is PSEAtomData)
				return CreatePSEAtom((PSEAtomData)objectData);
			else if (objectData is AtomListData)
				return CreateAtomList((AtomListData)objectData);
			else if (objectData is QueryAtomData)
				return CreateQueryAtom((QueryAtomData)objectData);
			else if (objectData is NonPSEAtomData)
				return CreateNonPSEAtom((NonPSEAtomData)objectData);
			else if (objectData is RGroupAtomData)
				return CreateRGroupAtom((RGroupAtomData)objectData);
			else if (objectData is LonePairAtomData)
				return CreateLonePairAtom((LonePairAtomData)objectData);
			else if (objectData is StarAtomData)
				return CreateStarAtom((StarAtomData)objectData);
			else if (objectData is BondData)
				return CreateBond((BondData)objectData);
			else if (objectData is AbstractBracketData)
				return CreateBracket((AbstractBracketData)objectData);
			else if (objectData is PlusData)
				return CreatePlus((PlusData)objectData);
			else if (objectData is ArrowData)
				return CreateArrow((ArrowData)objectData);
			else if (objectData is MultiTextData)
				return CreateText((MultiTextData)objectData);
			else if (objectData is ChiralFlagData)
				return CreateChiralFlag((ChiralFlagData)objectData);
			else if (objectData is FragmentData)
				return CreateFragment((FragmentData)objectData);
			else if (objectData is MetalBondData)
				return CreateMetalBond((MetalBondData)objectData);
			else
				return null;
		}

		#endregion

		#region Factories

		// atoms

		#region CreatePSEAtom

		private PSEAtom CreatePSEAtom(PSEAtomData pseAtomData) {
			// Like the other atom methods, this only pairs the data with the factory's sketch and
			// makes no lookups or checks.
			return new PSEAtom(sketch, pseAtomData);
		}

		#endregion

		#region CreateAtomList

		private AtomList CreateAtomList(AtomListData atomListData) {
			return new AtomList(sketch, atomListData);
		}

		#endregion

		#region CreateQueryAtom

		private QueryAtom CreateQueryAtom(QueryAtomData queryAtomData) {
			return new QueryAtom(sketch, queryAtomData);
		}

		#endregion

		#region CreateNonPSEAtom

		private NonPSEAtom CreateNonPSEAtom(NonPSEAtomData nonPSEAtomData) {
			return new NonPSEAtom(sketch, nonPSEAtomData);
		}

		#endregion

		#region CreateRGroupAtom

		private RGroupAtom CreateRGroupAtom(RGroupAtomData rgroupAtomData) {
			return new RGroupAtom(sketch, rgroupAtomData);
		}

		#endregion

		#region CreateLonePairAtom

		private LonePairAtom CreateLonePairAtom(LonePairAtomData lonePairAtomData) {
			return new LonePairAtom(sketch, lonePairAtomData);
		}

		#endregion

		#region CreeateStarAtom

		private StarAtom CreateStarAtom(StarAtomData starAtomData) {
			return new StarAtom(sketch, starAtomData);
		}

		#endregion

		// bonds

		#region CreateBond

		private AbstractBond CreateBond(BondData bondData) {
			// A missing bond returns null before any lookup against the sketch is made.
			if (bondData == null)
				return null;
			// Both casts expect the sketch to map each atom data to a visual derived from
			// AbstractAtom; any other visual type makes the cast throw InvalidCastException, while
			// a null lookup result passes through as null.
			Visualization.Atoms.AbstractAtom v1 = (Visualization.Atoms.AbstractAtom)sketch.GetVisualObjectOf(bondData.FirstAtom);
			Visualization.Atoms.AbstractAtom v2 = (Visualization.Atoms.AbstractAtom)sketch.GetVisualObjectOf(bondData.SecondAtom);

            // This check runs before the switch, so a bond that belongs to a metal bond always
            // becomes a SingleBond whatever its BondType; for example, a BondTypes.Double bond
            // inside a metal bond still gets a SingleBond.
            if (sketch.MainDataObjectContainer.IsBondPartOfMetalBond(bondData)) { // special case, a normal or generic bond in metal bond
                // create single or generic bond
                return new SingleBond(sketch, bondData, v1, v2);
            }

            // Each bond type maps to one visual class, and every class receives the same sketch,
            // data and the two atom visuals found above.
            switch (bondData.BondType) {
				case BondTypes.Single:
					return new SingleBond(sketch, bondData, v1, v2);
				case BondTypes.Double:
					return new DoubleBond(sketch, bondData, v1, v2);
				case BondTypes.Triple:
					return new TripleBond(sketch, bondData, v1, v2);
				case BondTypes.Quadruple:
					return new QuadrupleBond(sketch, bondData, v1, v2);
				case BondTypes.Dative:
					return new DativeBond(sketch, bondData, v1, v2);
				case BondTypes.SingleUp:
					return new StereoUpBond(sketch, bondData, v1, v2);
				case BondTypes.SingleUpHollow:
					return new StereoUpHollowBond(sketch, bondData, v1, v2);
				case BondTypes.SingleUpFromBoth:
					return new StereoUpFromBothBond(sketch, bondData, v1, v2);
				case BondTypes.SingleDown:
					return new StereoDownBond(sketch, bondData, v1, v2);
				case BondTypes.SingleDownFromBoth:
					return new StereoDownFromBothBond(sketch, bondData, v1, v2);
				case BondTypes.SingleEither:
					return new StereoEitherBond(sketch, bondData, v1, v2);
				case BondTypes.SingleEitherFromBoth:
					return new StereoEitherFromBothBond(sketch, bondData, v1, v2);
				case BondTypes.SingleDownFromBothDashed:
					return new StereoDownFromBothDashedBond(sketch, bondData, v1, v2);
				// generic bonds
				case BondTypes.DoubleEither:
					return new DoubleEitherBond(sketch, bondData, v1, v2);
				case BondTypes.DoublePureUnknown:
					return new DoublePureUnknownBond(sketch, bondData, v1, v2);
				case BondTypes.SingleOrDouble:
					return new SingleDoubleBond(sketch, bondData, v1, v2);
				case BondTypes.SingleOrTriple:
					return new SingleTripleBond(sketch, bondData, v1, v2);
				case BondTypes.SingleOrQuadruple:
					return new SingleQuadrupleBond(sketch, bondData, v1, v2);
				case BondTypes.DoubleOrTriple:
					return new DoubleTripleBond(sketch, bondData, v1, v2);
				case BondTypes.DoubleOrQuadruple:
					return new DoubleQuadrupleBond(sketch, bondData, v1, v2);
				case BondTypes.TripleOrQuadruple:
					return new TripleQuadrupleBond(sketch, bondData, v1, v2);
				case BondTypes.SingleOrDoubleOrTriple:
					return new SingleDoubleTripleBond(sketch, bondData, v1, v2);
				case BondTypes.SingleOrDoubleOrQuadruple:
					return new SingleDoubleQuadrupleBond(sketch, bondData, v1, v2);
				case BondTypes.SingleOrTripleOrQuadruple:
					return new SingleTripleQuadrupleBond(sketch, bondData, v1, v2);
				case BondTypes.DoubleOrTripleOrQuadruple:
					return new DoubleTripleQuadrupleBond(sketch, bondData, v1, v2);
				case BondTypes.Aromatic:
					return new AromaticBond(sketch, bondData, v1, v2);
				case BondTypes.SingleOrAromatic:
					return new SingleAromaticBond(sketch, bondData, v1, v2);
				case BondTypes.DoubleOrAromatic:
					return new DoubleAromaticBond(sketch, bondData, v1, v2);
				// The four-way generic type and Any share the single visual class AnyBond.
				case BondTypes.SingleOrDoubleOrTripleOrQuadruple:
				case BondTypes.Any:
					return new AnyBond(sketch, bondData, v1, v2);
				// Any bond type not listed above falls back to a plain SingleBond rather than
				// returning null.
				default:
					return new SingleBond(sketch, bondData, v1, v2);
			}
		}

		#endregion

		#region CreateBracket

		/// <summary>
		/// Every bracket data subclass is drawn with the same StandardBracket class.
		/// </summary>
		private StandardBracket CreateBracket(AbstractBracketData bracketData) {
			return new StandardBracket(sketch, bracketData);
		}

		#endregion

		//other objects

		#region CreatePlus

		private Plus CreatePlus(PlusData plusData) {
			return new Plus(sketch, plusData);
		}

		#endregion

		#region CreateArrow

		private Arrow CreateArrow(ArrowData arrowData) {
			return new Arrow(sketch, arrowData);
		}

		#endregion

		#region CreateText

		private MultiText CreateText(MultiTextData textData) {
			return new MultiText(sketch, textData);
		}

		#endregion

		#region CreateChiralFlag

		private ChiralFlag CreateChiralFlag(ChiralFlagData chiralFlagData) {
			return new ChiralFlag(sketch, chiralFlagData);
		}

		#endregion

		#region CreateFragment

		private Fragment CreateFragment(FragmentData fragmentData) {
			return new Fragment(sketch, fragmentData);
		}

		#endregion

        #region CreateMetalBond

        /// <summary>
        /// Creates a visual metal bond from a metal bond data object.
        /// </summary>
        /// <param name="metalBondData">The metal bond data.</param>
        /// <returns>The visual metal bond.</returns>
        private MetalBond CreateMetalBond(MetalBondData metalBondData) {
            // Unlike CreateBond, this method receives no atom visuals, only the sketch and the
            // data.
            return new MetalBond(sketch, metalBondData);
        }

        #endregion CreateMetalBond

        #endregion

    }
}
