/*
 * Collects, for one bracket, the bonds crossing its left and right sides, the atom each crossing
 * bond reaches outside and inside the bracket, and the atoms it encloses. Callers fill Hashtables
 * through the Add methods, which serve as sets or as maps keyed by bond, then read fresh array
 * copies back. A bracket with no crossing bonds reports itself as outer, one with any as inner.
 */
using System;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export
{
	/// <summary>
	/// Wrapper class for AbstractBracketData.
	/// </summary>
	internal class Bracket
	{
		#region Construction and Destruction

		public Bracket(AbstractBracketData bracketData)
		{
			this.bracketData = bracketData;
		}

		#endregion
		
		#region Import-Info-Members

		#region BracketData

		private AbstractBracketData bracketData;
		public AbstractBracketData BracketData
		{
			get {return this.bracketData;}
		}
		#endregion
	
		#region LeftCrossingBonds

		/// <summary>
		/// Used as a set: bonds are keys and values stay null, so adding the same bond twice makes
		/// Hashtable.Add throw ArgumentException.
		/// </summary>
		private Hashtable leftCrossingBonds = new Hashtable();
		public BondData[] LeftCrossingBonds
		{
			// A new array on each call; its order follows Hashtable enumeration, not the order of
			// adding.
			get 
			{
				BondData[] res = new BondData[this.leftCrossingBonds.Count];
				this.leftCrossingBonds.Keys.CopyTo(res, 0);
				return res;
			}
		}
		public void AddLeftCrossingBond(BondData bondData)
		{
			this.leftCrossingBonds.Add(bondData, null);
		}
		#endregion
	
		#region RightCrossingBonds

		private Hashtable rightCrossingBonds = new Hashtable();
		public BondData[] RightCrossingBonds
		{
			get 
			{
				BondData[] res = new BondData[this.rightCrossingBonds.Count];
				this.rightCrossingBonds.Keys.CopyTo(res, 0);
				return res;
			}
		}
		public void AddRightCrossingBond(BondData bondData)
		{
			this.rightCrossingBonds.Add(bondData, null);
		}
		#endregion
		
		#region IsCrossingBond

		/// <summary>
		/// True when the bond was added on either side; any other bond gives false.
		/// </summary>
		public bool IsCrossingBond(BondData bond)
		{
			return this.leftCrossingBonds.ContainsKey(bond) || this.rightCrossingBonds.ContainsKey(bond);
		}
		#endregion
	
		#region IsOuterBracket

		public bool IsOuterBracket
		{
			// IsOuterBracket and IsInnerBracket are exact opposites, e.g. one left bond and no
			// right bonds gives outer false and inner true.
			get {return this.leftCrossingBonds.Count == 0 && this.rightCrossingBonds.Count == 0;}
		}
		#endregion
		
		#region IsInnerBracket

		public bool IsInnerBracket
		{
			get {return this.leftCrossingBonds.Count > 0 || this.rightCrossingBonds.Count > 0;}
		}
		#endregion
					
		#region OutsideAtoms

		// Hashtable with the crossing bond references as key and the corresponding outside 
		// atoms as values.
		private Hashtable outsideAtoms = new Hashtable();

		public AbstractAtomBaseData[] OutsideAtoms
		{
			get 
			{
				// Several crossing bonds may map to the same atom, each adding one entry, so the
				// array can hold that atom more than once.
				AbstractAtomBaseData[] res = new AbstractAtomBaseData[this.outsideAtoms.Count];
				this.outsideAtoms.Values.CopyTo(res, 0);
				return res;
			}
		}

		public void AddOutsideAtom(BondData crossingBond, AbstractAtomBaseData atom)
		{
			this.outsideAtoms.Add(crossingBond, atom);
		}

		public AbstractAtomBaseData GetOutsideAtom(BondData crossingBond)
		{
			// Returns null for a bond never passed to AddOutsideAtom, since the Hashtable indexer
			// yields null for a missing key.
			return (AbstractAtomBaseData)this.outsideAtoms[crossingBond];
		}

		public bool IsOutsideAtom(AbstractAtomBaseData atom)
		{
			// ContainsValue scans every stored value, so the cost grows with the number of
			// crossing bonds.
			return this.outsideAtoms.ContainsValue(atom);
		}
		#endregion
	
		#region InsideAtoms

		// Hashtable with the bond references as key and the corresponding inside 
		// atoms as values.
		private Hashtable insideAtoms = new Hashtable();

		public AbstractAtomBaseData[] InsideAtoms
		{
			get 
			{
				AbstractAtomBaseData[] res = new AbstractAtomBaseData[this.insideAtoms.Count];
				this.insideAtoms.Values.CopyTo(res, 0);
				return res;
			}
		}

		public void AddInsideAtom(BondData crossingBond, AbstractAtomBaseData atom)
		{
			this.insideAtoms.Add(crossingBond, atom);
		}

		public AbstractAtomBaseData GetInsideAtom(BondData crossingBond)
		{
			return (AbstractAtomBaseData)this.insideAtoms[crossingBond];
		}

		public bool IsInsideAtom(AbstractAtomBaseData atom)
		{
			return this.insideAtoms.ContainsValue(atom);
		}
		#endregion

		#region ContainedAtoms

		/// <summary>
		/// Set of enclosed atoms with null values; AddAtom throws on an atom already added.
		/// </summary>
		private Hashtable containedAtoms = new Hashtable();

		public AbstractAtomBaseData[] ContainedAtoms
		{
			get 
			{
				AbstractAtomBaseData[] res = new AbstractAtomBaseData[this.containedAtoms.Count];
				this.containedAtoms.Keys.CopyTo(res, 0);
				return res;
			}
		}
			
		public bool ContainsAtom(AbstractAtomBaseData atom)
		{
			return this.containedAtoms.ContainsKey(atom);
		}
	
		public void AddAtom(AbstractAtomBaseData atom)
		{
			this.containedAtoms.Add(atom, null);
		}
		#endregion
		
		#endregion
	}
}
