/*
 * Holds the Bracket objects built from every bracket in a container, each of which computes its
 * enclosed atoms when it is made. It answers how many times an atom is repeated by multiplying the
 * multipliers of the enclosing Multiple brackets. Building the list can throw if a bracket's
 * inside region connects to its outside.
 */
using System;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
	internal class Brackets : IEnumerable
	{
		#region Attributes
		/*
		 * A brackets container with a list of all brackets
		 */
		
		private ArrayList _List = new ArrayList();
		#endregion Attributes

		#region Init
		internal Brackets() { }

		internal Brackets(ObjectDataContainer Container)
		{
			this.Add(Container);
		}

		internal void Insert(ObjectDataContainer Container)
		{
			if (Container == null)
			{
				throw new System.ArgumentNullException("Container may not be null");
			}
			// Each new Bracket goes to index 0, so enumeration returns the brackets in the reverse
			// of the container's order.
			foreach (bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.AbstractBracketData BracketData in Container.Brackets)
			{
				Bracket B = new Bracket(Container,BracketData);

			
				this._List.Insert(0,B);
			}
		}

		internal void Add(ObjectDataContainer Container)
		{
			if (Container == null)
			{
				throw new System.ArgumentNullException("Container may not be null");
			}
			foreach (bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.AbstractBracketData BracketData in Container.Brackets)
			{
				Bracket B = new Bracket(Container,BracketData);


				this._List.Insert(0,B);
			}
		}

		#endregion Init

		#region General methods
		/// <summary>
		/// Counts only atoms with a non-crossing bond. Example: an atom inside Multiple brackets
		/// with repeat counts 2 and 3 gives 6. An atom inside no bracket gives 1.
		/// </summary>
		public int GetAtomCount(AbstractAtomBaseData Atom)
		{
			int Result = 1;
			foreach (Bracket CurrentBracket in this._List)
			{
				if ((CurrentBracket.ContainsAtom(Atom)) && (!CurrentBracket.IsFragmentAtom(Atom)) && (CurrentBracket.BracketType == bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.BracketTypes.Multiple))
				{
					Result *= CurrentBracket.BracketMultiplier;
				}
				
			}
			return Result;
		}

		/// <summary>
		/// The same product, taken only over brackets in which the atom is a fragment atom, meaning
		/// all of its bonds cross an edge.
		/// </summary>
		public int GetAtomFragmentCount(AbstractAtomBaseData Atom)
		{
			int Result = 1;
			foreach (Bracket CurrentBracket in this._List)
			{
				if ((CurrentBracket.ContainsAtom(Atom)) && (CurrentBracket.IsFragmentAtom(Atom)) && (CurrentBracket.BracketType == bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.BracketTypes.Multiple))
				{
					Result *= CurrentBracket.BracketMultiplier;
				}
				
			}
			return Result;
		}

		#endregion General methods
		
		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return this._List.GetEnumerator();
		}

		#endregion
	}
}
