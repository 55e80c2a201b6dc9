/*
 * Pair bundles two untyped references, and PairFirstComparer orders pairs by their first members
 * alone, ignoring second.
 */
using System;
using System.Collections;
namespace bradeto.Lib.Classes.Collections
{
	[Serializable]
	public class Pair
	{
		public object first;
		public object second;
		public Pair() : this(null, null)
		{
		}
		public Pair(object first, object second)
		{
			this.first = first;
			this.second = second;
		}
	}
	
	public class PairFirstComparer : IComparer  
	{ 
		public int Compare(object x, object y)  
		{ 
			Pair p1 = (Pair) x;
			Pair p2 = (Pair) y;
			// A null first here throws NullReferenceException.
			IComparable c = (IComparable) p1.first;
			
			return c.CompareTo (p2.first);
		} 
	} 
}
