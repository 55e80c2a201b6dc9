/*
 * Arranges the multiple S-groups of a connection table into a tree by containment of atom sets.
 * BuildTree collects every MultipleSGroup, creates a root holding all atom IDs in sorted order,
 * and calls Build. At each node, Build makes a group a direct child unless an existing child
 * already contains its atoms. It then passes the groups that did not fit, or were pushed aside,
 * down into each child's own Build. Atom sets are sorted ArrayLists compared with
 * MathRoutines.IsSubset.
 */
using System;
using System.Collections;

using bradeto.Lib.Classes.Chem.Data.SGroups;
using bradeto.Lib.Classes.Math;

namespace bradeto.Lib.Classes.Chem.Data.MultipleGroupRemovement
{
    /// <summary>
    /// Represents a node in the tree of multiple groups.
    /// </summary>
    internal class Node
    {
        private MultipleSGroup group;
        /// <summary>
        /// Sorted atom IDs: all atoms of the table for the root, and the group's parent atoms for
        /// any other node.
        /// </summary>
        private ICollection atoms;
        /// <summary>
        /// Filled by Build. Every node reached from BuildTree is built, so a leaf has an empty
        /// list, not null.
        /// </summary>
        private ArrayList children;

        /// <summary>
        /// Builds the tree of multiple groups.
        /// </summary>
        /// <param name="conTable">The connection table the multiple groups belong to.</param>
        /// <returns>The root node.</returns>
        public static Node BuildTree(ConTable conTable)
        {
            ArrayList atomCollection = new ArrayList(conTable.AtomIDs);
            // Sorted in the same way as the group atom sets that GetAtomCollection returns.
            atomCollection.Sort();

            ArrayList multipleGroups = new ArrayList();

            foreach (int id in conTable.SGroupIDs)
            {
                SGroup sgroup = conTable.GetSGroup(id);
                // Only multiple groups enter the tree; other S-group kinds are ignored.
                if (sgroup is MultipleSGroup)
                    multipleGroups.Add(sgroup);
            }
            
            Node root = new Node(null, atomCollection);
            root.Build(multipleGroups);

            return root;
        }

        /// <summary>
        /// Internal constructor. Creates a new instance.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="atoms">The atoms.</param>
        private Node(MultipleSGroup group, ICollection atoms)
        {
            this.group = group;
            this.atoms = atoms;
        }

        /// <summary>
        /// The multiple group, null for the root node.
        /// </summary>
        public MultipleSGroup Group
        {
            get
            {
                return group;
            }
        }

        /// <summary>
        /// A collection of children.
        /// </summary>
        public ICollection Children
        {
            get
            {
                return children;
            }
        }

        /// <summary>
        /// Example: the root holds atoms 1 to 6, G1 holds {1,2} and G2 holds {1,2,3,4}. G1 becomes
        /// a child first. G2 then contains G1, so G1 is removed and deferred, and G2 becomes the
        /// child. G2's Build then places G1 under it.
        /// </summary>
        private void Build(ArrayList groupPool)
        {
            children = new ArrayList();

            ArrayList leftOver = new ArrayList();

            foreach (object obj in groupPool)
            {
                MultipleSGroup mg = (MultipleSGroup)obj;

                ICollection mgAtoms = GetAtomCollection(mg);

                if (MathRoutines.IsSubset(mgAtoms, atoms))
                {
                    bool subsetFound = false;
                    foreach (Node child in children)
                    {
                        // A group that an existing child already contains is deferred, so that
                        // child's Build can place it one level down.
                        if (MathRoutines.IsSubset(mgAtoms, child.atoms))
                        {
                            subsetFound = true;
                            break;
                        }
                    }
                    if (subsetFound)
                    {
                        leftOver.Add(mg);
                    }
                    else
                    {
                        ArrayList subset = new ArrayList();
                        // The new group takes the place of every existing child whose atoms it
                        // contains. Their groups are deferred so they are placed again beneath it.
                        foreach (Node child in children)
                            if (MathRoutines.IsSubset(child.atoms, mgAtoms))
                                subset.Add(child);

                        foreach (Node child in subset)
                        {
                            children.Remove(child);
                            leftOver.Add(child.Group);
                        }

                        children.Add(new Node(mg, mgAtoms));
                    }
                }
                else
                {
                    // Groups outside this node's atoms are still passed down. Each child tests
                    // them again and defers them further if they do not fit.
                    leftOver.Add(mg);
                }
            }

            // Children are built only after every group at this level has been placed, so a child
            // removed later in the loop never gets a subtree here.
            foreach (Node node in children)
                node.Build(leftOver);
        }

        private ICollection GetAtomCollection(MultipleSGroup mg)
        {
            ArrayList atomCollection = new ArrayList();

            // Only a group's parent atoms make up its atom set.
            for (int i = 0; i < mg.ParentAtomCount; ++i)
            {
                atomCollection.Add(mg.GetParentAtom(i));
            }
            atomCollection.Sort();

            return atomCollection;
        }
    }
}
