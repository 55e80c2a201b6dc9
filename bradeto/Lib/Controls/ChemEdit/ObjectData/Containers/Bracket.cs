/*
 * Works out which atoms and bonds a drawn bracket encloses within one container, and exposes the
 * bracket's corners, colour, type, multiplier and repeat range. The constructor runs Init. Its
 * steps must run in order: first bonds cut by the left or right edge are found and each is split
 * into an inside atom and an outside atom; then a flood fill starts from the inside atoms and
 * follows bonds that do not cross an edge; last, whole fragment objects whose centroid lies inside
 * the bracket outline are added. Results are kept in hashtables used as sets or as bond-keyed
 * maps, and the array properties return fresh copies of them.
 */
using System;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Classes.Math.Math2D;
using System.Drawing;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
	internal class Bracket
	{
		#region Attributes
		private ObjectDataContainer _Container;
		private AbstractBracketData _BracketData;
		/// <summary>
		/// Sets of the bonds cut by each edge. Only the keys matter, and every value is null.
		/// </summary>
		private Hashtable _LeftCrossingBonds = new Hashtable();
		private Hashtable _RightCrossingBonds = new Hashtable();
		/// <summary>
		/// Both maps are keyed by crossing bond, so each bond has one inside atom and one outside
		/// atom.
		/// </summary>
		private Hashtable _InsideAtoms = new Hashtable();
		private Hashtable _OutsideAtoms = new Hashtable();
		/// <summary>
		/// Filled by the flood: every atom reached, every non-crossing bond walked, and the reached
		/// atoms that have no non-crossing bond.
		/// </summary>
		private Hashtable _ContainedAtoms = new Hashtable();
		private Hashtable _ContainedBonds = new Hashtable();
		private Hashtable _ContainedFragmentAtoms = new Hashtable();
		#endregion Attributes

		#region Init
		/// <summary>
		/// Leaves the container and bracket data null, so the shape properties return their
		/// defaults. Init needs both values to be set.
		/// </summary>
		internal Bracket()
		{}

		internal Bracket(ObjectDataContainer Container, AbstractBracketData BracketData)
		{
			if (Container == null)
			{
				throw new System.ArgumentNullException("Container may not be null");
			}
			if (BracketData == null)
			{
				throw new System.ArgumentNullException("Bracket may not be null");
			}
			this._Container = Container;
			this._BracketData = BracketData;
			this.Init();
		}

		/// <summary>
		/// The flood reads the crossing and outside tables built by the first step. Fragment adding
		/// skips any fragment already reached by the flood, so the order of these three calls
		/// cannot change.
		/// </summary>
		internal void Init()
		{
			this.SetCrossingBonds();
			this.SetBracketInsideRoute();
			this.SetBracketFragments();
		}
	
		private void SetCrossingBonds()
		{
			// Each side runs from its bottom corner to its top corner. A bond counts as crossing
			// when its line segment intersects that side.
			LineF BracketLeft = new LineF(this._BracketData.BottomLeft,this._BracketData.TopLeft);
			LineF BracketRight = new LineF(this._BracketData.BottomRight,this._BracketData.TopRight);
			foreach (BondData Bond in this._Container.Bonds)
			{
				LineF Line = Bond.BondLine;

				if (BracketLeft.Intersects(Line))
				{
					this.AddLeftCrossingBond(Bond);
					VectorF BracketVector = new VectorF(BracketLeft.P1,Bond.FirstAtom.Position);
					// The first atom is taken as inside when the angle from the left edge's
					// direction to the vector running from the edge's bottom point to that atom is
					// at most π. The atom at the other end of the bond is then outside.
					bool FirstAtomInside = (BracketLeft.V.AngleTo(BracketVector) <= (float)Math.PI);
					if (FirstAtomInside)
					{
						this.AddInsideAtom(Bond,Bond.FirstAtom);
						this.AddOutsideAtom(Bond,Bond.SecondAtom);
					}
					else
					{
						this.AddInsideAtom(Bond,Bond.SecondAtom);
						this.AddOutsideAtom(Bond,Bond.FirstAtom);
					}
				}
				if (BracketRight.Intersects(Line))
				{
					this.AddRightCrossingBond(Bond);
					VectorF BracketVector = new VectorF(BracketRight.P1,Bond.FirstAtom.Position);
					// The right edge uses the opposite test (at least π), because the inside of
					// the bracket lies on the other side of it.
					bool FirstAtomInside = (BracketRight.V.AngleTo(BracketVector) >= (float)Math.PI);
					if (FirstAtomInside)
					{
						this.AddInsideAtom(Bond,Bond.FirstAtom);
						this.AddOutsideAtom(Bond,Bond.SecondAtom);
					}
					else
					{
						this.AddInsideAtom(Bond,Bond.SecondAtom);
						this.AddOutsideAtom(Bond,Bond.FirstAtom);
					}
				}

			}
		}

		private bool IsCrossingBond(BondData Bond)
		{
			return ((this._LeftCrossingBonds.ContainsKey(Bond))
				|| (this._RightCrossingBonds.ContainsKey(Bond)));
		}

		private BondData[] LeftCrossingBonds
		{
			get
			{
				BondData [] Result = new BondData[this._LeftCrossingBonds.Count];
				this._LeftCrossingBonds.Keys.CopyTo(Result,0);
				return Result;
			}
		}

		private void AddLeftCrossingBond(BondData Bond)
		{
			this._LeftCrossingBonds.Add(Bond,null);
		}

		private BondData [] RightCrossingBonds
		{
			get
			{
				BondData [] Result = new BondData[this._RightCrossingBonds.Count];
				this._RightCrossingBonds.Keys.CopyTo(Result,0);
				return Result;
			}
		}

		private void AddRightCrossingBond(BondData Bond)
		{
			this._RightCrossingBonds.Add(Bond,null);
		}

		public AbstractAtomBaseData [] InsideAtoms
		{
			get
			{
				AbstractAtomBaseData [] Atoms = new AbstractAtomBaseData[this._InsideAtoms.Count];
				this._InsideAtoms.Values.CopyTo(Atoms,0);
				return Atoms;
			}
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException on a repeated key, so each crossing bond may be
		/// given only one inside atom. The same holds for outside atoms.
		/// </summary>
		public void AddInsideAtom(BondData CrossingBond, AbstractAtomBaseData Atom)
		{
			this._InsideAtoms.Add(CrossingBond,Atom);
		}

		public AbstractAtomBaseData GetInsideAtom(BondData CrossingBond)
		{
			return (AbstractAtomBaseData) this._InsideAtoms[CrossingBond];
		}

		/// <summary>
		/// ContainsValue scans every entry, so this check is linear in the number of crossing
		/// bonds.
		/// </summary>
		public bool IsInsideAtom(AbstractAtomBaseData Atom)
		{
			return this._InsideAtoms.ContainsValue(Atom);
		}

		public AbstractAtomBaseData [] OutsideAtoms
		{
			get
			{
				AbstractAtomBaseData [] Atoms = new AbstractAtomBaseData[this._OutsideAtoms.Count];
				this._OutsideAtoms.Values.CopyTo(Atoms,0);
				return Atoms;
			}
		}

		public void AddOutsideAtom(BondData CrossingBond, AbstractAtomBaseData Atom)
		{
			this._OutsideAtoms.Add(CrossingBond,Atom);
		}

		public AbstractAtomBaseData GetOutsideAtom(BondData CrossingBond)
		{
			return (AbstractAtomBaseData) this._OutsideAtoms[CrossingBond];
		}

		public bool IsOutsideAtom(AbstractAtomBaseData Atom)
		{
			return this._OutsideAtoms.ContainsValue(Atom);
		}

		/// <summary>
		/// Flooding starts at the inside atom of every left crossing bond. It then starts at each
		/// right crossing bond whose inside atom has not already been reached.
		/// </summary>
		private void SetBracketInsideRoute()
		{
			foreach(BondData Bond in this.LeftCrossingBonds)
			{
				AbstractAtomBaseData Atom = this.GetInsideAtom(Bond);
				this.CollectInsideAtoms(Atom);
			}

			foreach(BondData Bond in this.RightCrossingBonds)
			{
				AbstractAtomBaseData Atom = this.GetInsideAtom(Bond);
				if (!this.ContainsAtom(Atom))
				{
					this.CollectInsideAtoms(Atom);
				}
			}
		}

		/// <summary>
		/// This is a depth-first flood. Example: the left edge cuts bond A–B, the right edge cuts
		/// C–D, and the chain B–X–C lies inside. Starting at B, the flood adds B, bond B–X, X, bond
		/// X–C and C, and stops at both crossing bonds.
		/// </summary>
		private void CollectInsideAtoms(AbstractAtomBaseData Atom)
		{
			// Returning early for an atom that has already been collected is what ends the
			// recursion around rings.
			if (this.ContainsAtom(Atom))
			{
				return;
			}
			// Reaching an atom recorded outside means the inside region connects to the outside
			// without crossing an edge, so the bracket is rejected.
			if (this.IsOutsideAtom(Atom))
			{
				throw new InvalidBracketException("INVBRK","Invalid bracket data (inside connected to outside)");
			}
			this.AddContainedAtom(Atom);
			// Stays true only if every bond of the atom crosses an edge. An atom with no bonds at
			// all therefore also counts as a fragment atom.
			bool isFragmentAtom = true;
			for (int i =0; i<Atom.ConnectedBondCount; i++)
			{
				BondData Bond = Atom.GetConnectedBond(i);
				if (! this.IsCrossingBond(Bond))
				{
					isFragmentAtom = false;
					if (!this.ContainsBond(Bond))
					{
						this.AddContainedBond(Bond);
					}
					
					// The partner is visited even when the bond was already recorded. The
					// contained-atom check at the top stops the revisit.
					this.CollectInsideAtoms(Bond.GetPartner(Atom));
				}
			}
			if (isFragmentAtom)
			{
				if (!this.IsFragmentAtom(Atom))
				{
					this.AddFragmentAtom(Atom);
				}
			}
		}
		private void SetBracketFragments()
		{
			// The outline is the quadrilateral of the four corners. A fragment belongs to the
			// bracket when its atomic centroid falls inside it.
			PolygonF BracketPolygon = new PolygonF(new PointF[] {this.BracketBottomLeft,this.BracketBottomRight,this.BracketTopRight,this.BracketTopLeft});
			foreach (ObjectDataContainer FragmentObject in this._Container.FragmentObjects)
			{
				if (BracketPolygon.Contains(FragmentObject.AtomicCentroid))
				{
					this.AddFragment(FragmentObject);
				}
			}
		}

		/// <summary>
		/// If any atom of the fragment was already reached, the whole fragment is skipped.
		/// Otherwise every atom in it is flooded, which also picks up its bonds.
		/// </summary>
		private void AddFragment(ObjectDataContainer Fragment)
		{
			foreach (AbstractObjectData Object in Fragment)
			{
				if (Object.MainObjectType == MainObjectTypes.Atom)
				{
					AbstractAtomBaseData Atom = (AbstractAtomBaseData) Object;
					if (this.ContainsAtom(Atom))
					{
						return;
					}
				}
			}

			foreach (AbstractObjectData Object in Fragment)
			{
				if (Object.MainObjectType == MainObjectTypes.Atom)
				{
					AbstractAtomBaseData Atom = (AbstractAtomBaseData) Object;
					this.CollectInsideAtoms(Atom);
				}
			}
		}

		private void AddContainedAtom(AbstractAtomBaseData Atom)
		{
			this._ContainedAtoms.Add(Atom,null);
		}

		private void AddFragmentAtom(AbstractAtomBaseData Atom)
		{
			this._ContainedFragmentAtoms.Add(Atom,null);
		}

		private void AddContainedBond(BondData Bond)
		{
			this._ContainedBonds.Add(Bond,null);
		}

		public bool ContainsAtom(AbstractAtomBaseData Atom)
		{
			return this._ContainedAtoms.ContainsKey(Atom);
		}

		public bool IsFragmentAtom(AbstractAtomBaseData Atom)
		{
			return this._ContainedFragmentAtoms.ContainsKey(Atom);
		}

		public bool ContainsBond(BondData Bond)
		{
			return this._ContainedBonds.ContainsKey(Bond);
		}


		#endregion Init

		#region public
		/// <summary>
		/// Parses an SRU label of the form "min-max". For example, "2-5" gives 2 and 5 and returns
		/// true. "3" fails the two-part test. "2-x" returns false with MinValue 2 and MaxValue 0,
		/// because a failed TryParse sets its output to 0.
		/// </summary>
		public bool GetBracketRange(out int MinValue, out int MaxValue)
		{
			MinValue = 0;
			MaxValue = 0;
			if (this.BracketType != BracketTypes.SRU)
			{
				return false;
			}
			string SruLabel = ((SRUBracketData) this._BracketData).SRULabel;
			char[] Seppos = new char[] {'-'};
			string [] Split = SruLabel.Split(Seppos);
			if (Split.Length != 2)
			{
				return false;
			}
			if (!int.TryParse(Split[0], out MinValue))
			{
				return false;
			}
			if (!int.TryParse(Split[1], out MaxValue))
			{
				return false;
			}
			return true;
		}
		#endregion

		#region Object properties
		/// <summary>
		/// These shape properties return an empty point, Color.Empty or Generic when no bracket
		/// data is set, as happens after the parameterless constructor.
		/// </summary>
		public PointF BracketTopLeft
		{
			get
			{
				if (this._BracketData != null)
				{
					return this._BracketData.TopLeft;
				}
				return new PointF();
			}
		}

		public PointF BracketBottomLeft
		{
			get
			{
				if (this._BracketData != null)
				{
					return this._BracketData.BottomLeft;
				}
				return new PointF();
			}
		}

		public PointF BracketTopRight
		{
			get
			{
				if (this._BracketData != null)
				{
					return this._BracketData.TopRight;
				}
				return new PointF();
			}
		}

		public PointF BracketBottomRight
		{
			get
			{
				if (this._BracketData != null)
				{
					return this._BracketData.BottomRight;
				}
				return new PointF();
			}
		}

		public Color BracketColor
		{
			get
			{
				if (this._BracketData != null)
				{
					return this._BracketData.Color;
				}
				return Color.Empty;
			}
		}

		public BracketTypes BracketType
		{
			get
			{
				if (this._BracketData != null)
				{
					return this._BracketData.BracketType;
				}
				return BracketTypes.Generic;
			}
		}

		/// <summary>
		/// For Multiple, this is the repeat count. For SRU, the whole label must be an integer: "3"
		/// gives 3, while a range label such as "2-5" gives -1. Every other type gives -1.
		/// </summary>
		public int BracketMultiplier
		{
			get
			{
				switch (this.BracketType)
				{
					case BracketTypes.Multiple:
						return ((MultipleBracketData) this._BracketData).RepeatCount;
					case BracketTypes.SRU:
						string SruLabel = ((SRUBracketData) this._BracketData).SRULabel;
						int RetVal = -1;
						if (!int.TryParse(SruLabel, out RetVal))
						{
							return -1;
						}

						return RetVal;
					default:
						return -1;
				}
			}
		}

		/// <summary>
		/// Bracket data that is not connectable reports HT.
		/// </summary>
		public BracketConnectivities BracketConnectivity
		{
			get
			{
				if (this._BracketData is AbstractConnectableBracketData)
				{
					return ((AbstractConnectableBracketData) this._BracketData).BracketConnectivity;
				}
				return BracketConnectivities.HT;
			}
		}

		/// <summary>
		/// This copy includes the fragment atoms, which are also listed separately below.
		/// </summary>
		public AbstractAtomBaseData [] ContainedAtoms
		{
			get
			{
				AbstractAtomBaseData [] Result = new AbstractAtomBaseData[this._ContainedAtoms.Count];
				this._ContainedAtoms.Keys.CopyTo(Result,0);
				return Result;
			}
		}

		public AbstractAtomBaseData [] ContainedFragmentAtoms
		{
			get
			{
				AbstractAtomBaseData [] Result = new AbstractAtomBaseData[this._ContainedFragmentAtoms.Count];
				this._ContainedFragmentAtoms.Keys.CopyTo(Result,0);
				return Result;
			}
		}

		public BondData [] ContainedBonds
		{
			get
			{
				BondData [] Result = new BondData[this._ContainedBonds.Count];
				this._ContainedBonds.Keys.CopyTo(Result,0);
				return Result;
			}
		}



		#endregion Object properties

	}
}
