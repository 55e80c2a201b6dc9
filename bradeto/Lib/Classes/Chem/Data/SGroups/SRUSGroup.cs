/*
 * Adds two levels on top of BracketedSGroup. The first level adds a connectivity value that starts
 * at EU. The second adds a label that starts as "n" and cannot be set to null. Each Clone calls
 * its base Clone, casts the result and copies its own field, so cloning an SRUSGroup passes
 * through every level.
 */
using System;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
	public class ConnectivityBracketedSGroup: BracketedSGroup, ICloneable
	{
		public enum Connectivities : int { EU, HH, HT };

		internal Connectivities connectivity;

		internal ConnectivityBracketedSGroup() : base()
		{
			connectivity=Connectivities.EU;
		}

		public Connectivities Connectivity
		{
			get
			{
				return connectivity;
			}
			set
			{
				connectivity=value;
			}
		}

		///<summary>
		///Provides a deep copy of this <code>ConnectivityBracketedSGroup</code> object.
		///</summary>
		public override object Clone()
		{
			ConnectivityBracketedSGroup g=(ConnectivityBracketedSGroup)base.Clone();
			// The property returns the same field, so this copies connectivity directly.
			g.connectivity=Connectivity;
			return g;
		}
	}

	public class SRUSGroup: ConnectivityBracketedSGroup, ICloneable
	{
		internal string sruLabel;

		internal SRUSGroup() : base()
		{
			sruLabel="n";
		}

		public string SRULabel
		{
			get
			{
				return sruLabel;
			}
			set
			{
				// Only null is rejected here; every other string is stored as given.
				if (value==null)
				{
					throw new ArgumentNullException("value", "Label must not be null");
				}
				sruLabel=value;
			}
		}

		///<summary>
		///Provides a deep copy of this <code>SRUSGroup</code> object.
		///</summary>
		public override object Clone()
		{
			SRUSGroup g=(SRUSGroup)base.Clone();
			g.sruLabel=sruLabel;
			return g;
		}
	}
}
