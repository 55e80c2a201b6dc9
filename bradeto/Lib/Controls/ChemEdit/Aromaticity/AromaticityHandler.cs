/*
 * Determines which bonds around a start bond belong to aromatic five- and six-membered rings. The
 * constructor gathers every bond connected to the start bond through shared atoms and wraps each
 * in a Bond keyed by its BondData. It then searches six-rings before five-rings, so the five-ring
 * check can treat bonds already marked six-aromatic as aromatic. Both searches walk depth-first,
 * using the route lists as shared path stacks, and repeat whole passes until a pass records no new
 * ring. StartBondAromaticity reads the result, and Adapt hands the start bond to each six-ring
 * containing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Aromaticity
{
    internal class AromaticityHandler
    {
        /// <summary>
        /// These three lists form the current search path; on entry to a Check method atomRoute
        /// holds one more atom than bondRoute holds bonds, and during the six-ring search
        /// interpretedBondTypeRoute holds one type per path bond.
        /// </summary>
        private ArrayList atomRoute = new ArrayList();
        private ArrayList bondRoute = new ArrayList();
        private ArrayList interpretedBondTypeRoute = new ArrayList();

        /// <summary>
        /// Maps each collected BondData to its Bond wrapper; every bond reachable from the start
        /// bond is a key, so lookups of connected bonds during the searches find an entry.
        /// </summary>
        private Hashtable bonds = new Hashtable();
        private ArrayList fiveRings = new ArrayList();
        private ArrayList sixRings = new ArrayList();
        private BondData startBond;

        public AromaticityHandler(BondData startBond)
        {
            CollectBonds(startBond);
            FindAromaticSixRings();
            FindAromaticFiveRings();
        }

        private void CollectBonds(BondData startBond)
        {
            this.startBond = startBond;
            var bondDatas = new Hashtable();

            CollectBondsRecursively(startBond, bondDatas);

            foreach (var bondData in bondDatas.Keys)
                bonds.Add(bondData, new Bond((BondData)bondData));
        }

        /// <summary>
        /// The Hashtable serves as a visited set with null values; the early return stops cycles
        /// from recursing forever, so each bond of a ring is visited once. Recursion depth grows
        /// with the number of connected bonds.
        /// </summary>
        private void CollectBondsRecursively(BondData bondData, Hashtable bondDatas)
        {
            if (bondDatas.Contains(bondData))
                return;

            bondDatas.Add(bondData, null);

            var aabd1 = bondData.FirstAtom;
            var aabd2 = bondData.SecondAtom;

            for (var i = 0; i < aabd1.ConnectedBondCount; i++)
                CollectBondsRecursively(aabd1.GetConnectedBond(i), bondDatas);

            for (var i = 0; i < aabd2.ConnectedBondCount; i++)
                CollectBondsRecursively(aabd2.GetConnectedBond(i), bondDatas);
        }

        #region Identify

        private void FindAromaticSixRings()
        {
            // A pass that records a new ring marks its bonds six-aromatic, and those bonds may
            // then serve as either single or double, letting an adjacent fused ring close on the
            // next pass; the loop stops once a pass adds nothing.
            bool changed;
            do
            {
                changed = false;

                foreach (Bond bond in bonds.Values)
                {
                    if (bond.Aromaticity == Aromaticities.SixAromatic)
                        continue;
                    if (bond.BondData.BondType != BondTypes.Single && bond.BondData.BondType != BondTypes.Double)
                        continue;
                    if (bond.Aromaticity == Aromaticities.Nothing)
                    {
                        atomRoute.Clear();
                        bondRoute.Clear();
                        interpretedBondTypeRoute.Clear();

                        atomRoute.Add(bond.BondData.FirstAtom);
                        atomRoute.Add(bond.BondData.SecondAtom);

                        bondRoute.Add(bond);
                        interpretedBondTypeRoute.Add(bond.BondData.BondType);

                        CheckSixRingAromaticity(ref changed);
                    }
                    else
                    {
                        // A bond with any other aromaticity value is tried twice, read once as
                        // single and once as double, since either reading might start an
                        // alternating ring.
                        atomRoute.Clear();
                        bondRoute.Clear();
                        interpretedBondTypeRoute.Clear();

                        atomRoute.Add(bond.BondData.FirstAtom);
                        atomRoute.Add(bond.BondData.SecondAtom);

                        bondRoute.Add(bond);
                        interpretedBondTypeRoute.Add(BondTypes.Single);

                        CheckSixRingAromaticity(ref changed);

                        atomRoute.Clear();
                        bondRoute.Clear();
                        interpretedBondTypeRoute.Clear();

                        atomRoute.Add(bond.BondData.FirstAtom);
                        atomRoute.Add(bond.BondData.SecondAtom);

                        bondRoute.Add(bond);
                        interpretedBondTypeRoute.Add(BondTypes.Double);

                        CheckSixRingAromaticity(ref changed);
                    }
                }
            } while (changed);
        }

        /// <summary>
        /// Extends the path from its last atom by one bond whose type alternates with the last
        /// interpreted type; a six-aromatic bond fits either way and takes the type the alternation
        /// needs. Bonds already on the path are skipped, and pushed entries are popped after each
        /// attempt so sibling branches start from the same path.
        /// </summary>
        private void CheckSixRingAromaticity(ref bool changed)
        {
            var atom = (AbstractAtomBaseData)atomRoute[atomRoute.Count - 1];
            var bond = (Bond)bondRoute[bondRoute.Count - 1];
            var bondType = (BondTypes)interpretedBondTypeRoute[interpretedBondTypeRoute.Count - 1];

            for (var i = 0; i < atom.ConnectedBondCount; i++)
            {
                var connectedBond = (Bond)bonds[atom.GetConnectedBond(i)];

                var partnerAtom = connectedBond.BondData.GetPartner(atom);
                var partnerBondType = connectedBond.BondData.BondType;

                if (bondRoute.Contains(connectedBond))
                    continue;

                var successor = false;
                var interpretedSuccessorBondType = BondTypes.Single;
                if (bondType == BondTypes.Single)
                {
                    if (partnerBondType == BondTypes.Double || connectedBond.Aromaticity == Aromaticities.SixAromatic)
                    {
                        interpretedSuccessorBondType = BondTypes.Double;
                        successor = true;
                    }
                }
                else if (bondType == BondTypes.Double)
                {
                    if (partnerBondType == BondTypes.Single || connectedBond.Aromaticity == Aromaticities.SixAromatic)
                    {
                        interpretedSuccessorBondType = BondTypes.Single;
                        successor = true;
                    }
                }

                if (!successor)
                    continue;

                bondRoute.Add(connectedBond);
                interpretedBondTypeRoute.Add(interpretedSuccessorBondType);

                // With six atoms on the path, the sixth bond must lead back to the first atom.
                // Example: starting on C1=C2, the route C2-C3 single, C3=C4, C4-C5, C5=C6 reaches
                // six atoms, and C6-C1 single after a double closes the ring at atomRoute[0].
                if (atomRoute.Count == 6)
                {
                    if (partnerAtom == atomRoute[0])
                        AddSixRing(ref changed);
                }
                else
                {
                    atomRoute.Add(partnerAtom);

                    CheckSixRingAromaticity(ref changed);

                    atomRoute.RemoveAt(atomRoute.Count - 1);
                }

                bondRoute.RemoveAt(bondRoute.Count - 1);
                interpretedBondTypeRoute.RemoveAt(interpretedBondTypeRoute.Count - 1);
            }
        }

        /// <summary>
        /// A ring is recorded and changed set only if sixRings does not already contain it, as
        /// judged by SixRing's equality; each bond of a new ring is marked six-aromatic and given a
        /// reference to the ring.
        /// </summary>
        private void AddSixRing(ref bool changed)
        {
            var ring = new SixRing(bondRoute);

            if (sixRings.Contains(ring))
                return;

            changed = true;

            foreach (Bond bond in bondRoute)
            {
                bond.Aromaticity = Aromaticities.SixAromatic;
                bond.SixRings.Add(ring);
            }

            sixRings.Add(ring);
        }

        private void FindAromaticFiveRings()
        {
            bool changed;
            do
            {
                changed = false;

                foreach (Bond bond in bonds.Values)
                {
                    // Bonds already marked aromatic by either search are not used as starting
                    // points.
                    if (bond.Aromaticity == Aromaticities.SixAromatic || bond.Aromaticity == Aromaticities.FiveAromatic)
                        continue;
                    if (bond.BondData.BondType != BondTypes.Single && bond.BondData.BondType != BondTypes.Double)
                        continue;
                    if (bond.Aromaticity == Aromaticities.Nothing)
                    {
                        atomRoute.Clear();
                        bondRoute.Clear();

                        atomRoute.Add(bond.BondData.FirstAtom);
                        atomRoute.Add(bond.BondData.SecondAtom);

                        bondRoute.Add(bond);

                        CheckFiveRingAromaticity(ref changed);
                    }
                    else
                    {
                        atomRoute.Clear();
                        bondRoute.Clear();

                        atomRoute.Add(bond.BondData.FirstAtom);
                        atomRoute.Add(bond.BondData.SecondAtom);

                        bondRoute.Add(bond);

                        CheckFiveRingAromaticity(ref changed);

                        atomRoute.Clear();
                        bondRoute.Clear();

                        atomRoute.Add(bond.BondData.FirstAtom);
                        atomRoute.Add(bond.BondData.SecondAtom);

                        bondRoute.Add(bond);

                        CheckFiveRingAromaticity(ref changed);
                    }
                }
            } while (changed);
        }

        /// <summary>
        /// Collects closed walks of five bonds from the start bond with no bond-type rule;
        /// AddFiveRing then decides whether the walk matches the five-ring pattern. Pushed bonds
        /// and atoms are popped after each branch.
        /// </summary>
        private void CheckFiveRingAromaticity(ref bool changed)
        {
            var atom = (AbstractAtomBaseData)atomRoute[atomRoute.Count - 1];
            for (var i = 0; i < atom.ConnectedBondCount; i++)
            {
                var connectedBond = (Bond)bonds[atom.GetConnectedBond(i)];

                var partnerAtom = connectedBond.BondData.GetPartner(atom);

                bondRoute.Add(connectedBond);

                if (atomRoute.Count == 5)
                {
                    if (partnerAtom == atomRoute[0])
                        AddFiveRing(ref changed);
                }
                else
                {
                    atomRoute.Add(partnerAtom);

                    CheckFiveRingAromaticity(ref changed);

                    atomRoute.RemoveAt(atomRoute.Count - 1);
                }

                bondRoute.RemoveAt(bondRoute.Count - 1);
            }
        }

        private void AddFiveRing(ref bool changed)
        {
            var ring = new Bond[5];
            bondRoute.CopyTo(ring);
            var noFiveRing = false;
            // Tries each of the five rotations against the pattern: bonds 0, 1 and 3 single, bond
            // 2 double or already aromatic. Example: a walk read S, D, S, D, S fails four times
            // and matches on the fifth try as S, S, D, S, D.
            for (var i = 0; i < 5; i++)
            {
                noFiveRing = ring[0].BondData.BondType != BondTypes.Single
                    || ring[1].BondData.BondType != BondTypes.Single
                    || (ring[2].BondData.BondType != BondTypes.Double
                    && ring[2].Aromaticity != Aromaticities.FiveAromatic
                    && ring[2].Aromaticity != Aromaticities.SixAromatic) || ring[3].BondData.BondType != BondTypes.Single;

                if (!noFiveRing)
                    break;

                var temp = ring[0];
                for (var j = 0; j < 4; j++)
                    ring[j] = ring[j + 1];
                ring[4] = temp;
            }

            // If no rotation matched, noFiveRing is still true from the last attempt and nothing
            // is recorded.
            if (noFiveRing)
                return;

            var fiveRing = new FiveRing(ring);

            if (fiveRings.Contains(fiveRing))
                return;

            changed = true;

            // After rotation, bonds 2 and 4 are the two that get marked five-aromatic; a bond
            // already carrying another aromaticity keeps it. In the example these are the two
            // double bonds.
            var aromaticBond1 = ring[2];
            var aromaticBond2 = ring[4];

            if (aromaticBond1.Aromaticity == Aromaticities.Nothing)
                aromaticBond1.Aromaticity = Aromaticities.FiveAromatic;
            if (aromaticBond2.Aromaticity == Aromaticities.Nothing)
                aromaticBond2.Aromaticity = Aromaticities.FiveAromatic;

            fiveRings.Add(fiveRing);
        }
        #endregion

        #region Adapt
        public Aromaticities StartBondAromaticity
        {
            get { var bond = (Bond) bonds[startBond]; return bond.Aromaticity; }
        }

        /// <summary>
        /// Does nothing unless the start bond lies in a six-aromatic ring; otherwise each six-ring
        /// containing it adapts relative to that bond.
        /// </summary>
        public void Adapt()
        {
            var bond = (Bond) bonds[startBond];

            if (bond.Aromaticity != Aromaticities.SixAromatic)
                return;

            foreach (SixRing ring in bond.SixRings)
                ring.Adapt(bond);
        }
        #endregion
    }
}
