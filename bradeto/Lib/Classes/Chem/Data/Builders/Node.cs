namespace bradeto.Lib.Classes.Chem.Data.Builders
{
	using System;
	using System.Collections;
	using bradeto.Lib.Classes.Chem.Data.SGroups;
	using bradeto.Lib.Classes.Math;
	using bradeto.Lib.Classes.Math.Math2D;


	/// <summary>Represents a contained component of a connection table. This class is required for contained sgroups.</summary>
	internal class Node 
	{
		#region Variables

		/// <summary>Hashtable containing the IDs of contained atoms.</summary>
		/// <remarks>As keys the atoms IDs are used. Values are null.</remarks>
		private Hashtable containedAtoms = new Hashtable();
		/// <summary>ArrayList containing the IDs of contained atoms.</summary>
		private ArrayList sortedAtoms = new ArrayList();
		/// <summary>Hashtable containing the IDs of contained bonds.</summary>
		/// <remarks>As keys the bond IDs are used. Values are null.</remarks>
		private Hashtable containedBonds = new Hashtable();
		/// <summary>ArrayList containing the IDs of contained sgroups.</summary>
		private ArrayList containedSGroups = new ArrayList();
		/// <summary>ArrayList containing all bonds leading outside the sgroup.</summary>
		private ArrayList crossingBonds = new ArrayList();
		/// <summary>Connection table containing the component.</summary>
		private ConTable conTable;
		/// <summary>ArrayList containing the child components.</summary>
		private ArrayList children = new ArrayList();
		/// <summary>The ID of the sgroup of this component. A value of -1 indicates that the component contains the whole connection table.</summary>
		private int sgroupID;
		#endregion

		#region Class routines

		/// <summary>Builds a Node structure out of the topological information of containment.</summary>
		/// <param name="conTable">Connection table to be anlysed</param>
		/// <returns>Root Node node of containment structure</returns>
		public static Node BuildTree(ConTable conTable)
		{
			// A copy of the IDs forms the pool Build distributes, so the connection table's own
			// collection is not touched.
			ArrayList groups = new ArrayList(conTable.SGroupIDs);
			// The root uses -1 and holds every atom and bond of the table.
			Node rootNode = new Node(conTable, -1); 
			rootNode.Build(groups);
			// Must run after Build, because it walks the finished children lists.
			rootNode.SetContainedSGroups();
			return rootNode;
		}
		#endregion

		#region Properties

		/// <summary>Returns the sgroup object of this node</summary>
		private SGroup SGroup
		{
			get
			{
				// Only valid for an sgroupID other than -1, since the root has no sgroup of its
				// own.
				return (SGroup) conTable.sgroups[sgroupID];
			}
		}
		#endregion

		#region Constructors

		/// <summary>Creates a new Node object. </summary>
		/// <param name="conTable">Connection table</param>
		/// <param name="sgroupID">ID of sgroup, -1 for the whole connection table.</param>
		private Node(ConTable conTable, int sgroupID)
		{
			this.conTable = conTable;
			this.sgroupID = sgroupID;

			// Contained atoms must be set first: SetCrossingBonds uses them to tell the inside
			// end, and SetContainedBonds uses them to keep only bonds with both ends inside.
			if (sgroupID != -1)
			{
				SetContainedAtoms();
				SetCrossingBonds();
				SetContainedBonds();
			}

				// In this case, the node is the whole structure.
			else 
			{
				foreach (int atomID in conTable.AtomIDs)
				{
					containedAtoms.Add(atomID, null);
				}
				sortedAtoms = new ArrayList(containedAtoms.Keys);
				sortedAtoms.Sort();

				foreach (int bondID in conTable.BondIDs)
				{
					containedBonds.Add(bondID, null);
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>Sets all atoms contained in this sgroup</summary>
		private void SetContainedAtoms()
		{
			SGroup sgroup = SGroup;
			for (int i = 0; i < sgroup.AtomCount; i++)
			{
				// Hashtable.Add throws ArgumentException if the sgroup lists an atom twice.
				containedAtoms.Add(sgroup.GetAtom(i), null);
			}
			sortedAtoms = new ArrayList(containedAtoms.Keys);
			sortedAtoms.Sort();
		}

		/// <summary>Sets all bonds leading outside the sgroup</summary>
		private void SetCrossingBonds()
		{
			SGroup sgroup = SGroup;
			for (int i = 0; i < sgroup.CrossingBondCount; i++)
			{
				int bondID = sgroup.GetCrossingBond(i);
				Bonds.Bond bond = conTable.GetBond(bondID);
				// The end found in containedAtoms becomes the inside atom. If the first atom is
				// not contained, the second is taken as inside without checking.
				if (containedAtoms.Contains(bond.FirstAtom))
				{	
					crossingBonds.Add(new CrossingBond(bondID, bond.FirstAtom, bond.SecondAtom));
				}
				else
				{
					crossingBonds.Add(new CrossingBond(bondID, bond.SecondAtom, bond.FirstAtom));
				}
			}
		}

		/// <summary>Assigns bonds to components</summary>
		private void SetContainedBonds()
		{
			foreach (int bondID in conTable.BondIDs)
			{
				Bonds.Bond bond = conTable.GetBond(bondID);
				// Crossing bonds have one end outside and are therefore left out here.
				if (containedAtoms.ContainsKey(bond.FirstAtom) && containedAtoms.ContainsKey(bond.SecondAtom))
				{
					containedBonds.Add(bondID, null);
				}
			}
		}

		/// <summary>Builds a list of all sgroup IDs that are either belong to this sgroup or to a sub-sgroup. Stores the list for each node.</summary>
		private ArrayList SetContainedSGroups()
		{
			// Post-order: each node stores the IDs of all its descendants but not its own. The
			// returned list adds the node's own ID for the parent, so the root's -1 ends up only
			// in the discarded return value.
			ArrayList containedIDs = new ArrayList();
			foreach (Node child in children)
			{
				containedIDs.AddRange(child.SetContainedSGroups());
			}
			containedSGroups = new ArrayList(containedIDs);
			containedIDs.Add(sgroupID);
			return containedIDs;
		}

		/// <summary>Builds the tree structure of containment out of a sgroup pool.</summary>
		/// <param name="groupPool">Pool of ungrouped sgroup IDs.</param>
		private void Build(ArrayList groupPool)
		{
			// Groups are assigned one level at a time. A pool ID inside this node becomes a direct
			// child unless it lies inside an existing child, and everything else goes to
			// currentList for the children to sort further. Example: with A containing B, if B
			// comes first it becomes a child. When A arrives, B moves to currentList, A becomes
			// the child, and A.Build adopts B.
			children = new ArrayList();
			ArrayList currentList = new ArrayList();

			// Go through all groups in pool.
			foreach(int subSGroupID in groupPool)
			{
				// Check whether group is a subgroup of a group already assigned to a subnode.
				bool addToCurrentList = false;
				foreach(Node childNode in children)
				{
					// At the root IsSubset(x, -1) is true, so only this child test decides there.
					if (IsSubset(subSGroupID, childNode.sgroupID))
					{
						addToCurrentList = true;
						break;
					}
				}
				if (addToCurrentList)
				{
					currentList.Add(subSGroupID);
					continue;
				}
				SGroup subGroup = conTable.GetSGroup(subSGroupID);
				// Test whether group is a subgroup of current node group.
				if (IsSubset(subSGroupID, sgroupID))
				{
						// Get all current subnode groups that are now subgroups of the new found group
					ArrayList containedChildren = new ArrayList();
					foreach(Node childNode in children)
					{
						if (IsSubset(childNode.sgroupID, subSGroupID))
						{
							containedChildren.Add(childNode);
						}
					}
						// Remove those subnode groups from the current list of subnodes.
					foreach(Node node in containedChildren)
					{
						children.Remove(node);
						currentList.Add(node.sgroupID);
					}

						// Create new subnode
					children.Add(new Node(conTable, subSGroupID));
				}
				else
				{
					currentList.Add(subSGroupID);
				}
			}

			// Go through all subnodes and build their trees.
			foreach(Node child in children)
			{
				// Every child gets the whole currentList and keeps only the IDs that lie inside
				// it.
				child.Build(currentList);
			}
		}

		/// <summary>Tests whether a sub sgroup is part of an sgroup.</summary>
		/// <param name="subSGroupID">ID of sub group.</param>
		/// <param name="sgroupID">ID of sgroup. A value of -1 indicates that the connection table.</param>
		/// <returns>true if subSGroupID identifies a subgroup of the sgroup otherwise false</returns>
		private bool IsSubset(int subSGroupID, int sgroupID)
		{
			// if the node distinguished by sgroupID represents the whole structure then return true.
			if (sgroupID == -1)
			{
				return true;
			}
			SGroup subSGroup = conTable.GetSGroup(subSGroupID);
			SGroup sgroup = conTable.GetSGroup(sgroupID);

			// Compared by atom IDs only. A strict subset is inside and a non-subset is not. Equal
			// sets need the bracket test below when both groups are bracketed; otherwise they
			// count as nested in either direction.
			ICollection atoms1 = GetAtomCollection(subSGroup);
			ICollection atoms2 = GetAtomCollection(sgroup);

				// if subSGroupID is not subset of sgroupID then subSGroup is not a subgroup of sgroup
			if (!MathRoutines.IsSubset(atoms1,atoms2))
			{
				return false;
			}
				// if sgroupID is not a subset of subSGroupID then return true
			if (!MathRoutines.IsSubset(atoms2, atoms1))
			{
				return true;
			}
				// If both sgroups are bracketes take care that group share a common bracket.
			if (!(sgroup is BracketedSGroup) || !(subSGroup is BracketedSGroup)) 
			{
				return true;
			}

			// Equal atom sets with both groups bracketed: the sub group is inside when a point of
			// its first bracket lies between the two brackets of the outer group. This requires
			// the outer group to have at least two bracket positions.
			BracketedSGroup bGroup = (BracketedSGroup)sgroup;
			BracketedSGroup bSubGroup = (BracketedSGroup)subSGroup;

				// Build 2D representation of bracket group(s).
			Point pointA1 = new Point((bGroup.GetBracketPosition(0).Position1).X, bGroup.GetBracketPosition(0).Position1.Y);
			Point pointA2 = new Point((bGroup.GetBracketPosition(0).Position2).X, bGroup.GetBracketPosition(0).Position2.Y);
			Point pointB1 = new Point((bGroup.GetBracketPosition(1).Position1).X, bGroup.GetBracketPosition(1).Position1.Y);
			Point pointB2 = new Point((bGroup.GetBracketPosition(1).Position2).X, bGroup.GetBracketPosition(1).Position2.Y);
			
				// iff A1 is not upper point
			if (pointA1.Y > pointA2.Y)
			{
					// swap Y values
				Point tmp = pointA1;
				pointA1 = pointA2;
				pointA2 = tmp;
			}
				// same with other bracket
			if (pointB1.Y > pointB2.Y)
			{
				Point tmp = pointB1;
				pointB1 = pointB2;
				pointB2 = tmp;
			}
			// Both bracket lines now run from smaller to larger Y, so their side tests are
			// comparable however the end points were stored.
			Line lineA = new Line(pointA1, pointA2);
			Line lineB = new Line(pointB1, pointB2);

			// Only the first end point of the sub group's first bracket is tested.
			Point subBracket = new Point ((bSubGroup.GetBracketPosition(0).Position1).X, bSubGroup.GetBracketPosition(0).Position1.Y);

			/* Decice whether the other p point is on the same side as a point of the outer bracket.
			 */
			Vector vectorA = new Vector(pointA1, subBracket);
			Vector vectorB = new Vector(pointB1, subBracket);

			// The comparisons are reversed for A and B. The results agree when the angle to A
			// exceeds π while the angle to B is below it, or when neither holds.
			bool bracketALeft = lineA.V.AngleTo(vectorA) > Math.PI;
			bool bracketBLeft = lineB.V.AngleTo(vectorB) < Math.PI;
		
			return (bracketALeft == bracketBLeft);
		}

		private ICollection GetAtomCollection(SGroup sgroup)
		{
			ArrayList atoms = new ArrayList();
			for (int i = 0; i < sgroup.AtomCount; i++) 
			{
				atoms.Add(sgroup.GetAtom(i));
			}
			// Returned sorted ascending by atom ID.
			atoms.Sort();
			return atoms;
		}

		/// <summary>Goes recursively through all sgroup components and duplicates all multiple sgroups.</summary>
		public void DuplicateMultipleGroupContents(ref int nextAtomID, ref int nextBondID, ref int nextSGroupID)
		{
			// The root itself is never duplicated. The ref counters give every copy the next ID
			// from one sequence shared across the whole tree.
			foreach (Node child in children)
			{
				child.DuplicateMultipleGroupContentsRecursively(ref nextAtomID, ref nextBondID, ref nextSGroupID);
			}
		}

		/// <summary>Goes recursively through all sgroup components and duplicates all multiple sgroups.</summary>
		private DuplicationInfo DuplicateMultipleGroupContentsRecursively(ref int nextAtomID, ref int nextBondID, ref int nextSGroupID) 
		{
			DuplicationInfo info = new DuplicationInfo();
			// Children are expanded first so their new atoms, bonds and sgroups join this node
			// before it copies itself. An outer multiple group then repeats inner groups that are
			// already expanded.
			foreach (Node child in children)
			{
				info.Add(child.DuplicateMultipleGroupContentsRecursively(ref nextAtomID, ref nextBondID, ref nextSGroupID));
			}
			AddNewAtoms(info);
			AddNewBonds(info);
			AddNewSGroups(info);
			// Must follow the children, because a child may have replaced one of this node's
			// crossing bonds and recorded that in bondRemapping.
			RemapCrossingBonds(info);

			if (SGroup.SGroupType == SGroup.SGroupTypes.Multiple) 
			{
				Duplicate(info, ref nextAtomID, ref nextBondID, ref nextSGroupID);
			} 
			return info;
		}

		/// <summary>Adds all atoms in duplicationInfo to the sgroup.</summary>
		/// <param name="di">DuplicationInfo object containing info about new atoms</param>
		private void AddNewAtoms(DuplicationInfo di)
		{
			SGroup sgroup = SGroup;
			foreach (int atomID in di.newAtomIDs)
			{
				containedAtoms.Add(atomID, null);
				sgroup.atoms.Add(atomID);
				// For multiple groups the new atoms also become parent atoms.
				if (sgroup.SGroupType == SGroup.SGroupTypes.Multiple)
				{
					MultipleSGroup msgroup = (MultipleSGroup)sgroup;
					msgroup.patoms.Add(atomID);
				}
			}
		}

		/// <summary>Adds all bonds in duplicationInfo to the sgroup.</summary>
		/// <param name="di">DuplicationInfo object containing info about new bonds</param>
		private void AddNewBonds(DuplicationInfo di)
		{
			foreach (int bondID in di.newBondIDs)
			{
				containedBonds.Add(bondID, null);
			}
		}

		/// <summary>Adds all groups from duplicationInfo to the sgroup.</summary>
		/// <param name="di">DuplicationInfo object containing info about new sgroups</param>
		private void AddNewSGroups(DuplicationInfo di)
		{
			foreach (int sgroupID in di.newSGroupIDs)
			{
				containedSGroups.Add(sgroupID);
			}
		
		}

		/// <summary>Remaps bonds and atoms contained in di.</summary>
		/// <param name="di">DuplicationInfo object containing info about new atoms</param>
		private void RemapCrossingBonds(DuplicationInfo di)
		{
			ArrayList toRemove = new ArrayList();
			foreach(CrossingBond crossing in crossingBonds)
			{
				if (di.bondRemapping.ContainsKey(crossing.bondID))
				{
					int newBondID = (int)di.bondRemapping[crossing.bondID];
					Bonds.Bond remappedBond = conTable.GetBond(newBondID);
					int packetAtomID;
					int outsideAtomID;
					// Inside and outside ends are recomputed because the remapped bond may join
					// different atoms.
					if (containedAtoms.ContainsKey(remappedBond.FirstAtom))
					{
						packetAtomID = remappedBond.FirstAtom;
						outsideAtomID = remappedBond.SecondAtom;
					}
					else 
					{
						packetAtomID = remappedBond.SecondAtom;
						outsideAtomID = remappedBond.FirstAtom;
					}
					SGroup sgroup = SGroup;
					sgroup.xbonds.Remove(crossing.bondID);
					// The old bond now lies within the group and the remapped one becomes the
					// crossing bond, both in this node and in the sgroup's xbonds.
					containedBonds.Add(crossing.bondID, null);
					containedBonds.Remove(newBondID);
					sgroup.xbonds.Add(newBondID);
					crossing.bondID = newBondID;
					crossing.insideAtomID = packetAtomID;
					crossing.outsideAtomID = outsideAtomID;
				}
			}
		}

		/// <summary>Finds all packet atoms, packet bonds and crossing bonds and duplicates the structure repeat - 1 times. Adds newly created elements to the respective "new"-ArrayLists.</summary>
		/// <param name="di">DuplicationInfo object containing info about new atoms</param>
		private void Duplicate(DuplicationInfo di, ref int nextAtomID, ref int nextBondID, ref int nextSGroupID)
		{
			MultipleSGroup group = (MultipleSGroup)SGroup;

			// For each duplicate we add one set of new atoms and bonds. Newly created ids are added to 3 arrays.
			ArrayList newAtoms = new ArrayList();
			ArrayList newBonds = new ArrayList();
			ArrayList newSGroups = new ArrayList();
			CrossingBond orgLeavingBond = null;
			// Only the first two crossing bonds are used: index 0 as the bond coming in and index
			// 1 as the bond leaving.
			if (crossingBonds.Count > 1)
			{
				// Snapshot taken before AddDuplication rewrites crossingBonds[1], so each pass can
				// still find the original inside atom.
				orgLeavingBond = (CrossingBond)((CrossingBond)crossingBonds[1]).Clone();
			}

			// Makes RepeatCount - 1 extra copies: 3 gives two copies, and 1 or less gives none.
			for (int dupCount = 1; dupCount < group.RepeatCount; dupCount++)
			{
				AddDuplication(ref nextAtomID,  ref nextBondID, ref nextSGroupID, group, newAtoms, newBonds, newSGroups, orgLeavingBond);
			}
			di.newAtomIDs.AddRange(newAtoms);
			di.newBondIDs.AddRange(newBonds);
			di.newSGroupIDs.AddRange(newSGroups);

			// New atoms join the group's atoms but not containedAtoms, so every pass copies only
			// the original contents.
			foreach (int id in newAtoms)
			{
				group.atoms.Add(id);
			}

			// Correct the bonds leaving and reentering the multiple group
			if (crossingBonds.Count > 1) 
			{
				CrossingBond leavingBond = (CrossingBond)crossingBonds[1];
				// If the leaving bond was replaced, the key that pointed to the original bond (or
				// the original ID itself) now maps to the final leaving bond, so the parent can
				// follow it.
				if (orgLeavingBond.bondID != leavingBond.bondID) 
				{
					int oldID = orgLeavingBond.bondID;
					foreach (System.Collections.DictionaryEntry entry in di.bondRemapping)
					{
						int key = (int)entry.Key;
						int value = (int)entry.Value;
						if (value == orgLeavingBond.bondID)
						{
							oldID = key;
						}
					}
					di.bondRemapping[oldID] = leavingBond.bondID;
				}
			}
		}

		/// <summary>Finds all packet atoms, packet bonds and crossing bonds and duplicates the structure repeat - 1 times. Adds newly created elements to the respective "new"-ArrayLists.</summary>
		private void AddDuplication(ref int nextAtomID, ref int nextBondID, ref int nextSGroupID, MultipleSGroup msgroup, ArrayList newAtoms, ArrayList newBonds, ArrayList newSGroups, CrossingBond orgLeavingBond)
		{

			// Hashtable dupliAtomsInIndices with the id of the orginal atom as keys and the corresponding duplicate atom as values. Required for corretly connecting bonds.
			Hashtable dupliAtomsInIndices = new Hashtable();
			// Maps each original atom ID to its copy, and bonds and sgroups are translated through
			// this table.
			foreach (int atomID in containedAtoms.Keys)
			{
				Atoms.Atom originalAtom = conTable.GetAtom(atomID);
				Atoms.Atom dupliAtom = (Atoms.Atom)originalAtom.Clone();
				int duplicationAtomID = nextAtomID++;
				dupliAtom.id = duplicationAtomID;
				conTable.atoms.Add(duplicationAtomID, dupliAtom);
				dupliAtomsInIndices.Add(atomID, duplicationAtomID);
				newAtoms.Add(duplicationAtomID);
			}

			Hashtable dupliBondsInIndices = new Hashtable();
			foreach (int bondID in containedBonds.Keys)
			{
				Bonds.Bond originalBond = conTable.GetBond(bondID);
				Bonds.Bond dupliBond = (Bonds.Bond)originalBond.Clone();
				int duplicationBondID = nextBondID++;
				dupliBond.id = duplicationBondID;
				// Both ends of a contained bond are contained atoms, so both lookups succeed.
				dupliBond.firstAtom = (int)dupliAtomsInIndices[originalBond.firstAtom];
				dupliBond.secondAtom = (int)dupliAtomsInIndices[originalBond.secondAtom];
				conTable.bonds.Add(duplicationBondID, dupliBond);
				dupliBondsInIndices.Add(bondID, duplicationBondID);
				newBonds.Add(duplicationBondID);
			}
			int duplicatedOutside = -1;
			int connectionAtomForOut = -1;
			// Chain linking. With incoming bond A-X and leaving bond Y-B around X-Y, the first
			// pass turns Y-B into Y-X' and adds Y'-B. The second pass turns Y'-B into Y'-X'' and
			// adds Y''-B, giving A-X-Y-X'-Y'-X''-Y''-B for RepeatCount 3.
			if (crossingBonds.Count > 1) 
			{
				CrossingBond comingIn = (CrossingBond)crossingBonds[0];
				CrossingBond orgLeavingBondLocal = (CrossingBond)crossingBonds[1];
				// Saved before outsideAtomID is overwritten below, since the new leaving bond must
				// reach this original outside atom.
				connectionAtomForOut = orgLeavingBondLocal.outsideAtomID;
				Bonds.Bond cotaining = conTable.GetBond(orgLeavingBondLocal.bondID);
				// Connect next iteration back to previous one.
				int dupOrgInside = (int)dupliAtomsInIndices[comingIn.insideAtomID];
				if (cotaining.FirstAtom == orgLeavingBondLocal.outsideAtomID)
				{
					cotaining.firstAtom = dupOrgInside;
				}
				else 
				{ 
					cotaining.secondAtom = dupOrgInside;
				}
				orgLeavingBondLocal.outsideAtomID = dupOrgInside;
				// duplicatedOutside stays -1 when there are fewer than two crossing bonds.
				duplicatedOutside = orgLeavingBondLocal.bondID;
			}

			if (crossingBonds.Count > 1) 
			{
				CrossingBond leavingBond = (CrossingBond)crossingBonds[1];
				Bonds.Bond dupLeaving1 = conTable.GetBond(duplicatedOutside);
				Bonds.Bond dupLeaving = (Bonds.Bond)dupLeaving1.Clone();
				int dupleavingID = nextBondID++;
				dupLeaving.id = dupleavingID;
				
				// orgLeavingBond keeps the original inside atom, which is the key the copy table
				// needs, because crossingBonds[1] already points at an earlier copy.
				int insideAtomID = (int)dupliAtomsInIndices[orgLeavingBond.insideAtomID];
				int outsideAtomID = connectionAtomForOut;
				dupLeaving.firstAtom = insideAtomID;
				dupLeaving.secondAtom = outsideAtomID;
				conTable.bonds.Add(dupleavingID, dupLeaving);
				// The group's xbonds then name only the newest leaving bond.
				msgroup.xbonds.Remove(leavingBond.bondID);
				msgroup.xbonds.Add(dupleavingID);
				leavingBond.bondID = dupleavingID;
				leavingBond.insideAtomID = insideAtomID;
				leavingBond.outsideAtomID = outsideAtomID;
				
				newBonds.Add(dupleavingID);
			}

			// All sgroups contained in the multiple group are duplicated with the new atoms and bonds as well as the whole properties.
			foreach (int containedSGroupID in containedSGroups)
			{
				SGroup sgroup = conTable.GetSGroup(containedSGroupID);
				SGroup dupliGroup = (SGroup)sgroup.Clone();
				dupliGroup.id = nextSGroupID++;

				for (int bondIndex = 0; bondIndex < dupliGroup.xbonds.Count; bondIndex++)
				{
					int newBondID = dupliGroup.xbonds[bondIndex];
					if (crossingBonds.Count != 0) 
					{
						// In the copy, the original incoming bond is replaced by the rewired bond
						// now entering this copy, and that bond by the new leaving bond. Every
						// other crossing bond becomes its internal copy and must be a contained
						// bond, or the lookup fails.
						if (newBondID == ((CrossingBond)(crossingBonds[0])).bondID)
						{
							newBondID = duplicatedOutside;
						}
						else if (newBondID == duplicatedOutside)
						{
							newBondID = ((CrossingBond)crossingBonds[1]).bondID;
						}
						else
						{
							newBondID = (int)dupliBondsInIndices[newBondID];
						}
					}
					else
					{
						newBondID = (int)dupliBondsInIndices[newBondID];
					}
					dupliGroup.xbonds[bondIndex] = newBondID;
				}

				for (int atomIndex = 0; atomIndex < dupliGroup.atoms.Count; atomIndex++)
				{
					// All atoms of contained sgroups must be contained atoms of this node.
					dupliGroup.atoms[atomIndex] = (int)dupliAtomsInIndices[dupliGroup.atoms[atomIndex]];
				}

				if (dupliGroup.SGroupType == SGroup.SGroupTypes.Multiple)
				{
					MultipleSGroup dMSGroup = (MultipleSGroup)dupliGroup;
					for (int patomIndex = 0; patomIndex < dMSGroup.patoms.Count; patomIndex++)
					{
						// Nested multiple groups also need their parent atoms moved to the copies.
						dMSGroup.patoms[patomIndex] = (int)dupliAtomsInIndices[dMSGroup.patoms[patomIndex]];
					}
				}
				conTable.sgroups.Add(dupliGroup.id, dupliGroup);
				newSGroups.Add(dupliGroup.id);
			}
		}
		#endregion

		/// <summary>
		/// Mutable so the record can follow the bond as it is replaced, and Clone gives a snapshot.
		/// </summary>
		private class CrossingBond: ICloneable 
		{
			public int bondID;
			public int insideAtomID;
			public int outsideAtomID;

			/// <summary>Default constructor</summary>
			public CrossingBond(int bondID, int insideAtomID, int outsideAtomID)
			{
				this.bondID = bondID;
				this.insideAtomID = insideAtomID;
				this.outsideAtomID = outsideAtomID;
			}

			public object Clone()
			{
				return new CrossingBond(this.bondID, this.insideAtomID, this.outsideAtomID);
			}
		}

		/// <summary>Short data class providing results of a multiple group duplication for its containing sgroups.</summary>
		private class DuplicationInfo 
		{
			public System.Collections.ArrayList newAtomIDs = new ArrayList();
			public System.Collections.ArrayList newBondIDs = new ArrayList();
			public System.Collections.ArrayList newSGroupIDs = new ArrayList();
			public System.Collections.Hashtable bondRemapping = new Hashtable();

			/// <summary>Default constructor.</summary>
			public DuplicationInfo ()
			{
			}

			/// <summary>Adds the content of another DuplicationInfo object.</summary>
			public void Add(DuplicationInfo di) 
			{
				newAtomIDs.AddRange(di.newAtomIDs);
				newBondIDs.AddRange(di.newBondIDs);
				newSGroupIDs.AddRange(di.newSGroupIDs);
				foreach (System.Collections.DictionaryEntry entry in di.bondRemapping) 
				{
					// Hashtable.Add throws ArgumentException if two children report the same
					// original bond ID.
					bondRemapping.Add(entry.Key, entry.Value);
				}
			}
		}
	}
}
