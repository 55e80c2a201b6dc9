using System;
using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Bonds;	// AbstractBond
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Helpers;
using bradeto.Lib.Drawing.TextHelpers;

using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms
{
	/// <summary>
	/// A class that represents a chemical atom with the following properties:
	/// - Name, formula, H's, etc
	/// </summary>
	internal class PSEAtom : AbstractAtom
	{
		/// <summary>
		/// Null until the first Calculate. It is rebuilt by SetBoundingShape on each Calculate.
		/// </summary>
		private IEdgeShaped boundingShape = null;

		// The atom + all decorators
		AbstractAtomPart decoratedAtom = null;

        /// <summary>Stores if we must print the symbol or only a dot</summary>
		private bool symbolIsDrawn = true;
        /// <summary>Stores in which directlion the hydrogens were printed</summary>
        private HydrogenDecorator.HydrogenAlignments hydrogenAlignment = HydrogenDecorator.HydrogenAlignments.East;

		/// <summary>
		/// Set only when the atom has a nonzero mapping number. Its rectangle is read only under
		/// the same condition.
		/// </summary>
		private PrecalcedText ptAtomMappingNumber = new PrecalcedText();

		public PSEAtom(Sketch owner, PSEAtomData atomData)
			: base(owner, atomData)
		{ ; }

		private PSEAtomData AtomData { get { return (PSEAtomData) ObjectData; } }

		#region ConnectToCenter

		/// <summary>
		/// True if no atom symbol is drawn, so that connections to the center are allowed.
		/// </summary>
		public override bool ConnectToCenter
		{
			get
			{
				// Reads the computed property, not the symbolIsDrawn field cached by Calculate, so
				// it reflects the current bonds and hydrogens even before Calculate.
				return ! SymbolIsDrawn;
			}
		}

		#endregion

		#region BoundingShape

		/// <summary>
		/// The atom's outline without the mapping number. CalculateAtomMappingNumber raycasts
		/// against it, so it depends on symbolIsDrawn and decoratedAtom set by CalculateAtom.
		/// </summary>
		private IEdgeShaped BoundingShapeWithoutAtomMapping
		{
			get
			{
				if (symbolIsDrawn)
					return decoratedAtom.BoundingShape;
				else
					return DotBoundingRectangle;
			}
		}

		private Rectangle DotBoundingRectangle
		{
			get
			{
				// A BondWidth square centered on the atom. For a hot spot it is widened to the
				// marker square, so the larger of the two wins.
				Rectangle pointRect = new Rectangle(AtomData.Position.X - 0.5f * Sketch.BondConfiguration.BondWidth,
					AtomData.Position.Y - 0.5f * Sketch.BondConfiguration.BondWidth,
					Sketch.BondConfiguration.BondWidth, Sketch.BondConfiguration.BondWidth);
				if (!IsHotSpot)
					return pointRect;
				else
				{
					Rectangle markerRect = new Rectangle(
						AtomData.Position.X - 0.5f * Sketch.AtomConfiguration.HotSpotMarkerWidth, 
						AtomData.Position.Y - 0.5f * Sketch.AtomConfiguration.HotSpotMarkerWidth, 
						Sketch.AtomConfiguration.HotSpotMarkerWidth, Sketch.AtomConfiguration.HotSpotMarkerWidth);
					return pointRect.Union(markerRect);
				}
			}
		}

		/// <summary>Gets the bounding rectangle of the atom without wiggle room. </summary>
		public override IEdgeShaped BoundingShape
		{
			get 
			{ 
				if (boundingShape == null)
					return null;
				// A clone is returned so callers cannot alter the cached shape.
				return (IEdgeShaped) boundingShape.Clone(); 
			}
		}

		/// <summary>
		/// Esp. the atom mapping number is taken into account
		/// </summary>
		private void SetBoundingShape()
		{
			MultiRectangle mrect = new MultiRectangle();
			if (symbolIsDrawn)
				mrect.Add(decoratedAtom.BoundingShape);
			else
				mrect.Add(DotBoundingRectangle);

			// Same condition as in Draw, so the bounding shape covers exactly what is drawn.
			if (AtomData.AtomAtomMappingNumber != 0)
				if (Sketch.AtomConfiguration.ShowAtomMappingNumbers)
					mrect.Add(ptAtomMappingNumber.BoundingRectangleF);

			boundingShape = mrect;
		}

		#endregion
        #region Draw Methods

		/// <summary>Returns true if a dot must be drawn. Example: Methylene without adjazent bond.</summary>
		private bool IsDotDrawn
		{
			get
			{
				PSEAtomData atom = AtomData;
				// Returns true at the first bond that allows a dot. A bond without a visual object
				// ends the scan with false, even if later bonds would allow it. No bonds gives
				// false.
				for (int i = 0; i < atom.ConnectedBondCount; i++)
				{
					BondData bondData = atom.GetConnectedBond(i);
					AbstractBond bond = (AbstractBond) Sketch.GetVisualObjectOf(bondData);
					if (bond == null)
						return false;
					if (bond.IsDotAllowed(this))
						return true;
				}
				return false;
			}
		}

		/// <summary>Draws a dot in an ordinary bond width size, e.g. for Methylene.</summary>
		protected void DrawDot()
		{
			// When no dot is allowed, the hot-spot marker is not drawn either.
			if (!IsDotDrawn)
				return;

			Brush fillBrush;
			if (ObjectData.Color.IsEmpty)
				fillBrush = Sketch.BondConfiguration.BondBrush;
			else
				fillBrush = new SolidBrush(ObjectData.Color);

			// Without an atom color the dot uses the bond brush, so it matches the adjacent bond
			// lines.
			DrawGraphics.FillEllipse(fillBrush, 
				AtomData.Position.X - 0.5f * Sketch.BondConfiguration.BondWidth, 
				AtomData.Position.Y - 0.5f * Sketch.BondConfiguration.BondWidth, 
				Sketch.BondConfiguration.BondWidth, Sketch.BondConfiguration.BondWidth);
			if (IsHotSpot)
			{
				DrawGraphics.FillRectangle(Sketch.AtomConfiguration.HotSpotBrush,
					AtomData.Position.X - 0.5f * Sketch.AtomConfiguration.HotSpotMarkerWidth, 
					AtomData.Position.Y - 0.5f * Sketch.AtomConfiguration.HotSpotMarkerWidth, 
					Sketch.AtomConfiguration.HotSpotMarkerWidth, Sketch.AtomConfiguration.HotSpotMarkerWidth);
			}
		}

		/// <summary>
		/// Draw the atom with its hydrogen's and decorators.
		/// This method uses already calulated postitions. It had to be calculated in Calculate().
		/// </summary>
		public override void Draw()
		{	
			// Relies on symbolIsDrawn and decoratedAtom from the last Calculate.
			if (symbolIsDrawn)
				decoratedAtom.Draw();
			else
				DrawDot();

			if (AtomData.AtomAtomMappingNumber != 0)
				if (Sketch.AtomConfiguration.ShowAtomMappingNumbers)
					ptAtomMappingNumber.Draw(DrawGraphics, Sketch.AtomConfiguration.AtomMappingFont, 
						Sketch.AtomConfiguration.AtomMappingBrush);
		}

		#endregion

		#region Calculate Methods

		/// <summary>
		/// Calculates the drawing of the atoms with its hydrogen's and decorators.
		/// </summary>
		public override void Calculate()
		{
			base.Calculate();
			// The order matters. CalculateAtom sets symbolIsDrawn and decoratedAtom. The mapping
			// number raycasts against that outline. SetBoundingShape then needs both the outline
			// and the placed number.
			CalculateAtom();
			CalculateAtomMappingNumber();
            SetBoundingShape();
		}

		/// <summary>
		/// Calculates the drawing of the atoms with its hydrogen's and decorators.
		/// </summary>
		private void CalculateAtom()
		{
			// Cached because the property recomputes hydrogen counts on every read.
			symbolIsDrawn = SymbolIsDrawn;
			// When no symbol is drawn, decoratedAtom keeps its old value. It is only read while
			// symbolIsDrawn is true.
			if (! symbolIsDrawn)
				return;

			// Let's decorate the atom
			hydrogenAlignment = HydrogenAlignment;
			decoratedAtom = GetDecoratedAtom(this, hydrogenAlignment);
			decoratedAtom.Calculate();
		}

		#endregion
		#region Decorators

		#region Hydrogens
		/// <summary>
		/// Depending on the SmplHydrogenDisplayMode of the Atom
		/// and atom type or connected bonds the atom explicit hydrogen
		/// count is calculated.
		/// </summary>
		/// <returns>Atom hydrogen count.</returns>
		private int GetAtomHydrogenCount()
		{
			bool dummy = false;
			// The recalculated flag is not needed here and is discarded.
			return GetAtomHydrogenCount(ref dummy);
		}

		/// <summary>
		/// Depending on the SmplHydrogenDisplayMode of the Atom
		/// and atom type or connected bonds the atom explicit hydrogen
		/// count is calculated.
		/// </summary>
		/// <param name="HydrogensCalced">Reference to Boolean which will be true if
		/// the H count is calculated, else false.</param>
		/// <returns>Atom hydrogen count.</returns>
		private int GetAtomHydrogenCount( ref bool HydrogensCalced)
		{
			// Any exception while reading atom data yields -1 instead of propagating.
			try
			{
				bool isHetero = AtomData.IsHetero;
				bool isTerminal = AtomData.IsTerminal;

                // ShowNone uses only the manually entered hydrogens. ShowHetero, ShowTerminal and
                // ShowHeteroTerminal use implicit hydrogens only for hetero atoms, terminal atoms,
                // or either. ShowAll always uses them. An unknown mode yields 0.
                switch (Sketch.AtomConfiguration.HydrogenDisplayMode)
				{
					case HydrogenDisplayModes.ShowNone:
						return GetAtomHydrogenCountManual(ref HydrogensCalced);
					case HydrogenDisplayModes.ShowHetero:
						if (!isHetero)
							return GetAtomHydrogenCountManual(ref HydrogensCalced);
						return GetAtomHydrogenCountImplicit(ref HydrogensCalced);
					case HydrogenDisplayModes.ShowTerminal:
						if (!isTerminal)
							return GetAtomHydrogenCountManual(ref HydrogensCalced);
						return GetAtomHydrogenCountImplicit(ref HydrogensCalced);
					case HydrogenDisplayModes.ShowHeteroTerminal:
						if (!isTerminal && !isHetero)
							return GetAtomHydrogenCountManual(ref HydrogensCalced);
						return GetAtomHydrogenCountImplicit(ref HydrogensCalced);
					case HydrogenDisplayModes.ShowAll:
						return GetAtomHydrogenCountImplicit(ref HydrogensCalced);
					default:
						return 0;
				}
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Return hydrogen count manuelly entered.
		/// </summary>
		/// <param name="HydrogensCalced">Reference to Boolean which will be true if
		/// the H count is calculated, else false.</param>
		/// <returns>Hydrogen count.</returns>
		private int GetAtomHydrogenCountManual(ref bool HydrogensCalced)
		{
			HydrogensCalced = false;

			int h = AtomData.HydrogenCount;
			int lh = AtomData.LocalHydrogenCount.LocalHydrogenCount;
			// Get bond valences
			int va = Math.Max(AtomData.Valence, 0) + AtomData.ConnectedBondValence;
			int sum = h + va;

			// The local count is returned even when it exceeds h + va. The flag only marks that
			// case. For example, with h 1, va 2 and lh 4, the sum is 3, so the flag is true and 4
			// is returned.
			HydrogensCalced = lh > sum;
			return lh;
		}

		/// <summary>
		/// Return the implicit hydrogen count.
		/// </summary>
		/// <param name="HydrogensCalced">Reference to Boolean which will be true if
		/// the H count is calculated, else false.</param>
		/// <returns>Implicit hydrogen count.</returns>
		private int GetAtomHydrogenCountImplicit(ref bool HydrogensCalced)
		{
			HydrogensCalced = false;
			try
			{
				// The number of hydrogen atoms attached to this atom
				int h = AtomData.HydrogenCount;

				// Get bond valences
				int va = Math.Max(AtomData.Valence, 0) + AtomData.ConnectedBondValence;
				
				// Sum it up
				int sum = h + va;

				// Get explicit hydrogen count
				int lh = AtomData.LocalHydrogenCount.LocalHydrogenCount;
				int ld = AtomData.LocalHydrogenCount.LocalDeuteriumCount;
				int lt = AtomData.LocalHydrogenCount.LocalTritiumCount;

				// Mark as calculated if H is less than the explicit hydrogen
				if (h < lh)
					HydrogensCalced = true;
				// h drops one at a time while h + ld + lt exceeds the original sum, but never
				// below lh. For example, h 3, lh 0, ld 2, lt 0, va 0 give sum 3. h then falls to
				// 2, then 1, where 1 + 2 is no longer above 3, so 1 is returned.
				while (h - lh > 0)
				{
					// Decrease hydrogen atoms to display if H + D + T is
					// greater than sum
					if (h + ld + lt > sum)
						h--;
					else
						break;
				}

				return Math.Max(h, lh);
			}
			catch
			{
				return -1;
			}
		}

        /// <summary>
        /// Calculates the local hydrogen count (i.e. the hydrogen visualized as separated atoms).
        /// </summary>
        /// <param name="Info">Ref. Receives the hydrogen, deuterium and tritium counts and
        /// whether they had to be recalculated.</param>
        /// <returns>True, if no error occured, false otherwise.</returns>
        protected bool CalculateHydrogenCount(ref HydrogenInfo Info)
		{
			Info.HydrogenRecalced = false;
			Info.DeuteriumRecalced = false;
			Info.TritiumRecalced = false;
			try
			{
				// Get a count of implicit hydrogens that we want to draw.
				int hydrogenCount = GetAtomHydrogenCount( ref Info.HydrogenRecalced);
				int deuteriumCount = AtomData.LocalHydrogenCount.LocalDeuteriumCount;
				int tritiumCount = AtomData.LocalHydrogenCount.LocalTritiumCount;
				Info.HydrogenCount = hydrogenCount;
				Info.DeuteriumCount = deuteriumCount;
				Info.TritiumCount = tritiumCount;

				// Adjust if too much isotopes
				int shc = AtomData.HydrogenCount;
				// Each pass takes one tritium first, then one deuterium. When only hydrogen is
				// left, the hydrogen flag is set and the loop stops. The loop only decides the
				// Recalced flags.
				while (Info.TotalCount > shc)
				{
					if (Info.TritiumCount > 0)
					{
						Info.TritiumCount = Info.TritiumCount - 1;
						Info.TritiumRecalced = true;
					}
					else if (Info.DeuteriumCount > 0)
					{	
						Info.DeuteriumCount = Info.DeuteriumCount - 1;
						Info.DeuteriumRecalced = true;
					}
					else
					{
						// tritiumCount == 0 && deuteriumCount == 0
						Info.HydrogenRecalced = true;
						break;
					}
				}

				// Restore old values
				Info.HydrogenCount = hydrogenCount;
				Info.DeuteriumCount = deuteriumCount;
				Info.TritiumCount = tritiumCount;

				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion
		#region Create the atom with decorators

		/// <summary>
		/// Returns the atom with all its decorators, that is bond wings,
		/// Mass numbers, Hydrogens, Charges, or radical electrons.
		/// </summary>
		/// <param name="parent">Parent Object (i.e. this atom).</param>
		/// <param name="hydrogenAlignment">Alignment of the hydrogens to the atoms symbol.</param>
		/// <returns>Reference to the new created (decorated) atom.</returns>
		public AbstractAtomPart GetDecoratedAtom(AbstractAtom parent, HydrogenDecorator.HydrogenAlignments hydrogenAlignment)
		{
            String atomSymbol = AtomData.Atom.AtomSymbol;
			// Hydrogen
			if (AtomData.Atom.PSEIndex == 1)
			{
				// Hydrogen with isotope 2 or 3 is written as D or T and so gets no mass decorator.
				// Any other hydrogen isotope keeps "H" plus an IsotopeDecorator.
				if (AtomData.Isotope == 2)
					atomSymbol = "D";
				else if (AtomData.Isotope == 3)
					atomSymbol = "T";
			}

			AbstractAtomPart part = new MainSymbol(parent, atomSymbol);

			if (AtomData.Isotope != 0)
			{
                if (!atomSymbol.Equals("D") && !atomSymbol.Equals("T"))
					part = new IsotopeDecorator(part, AtomData.Isotope);
			}

			// Because of a bug in chemDraw we had to order the atom representations
			if (EditorStyle.Current.Style == EditorStyles.ChemDraw)
				part = GetDecoratedAtomChemDraw(hydrogenAlignment, part);
			else if (EditorStyle.Current.Style == EditorStyles.AccordDraw)
				part = GetDecoratedAtomAccordDraw(hydrogenAlignment, part);

			// Add some attributes
			if (AtomData.RingBondCount != 0 || AtomData.SubstitutionCount != 0 || AtomData.Unsaturated)
				part = new RbScUnsDecorator(part, AtomData.RingBondCount,
					AtomData.SubstitutionCount, AtomData.Unsaturated);
			if (AtomData.InvRetConfig != 0 || AtomData.ExactChange)
				part = new InvRetECDecorator(part, AtomData.InvRetConfig, AtomData.ExactChange);

			return part;
		}

		private AbstractAtomPart GetDecoratedAtomChemDraw(
			HydrogenDecorator.HydrogenAlignments HydrogenAlignment, AbstractAtomPart Part)
		{
			// A null part, or a failed hydrogen calculation, yields null instead of a partly
			// decorated atom.
			if (Part == null)
				return null;

			HydrogenInfo Info = new HydrogenInfo();
			if (! CalculateHydrogenCount(ref Info))
				return null;
			// Zusaetzliche Wasserstoffe muessen angehangen werden.
			if (Info.TotalCount > 0)
				Part = new HydrogenDecorator(Part, HydrogenAlignment, Info);

			if (AtomData.NoImplicitH)
				Part = new NoImplicitHDecorator(Part);

			if (AtomData.Charge != 0)
                Part = new ChargeDecorator(Part, AtomData.Charge);

			if (AtomData.RadicalType != RadicalTypes.None)
				Part = new RadicalDecorator(Part, AtomData.RadicalType);

            // -1 means no valence is shown.
            if (AtomData.Valence != -1)
				Part = new ValenceDecorator(Part, AtomData.Valence);

			return Part;
		}

		private AbstractAtomPart GetDecoratedAtomAccordDraw(
			HydrogenDecorator.HydrogenAlignments HydrogenAlignment, AbstractAtomPart Part)
		{
			if (Part == null)
				return null;

			HydrogenInfo Info = new HydrogenInfo();
			if (! CalculateHydrogenCount(ref Info))
				return null;

			// Zusaetzliche Ladungen muessen angehangen werden.
			if (AtomData.Charge != 0)
				Part = new ChargeDecorator(Part, AtomData.Charge);
			
			// Zusaetzliche Valenzen muessen angehangen werden.
			if (AtomData.Valence != -1)
				Part = new ValenceDecorator(Part, AtomData.Valence);

			// Zusaetzliche Radikalendecorator muss angehang werden.
			if (AtomData.RadicalType != RadicalTypes.None)
				Part = new RadicalDecorator(Part, AtomData.RadicalType);

			// Zusaetzliche Wasserstoffe muessen angehangen werden.
			if (Info.TotalCount > 0)
				Part = new HydrogenDecorator(Part, HydrogenAlignment, Info);

			if (AtomData.NoImplicitH)
				Part = new NoImplicitHDecorator(Part);

			return Part;
		}

		#endregion
		#endregion
		#region Atom Mapping Numbers

		private void CalculateAtomMappingNumber()
		{
			if (AtomData.AtomAtomMappingNumber == 0)
				return;

			VectorF bisector = AtomData.LargestBisector;
			float angle = MathRoutines.Rad2Deg(bisector.AngleToE0);
			// The mapping number is framed by dots, e.g. 5 gives ".5.".
			string text = @"." + AtomData.AtomAtomMappingNumber.ToString() + @".";

			// Determine position of atom mapping number
			// first determine alignment
			PrecalcedText preCalc = new PrecalcedText();
			preCalc.Set(CalcGraphics, Sketch.AtomConfiguration.AtomMappingFont,
				AtomData.Position.X, AtomData.Position.Y, text, 
				GetAtomMappingXAlignment(angle), GetAtomMappingYAlignment(angle), false, false);
			// then determine rectangle on wich to raycast to
			RectangleF rect = preCalc.BoundingRectangleF;

			// Generate the points to be part of our bouding box.
			PointF[] textBoxPoints = new PointF[] {
												  new PointF(AtomData.Position.X, AtomData.Position.Y),
												  new PointF(rect.Left, rect.Top),
												  new PointF(rect.Right, rect.Top),
												  new PointF(rect.Right, rect.Bottom),
												  new PointF(rect.Left, rect.Bottom)
											  };

			// Raycast and determine biggest distance to outer frame.
			float maxDist = 0;
			// Rays go from the atom center and each corner of the trial box along the bisector.
			// The longest hit distance to the atom's outline is how far the text must move to
			// clear it. Rays that miss are ignored. If all miss, maxDist stays 0 and only the
			// configured gap is used.
			foreach (PointF p in textBoxPoints)
			{
				// Raycast to outer frame
				RayF r = new RayF(p, bisector);
				PointF wall = PointF.Null;
				// Only distance of the longest point will be taken into account.
				if (BoundingShapeWithoutAtomMapping.RayIntersects(r, ref wall))
				{
					// Calc distance
					float dist = new LineF(p, wall).Length;

					if (dist > maxDist)
						maxDist = dist;
				}

			}

			// Add some space to max Distance
			if (symbolIsDrawn)
				maxDist += Sketch.AtomConfiguration.AtomMappingNumberDistanceAtomSymbols;
			else
				maxDist += Sketch.AtomConfiguration.AtomMappingNumberDistance;

			// Moves the text out along the bisector by the cleared distance plus the gap.
			bisector = bisector.LengthVector(maxDist);

			PointF pos = AtomData.Position + bisector;
			ptAtomMappingNumber.Set(CalcGraphics, Sketch.AtomConfiguration.AtomMappingFont,
				pos.X, pos.Y, text, GetAtomMappingXAlignment(angle),
				GetAtomMappingYAlignment(angle), false, false);
		}

		private XAlignments GetAtomMappingXAlignment(float angle)
		{
			// Within 45° of 0 the text is left-aligned. Around 180 it is right-aligned, otherwise
			// centered. For example, 90° gives Center, and Top from the Y rule.
			if (angle >= 315 || angle < 45)
				return XAlignments.Left;
			else if (angle >= 135 && angle < 225)
				return XAlignments.Right;
			else 
				return XAlignments.Center;
		}

		private YAlignments GetAtomMappingYAlignment(float angle)
		{
			// Angles below 180° give Top, and 180° to 360° give Bottom.
			if (angle < 180)
				return YAlignments.Top;
			else
				return YAlignments.Bottom;
		}

		#endregion
        #region Helpers

        private HydrogenDecorator.HydrogenAlignments HydrogenAlignment
        {
            get
            {
				// An atom without bonds always shows its hydrogens East.
				if (AtomData.ConnectedBondCount == 0)
					return HydrogenDecorator.HydrogenAlignments.East;

                VectorF bisector = AtomData.LargestBisector;
                float angle = MathRoutines.Rad2Deg(bisector.AngleToE0);

				// If there is only one bond, we will align hydrogens to the other side
				// of the atom.
				if (AtomData.ConnectedBondCount == 1)
				{
					// With one bond only West or East is used: West for a bisector between 110°
					// and 250° inclusive. North and South need two or more bonds.
					if (angle >= 110 && angle <= 250)
						return HydrogenDecorator.HydrogenAlignments.West;
					else
						return HydrogenDecorator.HydrogenAlignments.East;
				}

				// Atom with two or more bonds
                if (angle >= 315 || angle < 45)
                    return HydrogenDecorator.HydrogenAlignments.East;
                else if (angle >= 45 && angle < 135)
                    return HydrogenDecorator.HydrogenAlignments.South;
                else if (angle >= 135 && angle < 225)
                    return HydrogenDecorator.HydrogenAlignments.West;
                else
                    return HydrogenDecorator.HydrogenAlignments.North;
            }
        }

		/// <summary>
		/// A special case is that we step into 180 degree direction.
		/// In this case we dont print hydrogens.
		/// </summary>
		private bool Is180DegreeCase
		{
			get
			{
				PSEAtomData atom = AtomData;
				if (atom.ConnectedBondCount != 2)
					return false;

				BondData bond1 = atom.GetConnectedBond(0);
				BondData bond2 = atom.GetConnectedBond(1);

				float angle = MathRoutines.Rad2Deg(atom.GetBondAngle(bond1, bond2));
				// A 2° tolerance on each side, so 179.5° counts as straight.
				if (angle >= 178.0f && angle <= 182.0f)
					return true;

				return false;
			}
		}

        /// <summary>
        /// Returns true if the symbol has to be drawn.
        /// Atom symbol will not be drawn if the atom is a carbon coming from
        /// an molfile with no hydrogens, or if we are at the 180 degree corner case.
        /// </summary>
        private bool SymbolIsDrawn
        {
            // The checks run in this order, and the first match decides. The later ones compute
            // hydrogen counts and are the costliest.
            get
            {
                // Hetero atoms always show their symbol
                if (AtomData.IsHetero)
                    return true;

                // Show the symbol in the 180 degree corner
                if (Is180DegreeCase)
                    return true;

                // If it's a single atom which was read from an molfile, print the symbol
                if (AtomData.ConnectedBondCount == 0)
                    return true;

                // A non-hetero bonded atom shows no symbol when it would display no hydrogens,
                // whatever the display mode.
                if (!DisplayHydrogens)
                    return false;

                if (AtomData.LocalHydrogenCount.TotalCount == 0)
                {
					// Not an explicit hydrogen, so test the display mode.
					bool isTerminal = AtomData.IsTerminal;
					// Hetero atoms already returned above, so ShowHetero here means a carbon-like
					// atom and gives false.
					switch (Sketch.AtomConfiguration.HydrogenDisplayMode)
					{
						case HydrogenDisplayModes.ShowNone:
						case HydrogenDisplayModes.ShowHetero:
							return false;
						case HydrogenDisplayModes.ShowTerminal:
						case HydrogenDisplayModes.ShowHeteroTerminal:
							return isTerminal;
						case HydrogenDisplayModes.ShowAll:
							return true;
						default:
							return false;
					}
                }
                else
                {
                    // Explicit Hydrogen means draw symbol.
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns true, if at least an explicit hydrogen is displayed.
        /// </summary>
        private bool DisplayHydrogens
        {
            get
            {
                HydrogenInfo Info;
                Info = new HydrogenInfo();
                // A failed hydrogen calculation counts as no hydrogens, so the symbol is hidden.
                if (!CalculateHydrogenCount(ref Info))
                    return false;

                // Zusaetzliche Wasserstoffe muessen angehangen werden.
                return Info.TotalCount > 0;
            }
        }
        #endregion
	}
}
