/*
 * Assembles a ConTable step by step, handing out sequential IDs that start at 1 for atoms, bonds
 * and SGroups. Each object is stamped with its ID and stored under that key. Adding SGroups also
 * builds a Node tree over the table and lets it duplicate multiple-group contents. The ID counters
 * are passed by reference, so the objects it creates continue the same numbering.
 */
using System.Collections;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Chem.Data.Extensions;
using bradeto.Lib.Classes.Chem.Data.SGroups;

namespace bradeto.Lib.Classes.Chem.Data.Builders
{
	public class ConTableBuilder
	{
		private ConTable conTable = new ConTable();
		private int nextAtomID = 1;
		private int nextBondID = 1;
		private int nextSGroupID = 1;

		public ConTableBuilder() {}

		public ConTable ConTable
		{
			get 
			{
				// Connected-atom data is recomputed on every read, so the returned table reflects
				// every atom and bond added so far.
				conTable.SetConnectedAtoms();
				return conTable;
			}
		}

		public int AddAtom(Atom atom)
		{
			int ret;
			ret = nextAtomID ++;
			atom.id = ret;
			conTable.atoms.Add(ret, atom);
			return ret;
		}

		public int AddBond(Bond bond, int firstAtomID, int secondAtomID)
		{
			int ret;
			ret = nextBondID ++;
			bond.id = ret;
			bond.firstAtom = firstAtomID;
			bond.secondAtom = secondAtomID;
			conTable.bonds.Add(ret, bond);
			return ret;
		}

		public void AddSGroups(IEnumerable sgroups)
		{
			foreach (SGroup sgroup in sgroups)
			{
				int id;
				id = nextSGroupID ++;
				sgroup.id = id;
				conTable.sgroups.Add(id, sgroup);
			}

			Node tree;
			tree = Node.BuildTree(conTable);
			// Runs after each batch of SGroups and rebuilds the tree from the whole table each
			// time.
			tree.DuplicateMultipleGroupContents(ref nextAtomID, ref nextBondID, ref nextSGroupID);
		}

		public void AddExtBond(ExtBond extBond)
		{
			conTable.extbonds.Add(extBond);
		}

		public void AddExtDelocalized(ExtDelocalized extDelocalized)
		{
			conTable.extdelocalizeds.Add(extDelocalized);
		}
	}
}
