/*
 * An SGroup with brackets. It holds a list of bracket positions, each made of three points, and a
 * bracket style that starts as Bracket. It also holds a list of correspondences, each made of
 * three crossing-bond numbers that start at 0. Callers read both lists by index through getters
 * paired with count properties. Clone builds on the base copy and adds a copy of each position and
 * each correspondence.
 */
using System;
using System.Collections;

using bradeto.Lib.Classes.Math.Math3D;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
	public class BracketedSGroup: SGroup
	{
		public class SGroupCorrespondence: ICloneable
		{
			internal int xb1;
			internal int xb2;
			internal int xb3;

			public SGroupCorrespondence()
			{
				xb1=0;
				xb2=0;
				xb3=0;
			}

			public int CrossingBond1
			{
				get
				{
					return xb1;
				}
			}

			public int CrossingBond2
			{
				get
				{
					return xb2;
				}
			}

			public int CrossingBond3
			{
				get
				{
					return xb3;
				}
			}

			public virtual object Clone()
			{
				SGroupCorrespondence c=new SGroupCorrespondence();
				c.xb1=xb1;
				c.xb2=xb2;
				c.xb3=xb3;
				return c;
			}
		}

		public class BracketPosition: ICloneable
		{
			internal Point pos1;
			internal Point pos2;
			internal Point pos3;

			public BracketPosition()
			{
				pos1=new Point();
				pos2=new Point();
				pos3=new Point();
			}

			public Point Position1
			{
				get
				{
					return pos1;
				}
				set
				{
					pos1=value;
				}
			}

			public Point Position2
			{
				get
				{
					return pos2;
				}
				set
				{
					pos2=value;
				}
			}

			public Point Position3
			{
				get
				{
					return pos3;
				}
				set
				{
					pos3=value;
				}
			}

			public virtual object Clone()
			{
				// The constructor creates three new points, and these are then overwritten with
				// this object's points.
				BracketPosition b=new BracketPosition();
				b.pos1=pos1;
				b.pos2=pos2;
				b.pos3=pos3;
				return b;
			}
		}

		public enum BracketTypes : int { Bracket, Parenthesis };

		internal ArrayList sgroupCorrespondences;
		internal ArrayList bracketPositions;
		internal BracketTypes bracketType;

		internal BracketedSGroup() : base()
		{
			bracketPositions=new ArrayList();
			bracketType=BracketTypes.Bracket;
			sgroupCorrespondences=new ArrayList();
		}

		public int CorrespondenceCount
		{
			get
			{
				return sgroupCorrespondences.Count;
			}
		}

		/// <summary>
		/// The ArrayList throws ArgumentOutOfRangeException for an index outside 0 to
		/// CorrespondenceCount-1. The cast assumes every stored item is an SGroupCorrespondence.
		/// </summary>
		public SGroupCorrespondence GetSGroupCorrespondence(int index)
		{
			return (SGroupCorrespondence)sgroupCorrespondences[index];
		}

		public int BracketCount
		{
			get
			{
				return bracketPositions.Count;
			}
		}

		/// <summary>
		/// The valid range is 0 to BracketCount-1, and every item is assumed to be a
		/// BracketPosition.
		/// </summary>
		public BracketPosition GetBracketPosition(int index)
		{
			return (BracketPosition)bracketPositions[index];
		}

		public BracketTypes BracketType
		{
			get
			{
				return bracketType;
			}
			set
			{
				bracketType=value;
			}
		}

		///<summary>
		///Provides a deep copy of this <code>BracketedSGroup</code> object.
		///</summary>
		public override object Clone()
		{
			// The cast requires base.Clone to return a BracketedSGroup, which also covers
			// subclasses.
			BracketedSGroup g=(BracketedSGroup)base.Clone();
			foreach (BracketPosition b in bracketPositions)
			{
				g.bracketPositions.Add(b.Clone());
			}
			g.bracketType=bracketType;
			// Before the copies are added, a new list sized to the source count replaces the one
			// the base copy holds.
			g.sgroupCorrespondences=new ArrayList(sgroupCorrespondences.Count);
			foreach (SGroupCorrespondence c in sgroupCorrespondences)
			{
				g.sgroupCorrespondences.Add(c.Clone());
			}

			// Return it.
			return g;
		}
	}
}
