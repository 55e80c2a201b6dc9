/*
 * Holds a list of atom symbol strings acting as one query atom, optionally negated by NotList.
 * AddAtom keeps each symbol at most once. ToString renders the list, and Clone carries the flag
 * and the symbols over to the copy.
 */
using System;
using System.Collections.Specialized;
using System.Text;

namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
	public class AtomList : Atom
	{
		internal bool notList;
		internal StringCollection atoms;

		public AtomList()
		{
			notList = false;
			atoms = new StringCollection();
			this.atomType = AtomTypes.AtomList;
		}

		public bool NotList
		{
			get {return notList;}
			set {notList = value;}
		}

		public int Count
		{
			get {return atoms.Count;}
		}

		public string this[int index]
		{
			get {return atoms[index];}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				atoms[index] = value;
			}
		}

		public bool ContainsAtom(string atom)
		{
			return atoms.Contains(atom);
		}

		public void AddAtom(string symbol)
		{
			if (symbol == null)
			{
				throw new ArgumentNullException("symbol");
			}

			// Adding a symbol that is already present is silently ignored, so this path never
			// creates duplicates.
			if (ContainsAtom(symbol))
			{
				return;
			}
			atoms.Add(symbol);
		}

		public void RemoveAtom(string symbol)
		{
			atoms.Remove(symbol);
		}

		public void RemoveAtom(int index)
		{
			atoms.RemoveAt(index);
		}

		public override string ToString()
		{
			StringBuilder sb;
			sb = new StringBuilder();
			// For symbols C and N with notList set, the output is NOT[C,N]; an empty list gives []
			// or NOT[].
			if (notList)
			{
				sb.Append("NOT");
			}
			sb.Append("[");
			for (int i = 0; i < atoms.Count; i ++)
			{
				sb.Append(atoms[i]);
				if (i < atoms.Count - 1)
				{
					sb.Append(",");
				}
			}
			sb.Append("]");
			return sb.ToString();
		}

		public override bool QueryFeaturesPresent
		{
			get {return true;}
		}

		public override object  Clone()
		{
			AtomList ret;
			ret = (AtomList) base.Clone();
			ret.notList = notList;
			// The copy's collection is cleared and refilled, so it ends with exactly this list's
			// symbols in the same order.
			ret.atoms.Clear();
			foreach (string s in atoms)
			{
				ret.atoms.Add(s);
			}
			return ret;
		}
	}
}
