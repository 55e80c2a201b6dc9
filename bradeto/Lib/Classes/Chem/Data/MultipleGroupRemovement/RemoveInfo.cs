/*
 * Works out, without changing the table, which atoms, bonds and SGroups to delete for the multiple
 * SGroups of a ConTable, and which crossing bonds need new end atoms. GetRemoveInfo builds a Node
 * tree and walks it twice. The first pass recursively marks each group's non-parent atoms, the
 * non-crossing bonds touching them, and SGroups matched by IsSubset. The second pass, run once the
 * deletion sets are complete, takes crossing bonds that touch a deleted atom and moves each
 * deleted end to the nearest surviving atom. The Hashtables act as sets keyed by ID with null
 * values.
 */
using System;
using System.Collections;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Chem.Data.SGroups;
using bradeto.Lib.Classes.Math;

namespace bradeto.Lib.Classes.Chem.Data.MultipleGroupRemovement
{
	public class RemoveInfo
	{
		private Hashtable delAtomIDs = new Hashtable();
		private Hashtable delBondIDs = new Hashtable();
		private Hashtable delSGroupIDs = new Hashtable();
		/// <summary>
		/// Maps a bond ID to its BondReconnectInfo.
		/// </summary>
		private Hashtable reconnectBonds = new Hashtable();

		private RemoveInfo() {}

		public ICollection AtomIDsToDelete
		{
			get
			{
				return delAtomIDs.Keys;
			}
		}
		public bool IsAtomDeleted(int atomID)
		{
			return delAtomIDs.ContainsKey(atomID);
		}
		public ICollection BondIDsToDelete
		{
			get
			{
				return delBondIDs.Keys;
			}
		}
		public bool IsBondDeleted(int bondID)
		{
			return delBondIDs.ContainsKey(bondID);
		}
		public ICollection SGroupIDsToDelete
		{
			get
			{
				return delSGroupIDs.Keys;
			}
		}
		public bool IsSGroupDeleted(int sgroupID)
		{
			return delSGroupIDs.ContainsKey(sgroupID);
		}
		public ICollection ReconnectBondIDs
		{
			get
			{
				return reconnectBonds.Keys;
			}
		}
		public bool IsBondReconnected(int bondID)
		{
			return reconnectBonds.ContainsKey(bondID);
		}
		public BondReconnectInfo GetReconnectInfo(int bondID)
		{
			return (BondReconnectInfo) reconnectBonds[bondID];
		}

		public static RemoveInfo GetRemoveInfo(ConTable conTable)
		{
			RemoveInfo ret;
			ret = new RemoveInfo();

			Node tree;
			tree = Node.BuildTree(conTable);
			foreach (Node childNode in tree.Children)
			{
				ret.ProcessNode(conTable, childNode);
			}

			Hashtable existingAtoms;
			// Surviving atoms are gathered only after the first pass has finished for all groups,
			// so a replacement atom is never one deleted by any group.
			existingAtoms = ret.GetExistingAtoms(conTable);
			foreach (Node childNode in tree.Children)
			{
				ret.ProcessReconnectNode(conTable, childNode, ret.delAtomIDs, existingAtoms); 
			}

			return ret;
		}

		void ProcessNode(ConTable conTable, Node node)
		{
			Hashtable par;
			par = GetParentAtoms(node.Group);
			Hashtable np;
			// np holds the group's atoms minus its parent atoms; these are the atoms marked for
			// deletion.
			np = GetNonParentAtoms(node.Group);

			foreach (int atomID in np.Keys)
			{
				if (!delAtomIDs.ContainsKey(atomID))
				{
					delAtomIDs.Add(atomID, null);
				}
			}

			{
				ICollection bondIDs;
				bondIDs = conTable.BondIDs;
				foreach (int bondID in bondIDs)
				{
					Bond bond;
					bond = conTable.GetBond(bondID);
					// A bond touching a deleted atom is deleted unless it is one of this group's
					// crossing bonds; crossing bonds are kept for reconnection in the second pass.
					if (np.ContainsKey(bond.FirstAtom) || np.ContainsKey(bond.SecondAtom))
					{
						if (!IsCrossingBond(bond.ID, node.Group))
						{
							if (!delBondIDs.ContainsKey(bond.ID))
							{
								delBondIDs.Add(bond.ID, null);
							}
						}
					}
				}
			}

			ArrayList indices;
			indices = new ArrayList(np.Keys);
			indices.Sort();

			{
				ICollection sgroupIDs;
				sgroupIDs = conTable.SGroupIDs;
				foreach (int sgroupID in sgroupIDs)
				{
					SGroup sg;
					sg = conTable.GetSGroup(sgroupID);
					ICollection atoms;
					atoms = GetAtomCollection(sg);
					// IsSubset is given the SGroup's atoms, which are only the parent atoms for a
					// multiple SGroup, and the sorted deleted atoms; a true result marks the
					// SGroup for deletion.
					if (MathRoutines.IsSubset(atoms, indices))
					{
						if (!delSGroupIDs.ContainsKey(sg.ID))
						{
							delSGroupIDs.Add(sg.ID, null);
						}
					}
				}
			}
			
			// Nested groups are processed after their parent and add to the same sets.
			foreach (Node childNode in node.Children)
			{
				ProcessNode(conTable, childNode);
			}
		}

		void ProcessReconnectNode(ConTable conTable, Node node, Hashtable deletedAtoms, Hashtable existingAtoms)
		{
			// Crossing bonds of a group that was itself marked for deletion are not reconnected,
			// but its children are still visited.
			if (!IsSGroupDeleted(node.Group.ID))
			{
				for (int i = 0; i < node.Group.CrossingBondCount; i ++)
				{
					int bondID;
					bondID = node.Group.GetCrossingBond(i);
					Bond bond;
					bond = conTable.GetBond(bondID);
					if (deletedAtoms.ContainsKey(bond.FirstAtom) || deletedAtoms.ContainsKey(bond.SecondAtom))
					{
						int newFirstAtomID, newSecondAtomID;
						// Each end is replaced on its own: for a bond from deleted atom 7 to kept
						// atom 3, only the first end moves, to the surviving atom nearest atom 7.
						newFirstAtomID = deletedAtoms.ContainsKey(bond.FirstAtom) ? GetAlternateAtom(conTable, bond.FirstAtom, existingAtoms) : bond.FirstAtom;
						newSecondAtomID = deletedAtoms.ContainsKey(bond.SecondAtom) ? GetAlternateAtom(conTable, bond.SecondAtom, existingAtoms) : bond.SecondAtom;

						BondReconnectInfo info;
						info = new BondReconnectInfo(bondID, newFirstAtomID, newSecondAtomID);
						// Hashtable.Add throws on a duplicate key, so each bond ID can be recorded
						// here only once.
						reconnectBonds.Add(bondID, info);
					}
				}
			}
			foreach (Node childNode in node.Children)
			{
				ProcessReconnectNode(conTable, childNode, deletedAtoms, existingAtoms);
			}
		}

		Hashtable GetParentAtoms(MultipleSGroup mg)
		{
			Hashtable par;
			par = new Hashtable();

			for (int i = 0; i < mg.ParentAtomCount; i ++)
			{
				par.Add(mg.GetParentAtom(i), null);
			}

			return par;
		}

		Hashtable GetNonParentAtoms(MultipleSGroup mg)
		{
			Hashtable np;
			np = new Hashtable();

			for (int i = 0; i < mg.AtomCount; i ++)
			{
				np.Add(mg.GetAtom(i), null);
			}
			for (int i = 0; i < mg.ParentAtomCount; i ++)
			{
				np.Remove(mg.GetParentAtom(i));
			}

			return np;
		}

		bool IsCrossingBond(int bondID, MultipleSGroup mg)
		{
			for (int i = 0; i < mg.CrossingBondCount; i ++)
			{
				if (mg.GetCrossingBond(i) == bondID)
				{
					return true;
				}
			}

			return false;
		}

		ICollection GetAtomCollection(SGroup sgroup)
		{
			ArrayList ret;
			ret = new ArrayList();
			// A multiple SGroup is represented only by its parent atoms; any other SGroup
			// contributes all of its atoms.
			if (sgroup is MultipleSGroup)
			{
				MultipleSGroup mg;
				mg = (MultipleSGroup) sgroup;
				for (int i = 0; i < mg.ParentAtomCount; i ++)
				{
					ret.Add(mg.GetParentAtom(i));
				}
			}
			else
			{
				for (int i = 0; i < sgroup.AtomCount; i ++)
				{
					ret.Add(sgroup.GetAtom(i));
				}
			}

			ret.Sort();
			return ret;
		}

		/// <summary>
		/// The parentAtoms argument receives the surviving atoms. A linear scan keeps the one whose
		/// position is closest to the replaced atom. Ties keep the first found, and an empty set
		/// yields -1.
		/// </summary>
		int GetAlternateAtom(ConTable conTable, int toReplaceID, Hashtable parentAtoms)
		{
			int ret;
			ret = -1;
			double minDist;
			minDist = double.MaxValue;

			Atoms.Atom dest;
			dest = conTable.GetAtom(toReplaceID);
			foreach (int parentAtomID in parentAtoms.Keys)
			{
				Atoms.Atom src;
				src = conTable.GetAtom(parentAtomID);
				double dist;
				dist = (src.Position - dest.Position).Length;
				if (dist < minDist)
				{
					minDist = dist;
					ret = parentAtomID;
				}
			}

			return ret;
		}

		Hashtable GetExistingAtoms(ConTable conTable)
		{
			Hashtable ret;
			ret = new Hashtable();

			ICollection atomIDs;
			atomIDs = conTable.AtomIDs;
			foreach (int atomID in atomIDs)
			{
				if (!delAtomIDs.ContainsKey(atomID))
				{
					ret.Add(atomID, null);
				}
			}

			return ret;
		}
	}

	/// <summary>
	/// Fixed record of a crossing bond's new end atoms; an end whose atom was not deleted keeps its
	/// original atom ID.
	/// </summary>
	public class BondReconnectInfo
	{
	
		private int bondID;
		private int newFirstAtomID;
		private int newSecondAtomID;

		internal BondReconnectInfo(int bondID, int newFirstAtomID, int newSecondAtomID)
		{
			this.bondID = bondID;
			this.newFirstAtomID = newFirstAtomID;
			this.newSecondAtomID = newSecondAtomID;
		}

		public int BondID
		{
			get
			{
				return bondID;
			}
		}

		public int NewFirstAtomID
		{
			get
			{
				return newFirstAtomID;
			}
		}

		public int NewSecondAtomID
		{
			get
			{
				return newSecondAtomID;
			}
		}
	}
}
