using System;
using System.Collections;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export
{
	/// <summary>
	/// Used to export brackets.
	/// </summary>
	internal sealed class BracketExport
	{
		/// <summary>
		/// Checks every bracket against the bonds and atoms of the container. For each bracket it
		/// fills crossing bonds, inside and outside atoms and contained atoms. Any rule broken
		/// throws ExportException naming the reason.
		/// </summary>
		ObjectDataContainer container;
		ArrayList brackets = new ArrayList();

		private BracketExport(ObjectDataContainer container)
		{
			this.container = container;
		}


		/// <summary>
		/// A new instance per call, because the bracket list and the per-bracket data build up
		/// across the steps.
		/// </summary>
		public static Bracket[] Export(ObjectDataContainer container)
		{
			BracketExport be = new BracketExport(container);
			return be.Export();
		}

		/// <summary>
		/// Order matters. Nesting needs the fragment atoms collected just before it, because
		/// HaveCommonAtoms reads contained atoms. The route check needs the inside atoms set before
		/// it. Any check can throw, and then no brackets are returned.
		/// </summary>
		private Bracket[] Export()
		{
			// Retrieve all brackets.
			RetrieveBrackets();

			// Set crossing bonds.
			SetCrossingBonds();

			// Check crossing bond count.
			CheckCrossingBondCount();

			// Check for same crossing bonds on one side.
			CheckForEqualCrossingBonds();

			// Add outer fragments to the outer brackets.
			CollectOuterBracketFragments();

			// Check outer bracket nesting.
			CheckOuterBracketNesting();
			
			// Set inner and crossing bond atoms.
			SetInnerAndOuterCrossingBondAtoms();
		
			// Check for route to the atoms of a inner bracket.
			CheckInnerBracketInsideRoute();

			// Finally, return bracket list.
			Bracket[] l = new Bracket[brackets.Count];
			// The array keeps the order of container.Brackets; ConTableExport builds one SGroup
			// per entry at the same index.
			brackets.CopyTo(l);
			return l;
		}

		private void RetrieveBrackets()
		{
			AbstractBracketData[] bds = container.Brackets;
			foreach (AbstractBracketData bd in bds)
			{
				Bracket b = new Bracket(bd);
				brackets.Add(b);
			}
		}

		#region Detection of crossing bonds of brackets

		/// <summary>
		/// Sets the crossing bonds of each bracket.
		/// </summary>
		private void SetCrossingBonds()
		{
			// Local variables.
			System.Collections.Generic.List<BondData> bonds = container.Bonds;
			LineF bondLine;
			LineF lbLine;
			LineF rbLine;
			
			// Iterate bonds.
			foreach (BondData bond in bonds)
			{
				// Determine bond line.
				bondLine = bond.BondLine;
				// Iterate brackets.
				foreach (Bracket bracket in brackets)
				{
					// A bond is tested against every bracket, so it can be a crossing bond of
					// several brackets. One that cuts both lines of one bracket lands in both
					// lists, and CheckForEqualCrossingBonds rejects that.
					lbLine = new LineF(bracket.BracketData.BottomLeft, bracket.BracketData.TopLeft);
					rbLine = new LineF(bracket.BracketData.BottomRight, bracket.BracketData.TopRight);
					// If bond crosses left line of bracket...
					if (lbLine.Intersects(bondLine))
						// ... set it as a left crossing bond.
						bracket.AddLeftCrossingBond(bond);
					// If bond crosses right line of bracket...
					if (rbLine.Intersects(bondLine))
						// ... set it as a right crossing bond.
						bracket.AddRightCrossingBond(bond);
				}
			}
		}

		/// <summary>
		/// Checks the number of crossing bonds for consistency.
		/// </summary>
		private void CheckCrossingBondCount()
		{
			// Local variables;
			BondData[] leftCBonds, rightCBonds;

			// Check number of crossing bonds.
			foreach (Bracket bracket in brackets)
			{
				// Rules: both sides need the same count, at most two per side, and at most one per
				// side for Multiple brackets. For example, two left and one right gives
				// DifferentCrossingBondCount, and three on each side gives TooManyCrossingBonds.
				leftCBonds = bracket.LeftCrossingBonds;
				rightCBonds = bracket.RightCrossingBonds;
				// If there are different numbers of ccrossing bonds...
				if (leftCBonds.Length != rightCBonds.Length)
					// ... throw an exception.
					throw new ExportException(ExportReasons.DifferentCrossingBondCount, bracket.BracketData);
				// If there are more than two pairs of crossing bonds...
				if (leftCBonds.Length > 2)
					// ... throw an exception;
					throw new ExportException(ExportReasons.TooManyCrossingBonds, bracket.BracketData);
				// Enclose single-type brackets are only allowed to have one pair of crossing bonds...
				if (bracket.BracketData.BracketType == BracketTypes.Multiple && leftCBonds.Length > 1)
					// ... throw an exprection.
					throw new ExportException(ExportReasons.TooManyCrossingBonds, bracket.BracketData);
			}
		}
	
		/// <summary>
		/// Checks if any crossing bonds are listed on both
		/// sides of a bracket.
		/// </summary>
		private void CheckForEqualCrossingBonds()
		{
			// Local variables;
			BondData[] leftCBonds, rightCBonds;

			// Check number of crossing bonds.
			foreach (Bracket bracket in brackets)
			{
				leftCBonds = bracket.LeftCrossingBonds;
				rightCBonds = bracket.RightCrossingBonds;
				// Bonds are compared by reference. A single bond drawn straight through both lines
				// of the bracket fails here.
				foreach (BondData left in leftCBonds)
					foreach (BondData right in rightCBonds)
						if (left == right)
							throw new ExportException(ExportReasons.EqualCrossingBonds, bracket.BracketData);
			}
		}


		/// <summary>
		/// Checks proper nesting of outer brackets.
		/// </summary>
		/// <remarks>As the current implementation only checks for two outer brackets
		/// containing each other, this works only properly for one-plus-one brackets.</remarks>
		private void CheckOuterBracketNesting()
		{
			// Local variables
			LineF p11, p12, p21, p22;	// Bracket lines
			// Only pairs of outer brackets that share contained atoms are compared, so disjoint
			// brackets never fail this check.
			VectorF v1, v2;				// Bracket center per line vectors.
			float angle12, angle21;		// Angle between inner line vector and p1-p2-vector.
			bool p1, p2;

			// Iterate all brackets.
			foreach (Bracket b1 in brackets)
			{
				// If the bracket is an outer bracket...
				if (b1.IsOuterBracket)
				{
					// ... determine bracket base lines.
					p11 = new LineF(b1.BracketData.BottomLeft, b1.BracketData.TopLeft);
					// Both base lines run bottom to top, so the inner side is on opposite sides of
					// them. That is why the left line tests angle <= Pi and the right line tests
					// angle >= Pi, the same as in SetInnerAndOuterCrossingBondAtoms.
					p12 = new LineF(b1.BracketData.BottomRight, b1.BracketData.TopRight);

					// Iterate remaining brackets.
					foreach (Bracket b2 in brackets)
					{
						// If the bracket is also an outer bracket and if it's different from the outer bracket...
						if (b2.IsOuterBracket && b2 != b1 && HaveCommonAtoms(b1, b2))
						{
							// ... determine compare bracket base lines.
							p21 = new LineF(b2.BracketData.BottomLeft, b2.BracketData.TopLeft);
							p22 = new LineF(b2.BracketData.BottomRight, b2.BracketData.TopRight);
							
							// Determine vectors from outer brackets works-points to inner bracket's center points.
							v1 = new VectorF(p11.P1, p21.Center);
							// The centre of b2's left line is tested against b1's left line, and
							// the centre of b2's right line against b1's right line. Inside on one
							// side but outside on the other means the two brackets overlap instead
							// of nesting.
							v2 = new VectorF(p12.P1, p22.Center);

							// Determine angle between work-point-inner-bracket-vectors and outer bracket base lines.
							angle12 = p11.V.AngleTo(v1);
							angle21 = p12.V.AngleTo(v2);

							// Determine side of inner bracket center.
							p1 = angle12 <= (float)Math.PI;
							p2 = angle21 >= (float)Math.PI;

							// If the sides differ for the two base lines...
							if (p1 != p2)
								// ... throw an exception.
								throw new ExportException(ExportReasons.InvalidBracketNesting,
									new ArrayList(new object [] { b1, b2 }));
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets which of the crossing bond atoms are inside the brackets and which are not.
		/// </summary>
		private void SetInnerAndOuterCrossingBondAtoms()
		{
			// Local variables.
			LineF lbLine, rbLine;
			BondData [] leftBonds, rightBonds;

			// Iterate all brackets.
			foreach (Bracket bracket in brackets)
			{
				// Determine left and right bracket line.
				lbLine = new LineF(bracket.BracketData.BottomLeft, bracket.BracketData.TopLeft);
				rbLine = new LineF(bracket.BracketData.BottomRight, bracket.BracketData.TopRight);

				// Retrieve left and right crossing bonds of this bracket.
				leftBonds = bracket.LeftCrossingBonds;
				// Inside and outside atoms are stored per bond. Only FirstAtom is tested against
				// the line, and SecondAtom is taken to lie on the other side, since the bond
				// crosses the line.
				rightBonds = bracket.RightCrossingBonds;

				// Iterate all left crossing bonds.
				foreach (BondData bond in leftBonds)
				{
					// Create vector from left bracket line's startpoint to first atom of bond.
					VectorF v = new VectorF(lbLine.P1, bond.FirstAtom.Position);
					// Determine inner side by comparing the angle between the vector above and the left
					// bracket line's vector with Pi.
					bool p = lbLine.V.AngleTo(v) <= (float) Math.PI;
					// Set inside and outside atom.
					if (p)
					{
						bracket.AddInsideAtom(bond, bond.FirstAtom);
						bracket.AddOutsideAtom(bond, bond.SecondAtom);
					}
					else
					{
						bracket.AddInsideAtom(bond, bond.SecondAtom);
						bracket.AddOutsideAtom(bond, bond.FirstAtom);
					}
				}

				// Iterate all right crossing bonds.
				foreach (BondData bond in rightBonds)
				{
					// Create vector from right bracket line's startpoint to first atom of bond.
					VectorF v = new VectorF(rbLine.P1, bond.FirstAtom.Position);
					/* Determine inner side by comparing the angle between the vector above and the right
					 * bracket line's vector with Pi. */
					bool p = rbLine.V.AngleTo(v) >= (float) Math.PI;
					// Set inside and outside atom.
					if (p)
					{
						bracket.AddInsideAtom(bond, bond.FirstAtom);
						bracket.AddOutsideAtom(bond, bond.SecondAtom);
					}
					else
					{
						bracket.AddInsideAtom(bond, bond.SecondAtom);
						bracket.AddOutsideAtom(bond, bond.FirstAtom);
					}
				}
			}
		}

		/// <summary>
		/// Checks routes inside inner brackets.
		/// </summary>
		private void CheckInnerBracketInsideRoute()
		{
			// Local variables.
			BondData [] leftBonds, rightBonds;
			AbstractAtomBaseData inAtom, inAtom2;

			// Iterate all brackets.
			foreach (Bracket bracket in brackets)
			{
				// We only need to deal with inner brackets...
				if (bracket.IsInnerBracket)
				{
					// Retrieve left and right crossing bonds.
					leftBonds = bracket.LeftCrossingBonds;
					foreach (BondData bond in leftBonds)
					{
						// Starts a walk from each left inside atom. Every right inside atom must
						// be reached, or the bracket encloses two parts with no bond route between
						// them.
						inAtom = bracket.GetInsideAtom(bond);
						CollectInsideAtoms(inAtom, bracket);
					}
					rightBonds = bracket.RightCrossingBonds;

					// Iterate all right crossing bonds
					foreach (BondData bond in rightBonds)
					{
						// Retrieve the inside atom.
						inAtom2 = bracket.GetInsideAtom(bond);

						// If the inside atom isn't a contained atom...
						if (!bracket.ContainsAtom(inAtom2))
							// ... throw an exception.
							throw new ExportException(ExportReasons.NoBondRouteBetweenBrackets,
								bracket.BracketData);
					}

				}
			}
		}

		/// <summary>
		/// Collects inside atoms of a (inner) bracket recursively.
		/// </summary>
		/// <param name="atom">The atom to add to the inside atoms.</param>
		/// <param name="bracket">The bracket to add atoms to.</param>
		private void CollectInsideAtoms(AbstractAtomBaseData atom, Bracket bracket)
		{
			// Local variables.
			BondData bond;

			// If atom already is part of the inside atoms of the bracket...
			if (bracket.ContainsAtom(atom))
				// ... return.
				return;

			// If the atom is a outside atom...
			if (bracket.IsOutsideAtom(atom))
				// ... throw an exception.
				throw new ExportException(ExportReasons.BracketInsideConnectedToOutside,
					bracket.BracketData);

			// Add atom to inside atoms.
			bracket.AddAtom(atom);

			// Iterate all connected bonds...
			for (int i = 0; i < atom.ConnectedBondCount; i++)
			{
				// ... and if the bond is no crossing bond...
				bond = atom.GetConnectedBond(i);
				// Crossing bonds are not followed, so the walk stays inside. The ContainsAtom
				// check at the start stops it on ring closures, and reaching an outside atom by
				// another path throws. Recursion depth grows with the length of the chain.
				if (!bracket.IsCrossingBond(bond))
					// ... call this method for the bond's partners (recursively).
					CollectInsideAtoms(bond.GetPartner(atom), bracket);
			}
		}
		#endregion


		/// <summary>
		/// An outer bracket takes whole fragments whose atomic centroid lies inside its corner
		/// polygon. A fragment that only partly overlaps counts by its centroid alone, and one
		/// fragment can be added to several brackets.
		/// </summary>
		private void CollectOuterBracketFragments()
		{
			// Local variables.
			PointF [] p;

			// Retrieve all fragments from container.
			ObjectDataContainer[] frags = container.FragmentObjects;

			// Create "centers of gravity" points for each fragment.
			p = new PointF [frags.Length];
			// Centroids are computed once and reused for every bracket.
			for (int i = 0; i < frags.Length; i++)
				p[i] = frags[i].AtomicCentroid;

			PolygonF bp;

			// Iterate all brackets.
			foreach (Bracket bracket in brackets)
			{
				// If the bracket is an outer regular, "(" or ")", bracket...
				if (bracket.IsOuterBracket)
				{
					// ... create polygon from bracket corners.
					bp = new PolygonF
						( new PointF [] { bracket.BracketData.BottomLeft,
						bracket.BracketData.BottomRight,
						bracket.BracketData.TopRight,
						bracket.BracketData.TopLeft } );

					// Iterate all cog points.
					for (int i = 0; i < p.Length; i++)
						// If the bracket polygon contains the cog point...
						if (bp.Contains(p[i]))
							// ... add the fragment from the "frags" array to the bracket.
							AddFragmentToBracket(bracket, frags[i]);
				}
			}

		}

		/// <summary>
		/// Adds all atoms of a fragment to a bracket.
		/// </summary>
		/// <param name="bracket">The bracket to add the fragment's atoms to.</param>
		/// <param name="fragment">The fragment to add.</param>
		private void AddFragmentToBracket(Bracket bracket, ObjectDataContainer fragment)
		{
			// Iterate all member objects of the fragment...
			foreach (AbstractObjectData obj in fragment)
				// ... and if the object is an atom...
				if (obj.MainObjectType == MainObjectTypes.Atom)
					// ... add it to the bracket.
					bracket.AddAtom((AbstractAtomBaseData) obj);
		}

		/// <summary>
		/// Gets a value indicating whether to brackets have some atoms in common.
		/// </summary>
		/// <param name="bracket1">First bracket.</param>
		/// <param name="bracket2">Second bracket.</param>
		/// <returns>True if the brackets have atoms in common, false otherwise.</returns>
		private bool HaveCommonAtoms(Bracket bracket1, Bracket bracket2)
		{
			// Atoms are compared by reference, checking every pair (n times m comparisons).
			AbstractAtomBaseData [] a1 = bracket1.ContainedAtoms;
			AbstractAtomBaseData [] a2 = bracket2.ContainedAtoms;

			foreach (AbstractAtomBaseData v1 in a1)
				foreach (AbstractAtomBaseData v2 in a2)
					if (v1 == v2)
						return true;
			return false;

		}
	}
}
