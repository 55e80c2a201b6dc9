/*
 * Decides on which side of a bond line a double bond's second line is drawn. If either atom
 * connects at its center, it first searches for a ring on each side by walking bonds that turn
 * consistently one way. Failing that, it compares the angles of the neighboring bonds at both
 * atoms against 180°. Each ring search grows and shrinks one RingRoute as it backtracks, and
 * IsDoubleBond decides which bond types the ring comparison counts.
 */
using System;
using System.Collections;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	internal sealed class DoubleBondAligner
	{
		/// <summary>
		/// A route may hold at most 12 atoms: adding a 13th atom ends that branch, so larger rings
		/// are never found.
		/// </summary>
		private static readonly int MAXRINGSIZE = 12;

		public static DoubleBondSide CalcDoubleBondSide(AbstractBond bond)
		{
			// Geprüft wird der Fall, in dem sich das Programm dafür
			// entscheiden soll, ob es die Doppelbindung auf die linke
			// oder die rechte Bindungslinie zeichnet.
			// Grundsätzlich gilt, daß bei einer Doppelbindung, die
			// links oder rechts an einem Atom hängt, die Doppelbindung
			// immer vollständig auf ihrer vom Atom wegführenden
			// Bindungslinie gezeichnet wird- egal ob es die linke oder
			// die rechte Linie ist.
			// Der zweite Grund, warum eine Doppelbindung auf eine
			// seitliche Linie geschoben wird, ist ihre Bindung an einen
			// Ring.
			// Zunächst wird nun geprüft, ob keiner der beiden Zwecke
			// eintrifft.
			if (!bond.FirstAtom.ConnectToCenter && !bond.SecondAtom.ConnectToCenter) 
				return DoubleBondSide.Center;

			// 0 = linker Ring, 1 = rechter Ring
			var routes = new RingRoute[2] { new RingRoute(), new RingRoute() };

			// Both routes start with the two bond atoms and the bond itself, so the search
			// continues from the second atom and succeeds when it returns to the first.
			routes[0].Atoms.Add(bond.FirstAtom.AbstractAtomBaseData);
			routes[0].Atoms.Add(bond.SecondAtom.AbstractAtomBaseData);
			routes[0].Bonds.Add(bond.BondData);

			routes[1].Atoms.Add(bond.FirstAtom.AbstractAtomBaseData);
			routes[1].Atoms.Add(bond.SecondAtom.AbstractAtomBaseData);
			routes[1].Bonds.Add(bond.BondData);

			bool leftring = FindLeftRing(routes[0]);
			bool rightring = FindRightRing(routes[1]);

			// With rings on both sides, the side whose ring holds more double-type bonds wins, and
			// a tie goes to Right; for example, 3 against 1 gives Left.
			if (leftring && rightring) 
			{
				// find the biggest
				if (((RingRoute)routes[0]).doublebonds > 
					((RingRoute)routes[1]).doublebonds)
					return DoubleBondSide.Left;
				else
					return DoubleBondSide.Right;
			}
			if (leftring) 
			{
				return DoubleBondSide.Left;
			}
			if (rightring) 
			{
				return DoubleBondSide.Right;
			}

			// Without rings, the bonds next to this bond decide; "left" means the first atom's
			// neighbors and "right" means the second atom's.
			BondData left1BondData, left2BondData;
			bond.BondData.FirstAtom.GetAdjacentBondsTo(bond.BondData, out left1BondData, out left2BondData);

			BondData right1BondData, right2BondData;
			bond.BondData.SecondAtom.GetAdjacentBondsTo(bond.BondData, out right1BondData, out right2BondData);

			// When neither atom reports a first adjacent bond, the line stays centered.
			if (left1BondData == null && right1BondData == null)
				return DoubleBondSide.Center;

			// Each first angle runs from this bond to the first neighbor; each second angle is
			// 360° minus the angle to the other neighbor. For example, neighbors at 120° and 240°
			// give 120° and 120°. An atom without neighbors keeps 0 for both angles.
			float left1Winkel = 0, left2Winkel = 0, right1Winkel = 0, right2Winkel = 0;
			if (left1BondData != null)
			{
				left1Winkel = GetWinkel(bond.BondData, left1BondData);
				left2Winkel = (float)Math.PI * 2 - GetWinkel(bond.BondData, left2BondData);
			}
			if (right1BondData != null)
			{
				right1Winkel = GetWinkel(bond.BondData, right1BondData);
				right2Winkel = (float)Math.PI * 2 - GetWinkel(bond.BondData, right2BondData);
			}
			// Only the first atom has neighbors. Angles of 120° and 120° are both under 180°, so
			// the line stays centered. Angles of 100° and 150° make the second one 210°, so only
			// the first is under 180° and the result is Right.
			if (left1BondData != null && right1BondData == null)
			{
				if (left1Winkel < MathRoutines.Deg2Rad(180) &&
					left2Winkel < MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Center;
				else if (left1Winkel < MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Right;
				else
					return DoubleBondSide.Left;
			}
			// This is the mirror case for the second atom, where a single first angle under 180°
			// gives Left instead of Right.
			if (left1BondData == null && right1BondData != null)
			{
				if (right1Winkel < MathRoutines.Deg2Rad(180) &&
					right2Winkel < MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Center;
				else if (right1Winkel < MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Left;
				else
					return DoubleBondSide.Right;
			}
			// Both atoms have neighbors. When one end has both angles under 180° and the other end
			// has exactly one, the side follows that single angle.
			if (left1Winkel < MathRoutines.Deg2Rad(180) &&
				left2Winkel < MathRoutines.Deg2Rad(180))
			{
				if (right1Winkel < MathRoutines.Deg2Rad(180) &&
					right2Winkel > MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Left;
				if (right1Winkel > MathRoutines.Deg2Rad(180) &&
					right2Winkel < MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Right;
			}
			if (right1Winkel < MathRoutines.Deg2Rad(180) &&
				right2Winkel < MathRoutines.Deg2Rad(180))
			{
				if (left1Winkel < MathRoutines.Deg2Rad(180) &&
					left2Winkel > MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Right;
				if (left1Winkel > MathRoutines.Deg2Rad(180) &&
					left2Winkel < MathRoutines.Deg2Rad(180))
					return DoubleBondSide.Left;
			}

			// if the 4 ends are connected
			if (left1Winkel < MathRoutines.Deg2Rad(180) &&
				left2Winkel < MathRoutines.Deg2Rad(180))
				return DoubleBondSide.Center;
			if (right1Winkel < MathRoutines.Deg2Rad(180) &&
				right2Winkel < MathRoutines.Deg2Rad(180))
				return DoubleBondSide.Center;
			// A second angle on the first atom paired with a first angle on the second atom, both
			// under 180°, gives Left; the reverse pairing gives Right.
			if (left2Winkel < MathRoutines.Deg2Rad(180) &&
				right1Winkel < MathRoutines.Deg2Rad(180))
				return DoubleBondSide.Left;
			if (right2Winkel < MathRoutines.Deg2Rad(180) &&
				left1Winkel < MathRoutines.Deg2Rad(180))
				return DoubleBondSide.Right;

			// if left side and right side are connected
			if (left2Winkel < MathRoutines.Deg2Rad(180) &&
				right2Winkel < MathRoutines.Deg2Rad(180))
			{
				// When both second angles are under 180°, the smaller one wins: 90° against 120°
				// gives Left.
				if (left2Winkel < right2Winkel)
					return DoubleBondSide.Left;
				else
					return DoubleBondSide.Right;
			}
			// For two first angles under 180°, the comparison is reversed: a smaller left angle
			// gives Right.
			if (left1Winkel < MathRoutines.Deg2Rad(180) &&
				right1Winkel < MathRoutines.Deg2Rad(180))
			{
				if (left1Winkel < right1Winkel)
					return DoubleBondSide.Right;
				else
					return DoubleBondSide.Left;
			}
			return DoubleBondSide.Center;
		}

		/// <summary>
		/// Returns the angle at the shared atom from bond1's partner to bond2's partner, or 0 when
		/// either partner sits on the shared atom's position.
		/// </summary>
		private static float GetWinkel(BondData bond1, BondData bond2)
		{
			AbstractAtomBaseData center = GetCommonAtom(bond1, bond2);
			AbstractAtomBaseData atom1 = bond1.GetPartner(center);
			AbstractAtomBaseData atom2 = bond2.GetPartner(center);

			VectorF v1 = new VectorF(center.Position, atom1.Position);
			VectorF v2 = new VectorF(center.Position, atom2.Position);

			if (v1.IsNullVector || v2.IsNullVector) return 0f;
			return v1.AngleTo(v2);
		}

		private static AbstractAtomBaseData GetCommonAtom(BondData bond1, BondData bond2)
		{
			// Returns bond1's first atom if bond2 shares it; otherwise returns bond1's second atom
			// without checking that bond2 touches it.
			if ((bond1.FirstAtom == bond2.FirstAtom) ||
				(bond1.FirstAtom == bond2.SecondAtom))
			{
				return bond1.FirstAtom;
			}
			else
			{
				return bond1.SecondAtom;
			}
		}

		/// <summary>
		/// Holds the atoms and bonds on a ring search path; doublebonds counts the bonds on it that
		/// are of double type, and the starting bond is never counted.
		/// </summary>
		private class RingRoute
		{
			internal ArrayList Atoms;
			internal ArrayList Bonds;
			internal int doublebonds;
			internal RingRoute()
			{
				Atoms = new ArrayList();
				Bonds = new ArrayList();
				doublebonds = 0;
			}
		}

		/// <summary>
		/// Depth-first walk that, at each atom, takes only bonds turning less than 180° from the
		/// incoming bond, so it stays on one side. It returns true as soon as a bond leads back to
		/// the first atom, leaving that ring's atoms and bonds in the route.
		/// </summary>
		private static bool FindLeftRing(RingRoute route)
		{
			// exit-test of recursion
			if (route.Atoms.Count > MAXRINGSIZE) return false;

			int l = route.Atoms.Count;

			AbstractAtomBaseData lastAtom = (AbstractAtomBaseData)route.Atoms[l - 1];
			AbstractAtomBaseData prevAtom = (AbstractAtomBaseData)route.Atoms[l - 2];
			for (int i = 0; i < lastAtom.ConnectedBondCount; ++i)
			{
				BondData nextBond = lastAtom.GetConnectedBond(i);
				AbstractAtomBaseData nextAtom = nextBond.GetPartner(lastAtom);
				if (nextAtom == prevAtom) continue;

				LineF l1 = new LineF(lastAtom.Position.X, lastAtom.Position.Y,
					prevAtom.Position.X, prevAtom.Position.Y);
				LineF l2 = new LineF(lastAtom.Position.X, lastAtom.Position.Y,
					nextAtom.Position.X, nextAtom.Position.Y);

				// Two atoms at the same position give no direction, so the search at this atom is
				// abandoned for all its remaining bonds.
				if (l1.V.IsNullVector || l2.V.IsNullVector) return false;

				float angle = l1.AngleTo(l2);

				if (angle < MathRoutines.Deg2Rad(180))
				{
					route.Bonds.Add(nextBond);
					if (IsDoubleBond(nextBond)) route.doublebonds++;

					if (nextAtom == route.Atoms[0]) return true;
					// Reaching an atom that is already on the route, other than the start, would
					// close a loop without the starting bond, so the bond is undone and skipped.
					if (route.Atoms.Contains(nextAtom))
					{
						route.Bonds.RemoveAt(route.Bonds.Count - 1);
						if (IsDoubleBond(nextBond)) route.doublebonds--;
						continue;
					}
					route.Atoms.Add(nextAtom);
					if (FindLeftRing(route))
						return true;
					else
					{
						// Backtracking removes the atom, the bond and its double-bond count, so
						// the route matches the next branch tried.
						route.Atoms.RemoveAt(route.Atoms.Count - 1);
						route.Bonds.RemoveAt(route.Bonds.Count - 1);
						if (nextBond.BondType == BondTypes.Double ||
							nextBond.BondType == BondTypes.Aromatic ||
							nextBond.BondType == BondTypes.SingleOrAromatic ||
							nextBond.BondType == BondTypes.DoubleOrAromatic ||
							nextBond.BondType == BondTypes.SingleOrDouble)
							route.doublebonds--;
						continue;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Works the same way as FindLeftRing, but follows bonds turning more than 180°, which
		/// finds the ring on the other side.
		/// </summary>
		private static bool FindRightRing(RingRoute route)
		{
			// exit-test of recursion
			if (route.Atoms.Count > MAXRINGSIZE) return false;

			int l = route.Atoms.Count;

			AbstractAtomBaseData lastAtom = (AbstractAtomBaseData)route.Atoms[l - 1];
			AbstractAtomBaseData prevAtom = (AbstractAtomBaseData)route.Atoms[l - 2];
			for (int i = 0; i < lastAtom.ConnectedBondCount; ++i)
			{
				BondData nextBond = lastAtom.GetConnectedBond(i);
				AbstractAtomBaseData nextAtom = nextBond.GetPartner(lastAtom);
				if (nextAtom == prevAtom) continue;

				LineF l1 = new LineF(lastAtom.Position.X, lastAtom.Position.Y,
					prevAtom.Position.X, prevAtom.Position.Y);
				LineF l2 = new LineF(lastAtom.Position.X, lastAtom.Position.Y,
					nextAtom.Position.X, nextAtom.Position.Y);

				if (l1.V.IsNullVector || l2.V.IsNullVector) return false;

				float angle = l1.AngleTo(l2);

				if (angle > MathRoutines.Deg2Rad(180))
				{
					route.Bonds.Add(nextBond);
					if (IsDoubleBond(nextBond)) route.doublebonds++;

					if (nextAtom == route.Atoms[0]) return true;
					if (route.Atoms.Contains(nextAtom))
					{
						route.Bonds.RemoveAt(route.Bonds.Count - 1);
						if (IsDoubleBond(nextBond)) route.doublebonds--;
						continue;
					}
					route.Atoms.Add(nextAtom);
					if (FindRightRing(route))
						return true;
					route.Atoms.RemoveAt(route.Atoms.Count - 1);
					route.Bonds.RemoveAt(route.Bonds.Count - 1);
					if (IsDoubleBond(nextBond)) route.doublebonds--;
					continue;
				}
			}
			return false;
		}

		/// <summary>
		/// Check whether the specified bond is a double bond or not
		/// </summary>
		/// <param name="bondData">Bond</param>
		/// <returns>true if the specified bond is a double bond, false if not</returns>
		private static bool IsDoubleBond(BondData bondData)
		{
			return
				bondData.BondType == BondTypes.Double ||
				bondData.BondType == BondTypes.Aromatic ||
				bondData.BondType == BondTypes.SingleOrAromatic ||
				bondData.BondType == BondTypes.DoubleOrAromatic ||
				bondData.BondType == BondTypes.SingleOrDouble;
		}
	}
}
