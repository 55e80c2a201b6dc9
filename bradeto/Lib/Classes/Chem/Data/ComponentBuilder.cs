/// Class ComponentBuilder

using System.Collections;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Chem.Data.SGroups;
using bradeto.Lib.Classes.Collections;

namespace bradeto.Lib.Classes.Chem.Data
{
    /// <summary>
    /// Builds independed components from a source molfile.
    /// </summary>
    public class ComponentBuilder
    {
        /// <summary>
        /// Working copy cloned at the start of each split; every lookup of atoms, bonds and sgroups
        /// during a split goes through it, and Initialize reads its ids, so it must be set before
        /// Initialize runs.
        /// </summary>
        private MolFile sourceMolFile;

        /// <summary>
        /// Maps a component mass to an ArrayList of the MolFile components with that mass, kept in
        /// descending mass order by DoubleGreaterCompare, so flat index 0 in GetComponent is a
        /// heaviest component.
        /// </summary>
        private SortedList components;
        /// <summary>
        /// Keyed by atom id with a bool flag that turns true once the atom is placed in a
        /// component; the bond and sgroup tables work the same way by their ids.
        /// </summary>
        private Hashtable atomAssigned;
        private Hashtable bondAssigned;
        private Hashtable sgroupAssigned;

		/// <summary>
		/// Splits the given molFile into independed components.
		/// </summary>
		/// <param name="source">The source MolFile.</param>
		public void SplitComponents(MolFile source)
		{
			sourceMolFile = (MolFile) source.Clone();
			Initialize();
			// Each pass starts a new component at an atom still unassigned, and the traversal
			// marks everything it reaches, so the loop ends once every atom flag is true and each
			// atom lands in one component.
			for (Atom atom = GetFirstUnassignedAtom(); atom != null; atom = GetFirstUnassignedAtom())
			{
		        MolFile molFile = new MolFile();
				TransferData(molFile);
				AddAtomToConTable(molFile, atom);
				// Components of equal mass share one list, e.g. two separate waters of mass 18.0
				// end up together under the key 18.0.
				double mass = molFile.conTable.Mass;
				if (components.Contains(mass))
				{
					ArrayList al = (ArrayList) components[mass];
					al.Add(molFile);
				}
				else
				{
					ArrayList al = new ArrayList();
					al.Add(molFile);
					components.Add(mass, al);
				}
			}
		}

		/// <summary>
		/// Splits the given molFile into independed components. 
		/// </summary>
		/// <param name="source">The source MolFile.</param>
		public void SplitPureComponents(MolFile source)
		{
			sourceMolFile = (MolFile) source.Clone();
			Initialize();
			for (Atom atom = GetFirstUnassignedAtom(); atom != null; atom = GetFirstUnassignedAtom())
			{
				MolFile molFile = new MolFile();
				TransferData(molFile);
				// Unlike AddAtomToConTable, this traversal neither marks sgroups as assigned nor
				// follows sgroup membership to further atoms, so an sgroup touching several
				// components is added to each of them.
				AddAtomToConTablePure(molFile, atom);
				double mass = molFile.conTable.Mass;
				if (components.Contains(mass))
				{
					ArrayList al = (ArrayList) components[mass];
					al.Add(molFile);
				}
				else
				{
					ArrayList al = new ArrayList();
					al.Add(molFile);
					components.Add(mass, al);
				}
			}
			SortOutMultipleGroups();
		}

        /// <summary>
		/// Gets the total number of components.
        /// </summary>
        public int ComponentCount
        {
            get
            {
				// Sums the list sizes, since one mass key can hold several components.
				int count = 0;
                foreach (ArrayList list in components.Values)
                {
                    count += list.Count;
                }
                return count;
            }
        }
		
        /// <summary>
        /// Gets a component MolFile.
        /// </summary>
        /// <param name="index">Index of the wanted component.</param>
        /// <returns>A MolFile instance with the wanted component.</returns>
        public MolFile GetComponent(int index)
        {
			int listIndex = 0;
			foreach (ArrayList list in components.Values)
			{
				// The flat index walks the lists in mass order; e.g. with lists of sizes 2 and 3,
				// index 3 skips the first list (listIndex becomes 2), then 2 + 3 > 3 selects
				// element 1 of the second list. An index past the end returns null.
				if (listIndex + list.Count > index)
				{
					return (MolFile) list[index - listIndex];
				}
				listIndex += list.Count;
			}
			return null;
		}

		/// <summary>
		/// Removes a component MolFile.
		/// </summary>
		/// <param name="index">Index of the wanted component.</param>
		public void RemoveComponent(int index)
		{
			int listIndex = 0;
			// Each branch returns right after changing components, so the enumeration is never
			// resumed after the change.
			foreach (DictionaryEntry de in components)
			{
				ArrayList list = (ArrayList) de.Value;
				if (listIndex + list.Count > index)
				{
					// A list of one entry is removed with its mass key, so no empty list stays
					// behind.
					if (list.Count == 1)
					{
						components.Remove(de.Key);
						return;
					}
					else
					{
						list.RemoveAt(index - listIndex);
						return;
					}
				}
				listIndex += list.Count;
			}
		}

		/// <summary>
		/// Merges the components into one MolFile. Transfers the chiral property.
		/// </summary>
		/// <returns>The merged MolFile</returns>
		public MolFile BuildComponents()
		{
			// Returned unchanged when there are no components.
			MolFile result = new MolFile();
            bool first = true;
            foreach (ArrayList list in components.Values)
			{
				foreach (MolFile mf in list)
				{
					if (first) 
					{ 
						// The first component in mass order is cloned and supplies the header data
						// and chiral flag; later components only contribute their connection
						// tables.
						result = (MolFile) mf.Clone();
						first = false;
					}
					else
					{
						result.conTable.AddConTable(mf.conTable);
					}
				}
			}			
            return result;
		}

		private void Initialize()
		{
			components = new SortedList(new DoubleGreaterCompare());

			atomAssigned = new Hashtable();
			foreach (int atomID in sourceMolFile.conTable.atoms.Keys)
			{
				atomAssigned.Add(atomID, false);
			}
			
			bondAssigned = new Hashtable();
			foreach (int bondID in sourceMolFile.conTable.bonds.Keys)
			{
				bondAssigned.Add(bondID, false);
			}

			sgroupAssigned = new Hashtable();
			foreach (int sgroupID in sourceMolFile.conTable.sgroups.Keys)
			{
				sgroupAssigned.Add(sgroupID, false);
			}
		}

		private Atom GetFirstUnassignedAtom()
		{
			// Returns the atom of the first false flag in Hashtable enumeration order, which need
			// not be id order; null ends the split loops.
			foreach (DictionaryEntry de in atomAssigned)
			{
				if (!(bool) de.Value)
				{
					return (Atom) sourceMolFile.conTable.atoms[(int) de.Key];
				}
			}
			return null;
		}

		private void TransferData(MolFile molFile)
		{
			// Every component receives the source header fields; the date is cloned, the other
			// fields are assigned directly.
			molFile.date = (MolRxnFileDate) sourceMolFile.date.Clone();
			molFile.energy = sourceMolFile.energy;
			molFile.scalingFactor1 = sourceMolFile.scalingFactor1;
			molFile.scalingFactor2 = sourceMolFile.scalingFactor2;
			molFile.comment = sourceMolFile.comment;
			molFile.dimensionalCode = sourceMolFile.dimensionalCode;
			molFile.initials = sourceMolFile.initials;
			molFile.programName = sourceMolFile.programName;
			molFile.registryNumber = sourceMolFile.registryNumber;
			molFile.conTable.chiral = sourceMolFile.conTable.chiral;
		}

		private void AddAtomToConTable(MolFile molFile, Atom atom)
		{
			// This guard also ends recursion around rings back to an atom that has already been
			// placed.
			if ((bool) atomAssigned[atom.id])
			{
				return;
			}
			// The atom is marked before its neighbours are visited, so a path leading back to it
			// stops at the guard.
			molFile.conTable.atoms.Add(atom.id, atom);
			atomAssigned[atom.id] = true;

			foreach(Atom.Connection con in atom.connectedAtoms)
			{
				// A bond is added only once, by whichever of its two atoms is visited first.
				if (!(bool) bondAssigned[con.bondID])
				{
					Bond b = (Bond) sourceMolFile.conTable.bonds[con.bondID];
					molFile.conTable.bonds.Add(b.id, b);
					bondAssigned[con.bondID] = true;
				}
				if (!(bool) atomAssigned[con.atomID])
				{
					AddAtomToConTable(molFile, (Atom) sourceMolFile.conTable.atoms[con.atomID]);
				}
			}

			foreach (SGroup sgroup in sourceMolFile.conTable.sgroups.Values)
			{
				// An sgroup pulls all its atoms into this component even when they are not bonded
				// to it, and is marked so it is added only once overall.
				if (!(bool) sgroupAssigned[sgroup.id] && sgroup.atoms.Contains(atom.id))
				{
					molFile.conTable.sgroups.Add(sgroup.id, sgroup);
					sgroupAssigned[sgroup.id] = true;
					foreach (int id in sgroup.atoms)
					{
						Atom a = (Atom) sourceMolFile.conTable.atoms[id];
						AddAtomToConTable(molFile, a);
					}
				}
			}
		}

		private void AddAtomToConTablePure(MolFile molFile, Atom atom)
		{
			if ((bool) atomAssigned[atom.id])
			{
				return;
			}
			molFile.conTable.atoms.Add(atom.id, atom);
			atomAssigned[atom.id] = true;

			foreach(Atom.Connection con in atom.connectedAtoms)
			{
				if (!(bool) bondAssigned[con.bondID])
				{
					Bond b = (Bond) sourceMolFile.conTable.bonds[con.bondID];
					molFile.conTable.bonds.Add(b.id, b);
					bondAssigned[b.id] = true;
				}
				if (!(bool) atomAssigned[con.atomID])
				{
					AddAtomToConTablePure(molFile, (Atom) sourceMolFile.conTable.atoms[con.atomID]);
				}
			}

			foreach (SGroup sgroup in sourceMolFile.conTable.sgroups.Values)
			{
				// The check against this component's own sgroups prevents duplicates within it,
				// while the global sgroup flags stay untouched.
				if (sgroup.atoms.Contains(atom.id) && (!molFile.conTable.sgroups.Contains(sgroup.id)))
				{
                    molFile.conTable.sgroups.Add(sgroup.id, sgroup);
				}
			}
		}

		private void SortOutMultipleGroups()
		{
			SortedList sl = new SortedList(new DoubleGreaterCompare());
			foreach (ArrayList list in components.Values)
			{
				foreach (MolFile molFile in list)
				{
					// Collects the MultipleSGroups that share no atom with this component, for
					// removal.
					IntCollection ic = new IntCollection();
					foreach (SGroup sgroup in molFile.conTable.sgroups.Values)
					{
						if (sgroup is MultipleSGroup)
						{
							MultipleSGroup mpg = (MultipleSGroup) sgroup;
							bool mp = true;
							foreach (Atom atom in molFile.conTable.atoms.Values)
							{
								if (mpg.atoms.Contains(atom.id))
								{
									mp = false;
									break;
								}
							}
							if (mp)
							{
								ic.Add(sgroup.id);
							}
						}
					}
					// Removal is deferred until the enumeration over the sgroups has finished.
					foreach (int i in ic)
					{
						if (molFile.conTable.sgroups.Contains(i))
						{
							molFile.conTable.sgroups.Remove(i);
						}
					}
					// The mass is recomputed after the removals, and components are regrouped into
					// a fresh sorted list that replaces the old one.
					double mass = molFile.conTable.Mass;
					if (sl.Contains(mass))
					{
						ArrayList al = (ArrayList) sl[mass];
						al.Add(molFile);
					}
					else
					{
						ArrayList al = new ArrayList();
						al.Add(molFile);
						sl.Add(mass, al);
					}
				}
			}
			components = sl;
		}

        /// <summary>
        /// Implements a comparer for double values.
        /// </summary>
        private class DoubleGreaterCompare : IComparer
        {
            /// <summary>
            /// Implementation of the Compare method from the IComparer interface.
            /// </summary>
            /// <param name="x">Object 1</param>
            /// <param name="y">Object 2</param>
            /// <returns>1 if x &lt; y, 0 if both are equal, -1 if x &gt; y.</returns>
            public int Compare(object x, object y)
            {
                // The casts assume double keys, which holds for the conTable.Mass values added
                // here; the reversed results give descending order, e.g. Compare(3.0, 1.0) returns
                // -1, so 3.0 sorts first.
                double d1 = (double) x;
                double d2 = (double) y;
                if (d1 < d2)
                {
                    return 1;
                }
                else if (d2 < d1)
                {
                    return -1;
                }
                // Equal masses compare as 0, so the SortedList sees them as one key, which is why
                // same-mass components share an ArrayList.
                return 0;
            }
        }
    }
}
