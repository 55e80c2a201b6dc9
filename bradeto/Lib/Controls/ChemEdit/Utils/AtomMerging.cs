using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Points;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Utils
{
	/// <summary>
	/// This class merges two atoms together.
	/// </summary>
	internal class AtomMergePair
	{
		#region fields

		/// <summary>
		/// targetPosition starts at the keep atom's position.
		/// </summary>
		AbstractAtomBaseData keepAtom;
		AbstractAtomBaseData removeAtom;
		PointF targetPosition;
		
		#endregion

		#region Constructor / Destructor

		/// <summary>
		/// Create the merge pair with the keepAtom and the removeAtom
		/// The two atoms must not have the same type!
		/// </summary>
		/// <param name="keepAtom">The atom which will stay.</param>
		/// <param name="removeAtom">The atom which will be removed.</param>
		public AtomMergePair(AbstractAtomBaseData keepAtom, AbstractAtomBaseData removeAtom)
		{
			this.keepAtom = keepAtom;
			this.removeAtom = removeAtom;
			targetPosition = keepAtom.Position;
		}

		#endregion

		#region public interface

		#region properties

		/// <summary>
		/// The atom which will stay.
		/// </summary>
		public AbstractAtomBaseData KeepAtom
		{
			get { return keepAtom; }
		}

		/// <summary>
		/// The atom which will be removed.
		/// </summary>
		public AbstractAtomBaseData RemoveAtom
		{
			get	{ return removeAtom; }
		}

		/// <summary>
		/// Swap the roles between KeepAtom and removeAtom.
		/// </summary>
		public void SwapAtoms()
		{
			// targetPosition is not updated here, so after a swap it still holds the old keep
			// atom's position.
			AbstractAtomBaseData temp = removeAtom;
			removeAtom = keepAtom;
			keepAtom = temp;
		}

		/// <summary>
		/// Where the keep atom will be finally placed.
		/// </summary>
		public PointF TargetPosition
		{
			get { return targetPosition; }
			set { targetPosition = value; }
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Offers various static methods to merge atoms together.
	/// </summary>
	internal sealed class AtomMerging
	{
		#region Constructor

		private AtomMerging()
		{}

		#endregion

		#region Public methods

		/// <summary>
		/// This method performs an <b>inner</b> sweep on the given ObjectDataContainer using the
		/// ObjectDataContainer.Atoms as search objects. It will determine the atoms which lie not
		/// further apart than <paramref name="maxDist"/>.
		/// </summary>
		/// <param name="container">The ObjectDataContainer on which to perform an inner sweep.</param>
		/// <param name="maxDist">Maximal distance of two atoms to be merged.</param>
		/// <returns>List containing the found atoms to be merged.</returns>
		public static List<AtomMergePair> GetAtomsToMerge(ObjectDataContainer container, float maxDist)
		{
			// Inner sweep: every atom is tested against every other.
			List<AbstractAtomBaseData> atoms = container.Atoms;

			PSPointF[] points = new PSPointF[atoms.Count];

			for (int i = 0; i < atoms.Count; i++)
				points[i] = new PSPointF(atoms[i].Position, atoms[i]);

			PSPairF[] pairs = PlaneSweep.SweepF(points, maxDist);

			return GetMergePairsFromPSPairs(pairs);
		}

		/// <summary>
		/// This method performs an <b>outer</b> sweep on the given ObjectDataContainer using the
		/// ObjectDataContainer.Atoms as search objects. It will determine the atoms which lie not
		/// further apart than <paramref name="maxDist"/>.
		/// The atoms which will stay are always in mainContainer.
		/// </summary>
		/// <param name="mainContainer">
		/// The ObjectDataContainer on which to perform an outer sweep. This is already known
		/// in sketch and always kept.
		/// </param>
		/// <param name="subContainer">
		/// The container in which we search the atoms. Only atoms from the <paramref name="mainContainer"/>
		/// that are equal to atoms in the <paramref name="subContainer"/> will be found.
		/// </param>
		/// <param name="maxDist">Maximal distance of two atoms to be merged.</param>
		/// <returns>List containing the found atoms to be merged.</returns>
		public static List<AtomMergePair> GetAtomsToMerge(ObjectDataContainer mainContainer, ObjectDataContainer subContainer, float maxDist)
		{
			List<AbstractAtomBaseData> atoms = mainContainer.Atoms;
			PSPointF[] points = new PSPointF[atoms.Count];

			for (int i = 0; i < atoms.Count; i++)
			{
				// Atoms are tagged by whether subContainer also holds them, and the sweep receives
				// the tag.
				int hint = subContainer.Contains(atoms[i]) ? 2 : 1;
				points[i] = new PSPointF(atoms[i].Position, atoms[i], hint);
			}
			
			PSPairF[] pairs = PlaneSweep.SweepF(points, maxDist);

			return GetMergePairsFromPSPairs(pairs);
		}

		#endregion

		#region helpers

		private static List<AtomMergePair> GetMergePairsFromPSPairs(PSPairF[] pairs)
		{
			// First every close pair is collected, then each atom is reduced to at most one pair.
			Hashtable mergeTable = CreateMergeTable(pairs);
			return CreateMergePairsFromMergeTable(mergeTable, pairs.Length);
		}

		/// <summary>
		/// Creates a Hashtable containing a pair of atoms which have to be merged. Multiple values for
		/// a key indicate that the dictionary is not consistent and has to be cleaned up.
		/// </summary>
		/// <param name="pairs">The pair of atoms to be merged.</param>
		/// <returns>Hashtable containing the pairs.</returns>
		private static Hashtable CreateMergeTable(PSPairF[] pairs)
		{
			Hashtable mergeTable = new Hashtable();

			AbstractAtomBaseData atom1;
			AbstractAtomBaseData atom2;

			foreach (PSPairF pair in pairs)
			{
				atom1 = (AbstractAtomBaseData) pair.P1.Hint;
				atom2 = (AbstractAtomBaseData) pair.P2.Hint;

				// Bonded atoms are never merged, however close they are.
				if (atom1.IsConnectedTo(atom2))
					continue;

				// Stored both ways so that each atom finds all of its partners.
				AddPairToMergeTable(mergeTable, atom1, atom2);
			}

			return mergeTable;
		}

		/// <summary>
		/// Creates a list containing the AtomMergePair (available) from the given Hashtables. If the hashtable is
		/// not consistent, there exist multiple values for one key. In this case we store the AtomMergePair for
		/// the first value and leave also the other values!!
		/// </summary>
		/// <param name="mergeTable">Hashtable containing key | value pairs, where value is an ArrayList containing possible chain atoms.</param>
		/// <returns>List containing the found AtomMergePairs.</returns>
		private static List<AtomMergePair> CreateMergePairsFromMergeTable(Hashtable mergeTable, int capacity)
		{
			// The number of sweep pairs is an upper bound on the result.
			List<AtomMergePair> atomsToMerge = new List<AtomMergePair>(capacity);

			// Greedy and order-dependent. An arbitrary remaining key is paired with its first
			// partner still present, and both are removed. Example: A is close to B and C, which
			// are far apart. If A pairs with B, then C has no partner left and is dropped.
			while (mergeTable.Count > 0)
			{
				IDictionaryEnumerator _enumerator = mergeTable.GetEnumerator();
				_enumerator.MoveNext();
				AbstractAtomBaseData key = (AbstractAtomBaseData) _enumerator.Key;
				ArrayList values = (ArrayList) _enumerator.Value;
				AbstractAtomBaseData toAdd = null;
				foreach (AbstractAtomBaseData atom in values)
					if (mergeTable.ContainsKey(atom))
					{
						toAdd = atom;
						break;
					}
				// The key is removed even when none of its partners is left.
				mergeTable.Remove(key);
				if (toAdd != null)
				{
					// CreateMergePair chooses which atom stays, so the order of the arguments is
					// not the order in which the atoms are kept.
					atomsToMerge.Add(CreateMergePair(key, toAdd));
					mergeTable.Remove(toAdd);
				}
			}
			
			return atomsToMerge;
		}

		/// <summary>
		/// Convenience method to add a merge pair to a Hashtable which may be not consistent, meaning that one key 
		/// may point to multiple values.
		/// </summary>
		/// <param name="mergeTable">The hashtable to contain the pair.</param>
		/// <param name="atom1">Atom 1.</param>
		/// <param name="atom2">Atom 2.</param>
		private static void AddPairToMergeTable(Hashtable mergeTable, AbstractAtomBaseData atom1, AbstractAtomBaseData atom2)
		{
			AddEntryToMergeTable(mergeTable, atom1, atom2);
			AddEntryToMergeTable(mergeTable, atom2, atom1);
		}

		/// <summary>
		/// Convenience method to add an entry to a Hashtable which may be not consistent, meaning that one key 
		/// may point to multiple values.
		/// </summary>
		/// <param name="mergeTable">The hashtable to contain the pair.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		private static void AddEntryToMergeTable(Hashtable mergeTable, AbstractAtomBaseData key, AbstractAtomBaseData value)
		{
			if (mergeTable.ContainsKey(key))
			{
				ArrayList values = (ArrayList) mergeTable[key];
				values.Add(value);
			}
			else
			{
				ArrayList values = new ArrayList();
				values.Add(value);
				mergeTable.Add(key, values);
			}
		}

		/// <summary>
		/// Convenience method to create a usable AtomMergePair, depending on their roles.
		/// </summary>
		private static AtomMergePair CreateMergePair(AbstractAtomBaseData atom1, AbstractAtomBaseData atom2)
		{
			// Change emerge direction so that pse atoms are not discared from the sketch,
			// i.e. atom2 (the gross atom) will disappear, atom1 is of type AtomTypes_Pse
			if (atom1.AtomType == AtomTypes.PSEAtom)
				return new AtomMergePair(atom1, atom2);
			else
				return new AtomMergePair(atom2, atom1);
		}

		#endregion
	}
}
