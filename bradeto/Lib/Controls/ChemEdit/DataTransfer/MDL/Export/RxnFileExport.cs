/*
 * Turns an editor container holding one reaction arrow into a reaction file. Export splits off the
 * exportable object types, rescales a clone to a requested average bond length and moves it to a
 * given top-left point. An instance then finds the arrow, sorts pluses and fragments into reactant
 * and product sides, and walks outward from the arrow along the pluses, cutting fragments into
 * molecules written by MolFileExport. The plus and fragment lists are shared state consumed in
 * that order, so RetrieveArrow must run before assignment and assignment before the export passes.
 */
using System;
using System.Collections;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export
{
	internal sealed class RxnFileExport
	{
		private ObjectDataContainer container;
		private ArrowData arrow;
		private RxnFile rxnFile = new RxnFile();

		private ArrayList reactantPlusses;
		private ArrayList reactantFragments;
		private ArrayList productPlusses;
		private ArrayList productFragments;

		private RxnFileExport(ObjectDataContainer container)
		{
			this.container = container;
		}


        public static RxnFile Export(ObjectDataContainer container, float rxnFileBondLength, PointF rxnFileUpperLeft, out ObjectDataContainer filteredObjects)
        {
            // filter container
            ObjectDataContainer exportable;

            // Object types the file does not carry go to filteredObjects, so the caller can see
            // what was left out.
            FilterContainer(container, out exportable, out filteredObjects);

            // preprocessing of arrow coordinates
            ObjectDataContainer c = (ObjectDataContainer)exportable.Clone();

            if (c.BondCount > 0)
            {
                // The factor sets the average bond length to rxnFileBondLength: with an average of
                // 25 and a target of 1 the factor is 0.04. With no bonds or a non-positive
                // average, no scaling happens.
                float bondLength = c.AverageBondLength;

                if (bondLength > 0)
                {
                    float factor = rxnFileBondLength / bondLength;
                    TransformationF t = new TransformationF();
                    t.Scale(factor, factor);

                    c.Transform(t);
                }
            }

            if (c.ProvidesPositions)
            {
                // The translation moves the container's top-left position onto rxnFileUpperLeft.
                VectorF v = rxnFileUpperLeft - c.TopLeftPosition;
                TransformationF t = new TransformationF();
                t.Translate(v);

                c.Transform(t);
            }

            // export
            try
            {
                // The untransformed input container is exported first and its result discarded;
                // any error it raises leaves the method as an ExportException.
                RxnFileExport.Export(container);
            }
            catch (ExportException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new ExportException(e);
            }

            // The returned file comes from the scaled and translated clone; exceptions of other
            // types are wrapped in ExportException.
            try
            {
                // with preprocessing
                return RxnFileExport.Export(c);
            }
            catch (ExportException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new ExportException(e);
            }
        }


	    /// <summary>
	    /// Partitions the container by MainObjectType into exportable data and everything else, so
	    /// each item lands in exactly one of the two.
	    /// </summary>
	    private static void FilterContainer(ObjectDataContainer container, out ObjectDataContainer exportable, out ObjectDataContainer filtered)
		{
            exportable = new ObjectDataContainer();
            filtered = new ObjectDataContainer();

			foreach (AbstractObjectData d in container)
			{
				switch (d.MainObjectType)
				{
					case MainObjectTypes.Atom:
					case MainObjectTypes.Bond:
					case MainObjectTypes.Bracket:
					case MainObjectTypes.ChiralFlag:
					case MainObjectTypes.Arrow:
					case MainObjectTypes.Plus:
                    case MainObjectTypes.Fragment:
                    case MainObjectTypes.MetalBond:

						exportable.Add(d);
						break;

					default:
                        filtered.Add(d);
						break;
				}
			}
		}


        #region Export Frame
        public static RxnFile Export(ObjectDataContainer c)
		{
			RxnFileExport rxnFileExport = new RxnFileExport(c);
			return rxnFileExport.Export();
		}

		private RxnFile Export()
		{
			RetrieveArrow();
			AssignPlussesAndFragments();

			ExportReactants();		
			ExportProducts();

			return rxnFile;
		}
        #endregion

        #region Retrieve Arrow
        private void RetrieveArrow()
		{
			ArrowData[] arrows = container.Arrows;

			// Zero arrows and several arrows both fail, because the reaction sides are measured
			// against a single arrow.
			if (arrows.Length != 1)
			{
				throw new ExportException(ExportReasons.NeedExactlyOneArrow);
			}

			arrow = arrows[0];
		}
        #endregion

        #region Assign Pluses And Fragments
        private void AssignPlussesAndFragments()
		{
			// The divider method is tried first; the vertical split runs only when it returns
			// false, and it resets the lists itself.
			if (AssignPlussesAndFragmentsMethod1())
			{
				return;
			}
			if (AssignPlussesAndFragmentsMethod2())
			{
				return;
			}

			throw new ExportException(ExportReasons.CouldNotDetermineReactantsAndProducts);
		}


		/// <summary>
		/// Places two lines perpendicular to the arrow, one through its tail and one through its
		/// head. A plus or fragment centroid must lie Left of the tail line to be a reactant or
		/// Right of the head line to be a product; anything between the lines makes the method
		/// return false.
		/// </summary>
		private bool AssignPlussesAndFragmentsMethod1()
		{
			reactantPlusses = new ArrayList();
			productPlusses = new ArrayList();

			reactantFragments = new ArrayList();
			productFragments = new ArrayList();


			LineF lineA = new LineF(arrow.EndPosition, arrow.HeadPosition);

			LineF dividerA1 = new LineF(lineA.P1, 
				lineA.V.AngleVector((float)MathRoutines.Deg2Rad(270)));

			LineF dividerA2 = new LineF(lineA.P2, 
				lineA.V.AngleVector((float)MathRoutines.Deg2Rad(270)));

			PlusData[] pluses = container.Plusses;
			
			foreach (PlusData p in pluses)
			{
				Sides s1 = GetSide(dividerA1, p.Position);
				Sides s2 = GetSide(dividerA2, p.Position);

				if (s1 == Sides.Left)
				{
					reactantPlusses.Add(p);
				}
				else if (s2 == Sides.Right)
				{
					productPlusses.Add(p);
				}
				else
				{
					return false;
				}
			}
			
			ObjectDataContainer[] fragments = container.ReactionFragments;

			foreach (ObjectDataContainer c in fragments)
			{
				PointF p = c.Centroid;
				Sides s1 = GetSide(dividerA1, p);
				Sides s2 = GetSide(dividerA2, p);

				if (s1 == Sides.Left)
				{
					reactantFragments.Add(c);
				}
				else if (s2 == Sides.Right)
				{
					productFragments.Add(c);
				}
				else
				{
					return false;
				}				
			}

			return true;
		}

		/// <summary>
		/// Handles arrows that are not close to horizontal by splitting on the Y coordinate of the
		/// arrow's center. Arrows within 10 degrees of horizontal (below 10, above 350, or between
		/// 170 and 190) return false.
		/// </summary>
		private bool AssignPlussesAndFragmentsMethod2()
		{
			reactantPlusses = new ArrayList();
			productPlusses = new ArrayList();

			reactantFragments = new ArrayList();
			productFragments = new ArrayList();

			
			LineF line = new LineF(arrow.EndPosition, arrow.HeadPosition);

			float horizontalTolerance = 10;


			float degrees = (float)MathRoutines.Rad2Deg(line.V.AngleToE0);

			if (degrees > 360 - horizontalTolerance ||
				degrees < horizontalTolerance ||
				degrees > (180 - horizontalTolerance) && 
				degrees < (180 + horizontalTolerance) ) 
			{
				return false;
			}

			float separator = line.Center.Y;

			ArrayList leftPlusses;
			ArrayList leftFragments;

			ArrayList rightPlusses;
			ArrayList rightFragments;

			// The side holding the arrow tail (P1, EndPosition) receives the reactants: with the
			// tail at a smaller Y than the center, objects with smaller Y are reactants.
			if (line.P1.Y < separator)
			{
				leftPlusses = reactantPlusses;
				leftFragments = reactantFragments;

				rightPlusses = productPlusses;
				rightFragments = productFragments;
			}
			else
			{
				leftPlusses = productPlusses;
				leftFragments = productFragments;

				rightPlusses = reactantPlusses;
				rightFragments = reactantFragments;
			}

			PlusData[] pluses = container.Plusses;
			
			foreach (PlusData p in pluses)
			{
				// A plus exactly on the separator goes to the first side, while a fragment
				// centroid on it goes to the second, because this test uses <= and the fragment
				// test uses <.
				if (p.Position.Y <= separator)
				{
					leftPlusses.Add(p);
				}
				else
				{
					rightPlusses.Add(p);
				}
			}
			
			ObjectDataContainer[] fragments = container.ReactionFragments;

			foreach (ObjectDataContainer c in fragments)
			{
				PointF p = c.Centroid;

				if (p.Y < separator)
				{
					leftFragments.Add(c);
				}
				else
				{
					rightFragments.Add(c);
				}				
			}

			return true;
		}
        #endregion

        #region Extract Reactants
        /// <summary>
        /// Walks outward from the arrow tail: each step takes the remaining reactant plus nearest
        /// the last position and gathers the fragments between them as one reactant. Inserting at
        /// index 0 puts the molecule farthest from the arrow first.
        /// </summary>
        private void ExportReactants()
		{
			int n = 0;
			PointF lastArrowPos = arrow.EndPosition;

			while (reactantPlusses.Count > 0)
			{
				PlusData p = ExtractNearestPlus(lastArrowPos, reactantPlusses);

                // (left)           (right)
                // reactantPlus     fragment     lastArrowPos
                LineF divider = new LineF(p.Position, lastArrowPos);

                LineF dividerO2 = new LineF(p.Position, 
                    divider.V.AngleVector((float)MathRoutines.Deg2Rad(270)));

				ObjectDataContainer c = ExtractAllFragmentsOnSide(dividerO2, Sides.Right, reactantFragments);
                rxnFile.InsertReactant(MolFileExport.Export(c), 0);
				
				n++;
				lastArrowPos = p.Position;
			}

			// Fragments left after all pluses form the outermost reactant. If pluses were found
			// but no fragments remain, an empty container is still exported; with no pluses and no
			// fragments, no reactant is added.
			if (reactantFragments.Count > 0 || n > 0)
			{
				ObjectDataContainer c = new ObjectDataContainer();

				foreach (ObjectDataContainer o in reactantFragments)
				{
					c.AddContainerContents(o);
				}

				rxnFile.InsertReactant(MolFileExport.Export(c), 0);
			}
		}

		/// <summary>
		/// Mirrors ExportReactants but starts at the arrow head; AddProduct appends, so products
		/// run from nearest the arrow to farthest.
		/// </summary>
		private void ExportProducts()
		{
			int n = 0;
			PointF lastArrowPos = arrow.HeadPosition;

			while (productPlusses.Count > 0)
			{
				PlusData p = ExtractNearestPlus(lastArrowPos, productPlusses);

                // (left)           (right)
                // lastArrowPos     fragment   productPlus
                LineF divider = new LineF(lastArrowPos, p.Position);

                LineF dividerO2 = new LineF(p.Position, 
					divider.V.AngleVector((float)MathRoutines.Deg2Rad(270)));

                ObjectDataContainer c = ExtractAllFragmentsOnSide(dividerO2, Sides.Left, productFragments);
                rxnFile.AddProduct(MolFileExport.Export(c));

				n++;
				lastArrowPos = p.Position;
			}

			if (productFragments.Count > 0 || n > 0)
			{
				ObjectDataContainer c = new ObjectDataContainer();

				foreach (ObjectDataContainer o in productFragments)
				{
					c.AddContainerContents(o);
				}

				rxnFile.AddProduct(MolFileExport.Export(c));
			}
		}
        #endregion

        #region Horizontal RxnPlusFrame
        /// <summary>
        /// Classifies p by the angle from the line's direction to the vector from its start point
        /// to p: up to pi counts as Right, anything larger as Left.
        /// </summary>
        private Sides GetSide(LineF line, PointF p)
		{
			if (line.V.AngleTo(new VectorF(line.P1, p)) <= (float)System.Math.PI)
			{
				return Sides.Right;
			}
			else
			{
				return Sides.Left;
			}
		}
        #endregion

        #region Vertical RxnPlusFrame
        /// <summary>
        /// Linear scan for the plus closest to p; on equal distances the first one wins. The found
        /// plus is removed from the list, so repeated calls consume the pluses.
        /// </summary>
        private PlusData ExtractNearestPlus(PointF p, ArrayList plusses)
		{
			PlusData result = null;
			float shortestDistance = float.MaxValue;
			
			foreach (PlusData o in plusses)
			{
				float distance = new LineF(o.Position, p).Length;

				if (distance < shortestDistance)
				{
					shortestDistance = distance;
					result = o;
				}
			}

			plusses.Remove(result);

			return result;
		}

		private ObjectDataContainer ExtractAllFragmentsOnSide(LineF divider, Sides side, ArrayList fragments)
		{
			// Matches are collected first and removed afterwards, because removing from an
			// ArrayList inside its foreach makes the enumerator throw.
			ArrayList extracted = new ArrayList();

			foreach (ObjectDataContainer c in fragments)
			{
				PointF p = c.Centroid;

				if (GetSide(divider, p) == side)
				{
					extracted.Add(c);
				}
			}
			
			ObjectDataContainer result = new ObjectDataContainer();

			foreach (ObjectDataContainer o in extracted)
			{
				fragments.Remove(o);
				result.AddContainerContents(o);
			}

			return result;
		}
        #endregion

        #region Member Types
        private enum Sides
		{
			Left, Right
		}
        #endregion
    }
}
