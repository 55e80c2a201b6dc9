using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using System.Drawing;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// derived classes need to calculate the HydrogenCount
	/// </summary>
	internal abstract class AbstractPropAtom : AbstractAtom {
		//
		private IEdgeShaped boundingShape = null;
		/// <summary>
		/// The main symbol wrapped in every decorator, in the order CalculateAtom adds them. It is
		/// null until Calculate has run.
		/// </summary>
		private AbstractAtomPart decoratedAtom = null;
		//
		protected abstract AbstractAtomPart MainSymbolPart { get; }
		protected abstract int HydrogenCount { get; }
		private PrecalcedText ptAtomMappingNumber = new PrecalcedText();
		//
		protected AbstractPropAtom(Sketch owner, AbstractPropAtomBaseData atomData)
			: base(owner, atomData) { }
		//
		private AbstractPropAtomBaseData AtomData { get { return (AbstractPropAtomBaseData)ObjectData; } }
		/// <summary>
		/// A symbol is drawn at the centre, so bonds end at its edge rather than meeting there.
		/// </summary>
		public override bool ConnectToCenter { get { return false; } }
		private Decorators.HydrogenDecorator.HydrogenAlignments HydrogenAlignment {
			get {
				// If there are no bonds, return "East".
				if (AtomData.ConnectedBondCount == 0) return Decorators.HydrogenDecorator.HydrogenAlignments.East;
				// Get the Bisector.
				VectorF bisector = AtomData.LargestBisector;
				// The ranges below read this as degrees from the positive x axis, from 0 up to
				// 360.
				float angle = MathRoutines.Rad2Deg(bisector.AngleToE0);
				// If this is a single bond, the hydrogen(s) go the other way left or right.
				if (AtomData.ConnectedBondCount == 1)
					if (angle >= 110 && angle <= 250)
						return Decorators.HydrogenDecorator.HydrogenAlignments.West;
					else return Decorators.HydrogenDecorator.HydrogenAlignments.East;

				// With more than one bond, the hydrogens go up or down.
				if (angle >= 315 || angle < 45) return Decorators.HydrogenDecorator.HydrogenAlignments.East;
				// The remaining 90-degree sectors are centred on the axes. For example, 100 gives
				// South, 200 gives West and 300 gives North.
				if (angle >= 45 && angle < 135) return Decorators.HydrogenDecorator.HydrogenAlignments.South;
				if (angle >= 135 && angle < 225) return Decorators.HydrogenDecorator.HydrogenAlignments.West;
				return Decorators.HydrogenDecorator.HydrogenAlignments.North;
			}
		}
		//
		/// <summary>
		/// Returns a clone of the cached BoundingShape.
		/// </summary>
		public override IEdgeShaped BoundingShape { get { return boundingShape == null ? null : (IEdgeShaped)boundingShape.Clone(); } }
		/// <summary>
		/// Returns a reference on the cached BoundingShape without atom mapping number.
		/// </summary>
		protected IEdgeShaped BoundingShapeWithoutAtomMapping { get { return decoratedAtom.BoundingShape; } }
		//
		private void SetBoundingShape() {
			// The boundingShape is a MultiRectangle of the atomPart's boundingshapes
			// and the atom mapping number's bounding rectangle.
			MultiRectangle mr = new MultiRectangle();
			// The decorated symbol is always part of the shape. The mapping number counts only
			// when Draw would show it.
			mr.Add(decoratedAtom.BoundingShape);
			if (AtomData.AtomAtomMappingNumber != 0 && Sketch.AtomConfiguration.ShowAtomMappingNumbers)
				mr.Add(ptAtomMappingNumber.BoundingRectangleF);
			// Cache it.
			boundingShape = mr;
		}
		//
		public override void Calculate() {
			// First, do the base class calculations.
			base.Calculate();
			// Calculate atom and "decorations".
			CalculateAtom();
			// This must follow CalculateAtom, because it measures against decoratedAtom's shape.
			// SetBoundingShape comes last because it reads both results.
			CalculateAtomMappingNumber();
			// Finally, set the bounding shapes.
			SetBoundingShape();
		}
		//
		private void CalculateAtom() {
			// Add isotope decoration
			AbstractAtomPart AtomPart = MainSymbolPart;
			if (AtomData.Isotope != 0 && AtomData.Isotope != 2 && AtomData.Isotope != 3)
				AtomPart = new Visualization.Atoms.Decorators.IsotopeDecorator(AtomPart, AtomData.Isotope);
			// add details
			if (EditorStyle.Current.Style == EditorStyles.Default) AtomPart = CalculateAtomjalvimexEditor(AtomPart);
			else if (EditorStyle.Current.Style == EditorStyles.AccordDraw) AtomPart = CalculateAtomAccordDraw(AtomPart);
			// Add R-/Sc-/Unsat-decoration
			if (AtomData.RingBondCount != 0 || AtomData.SubstitutionCount != 0 || AtomData.Unsaturated)
				AtomPart = new RbScUnsDecorator(AtomPart, AtomData.RingBondCount, AtomData.SubstitutionCount, AtomData.Unsaturated);
			// Add inverted-/retained-config decoration
			if (AtomData.InvRetConfig != InvRetConfigs.None || AtomData.ExactChange)
				AtomPart = new InvRetECDecorator(AtomPart, AtomData.InvRetConfig, AtomData.ExactChange);
			// cache decorated atom symbol
			decoratedAtom = AtomPart;
			// calculate decorated atom symbol
			decoratedAtom.Calculate();
		}
		private AbstractAtomPart CalculateAtomjalvimexEditor(AbstractAtomPart AtomPart) {
			// A null part passes through unchanged.
			if (AtomPart == null) return null;
			// Hydrogen decoration
			Helpers.HydrogenInfo hi = new Helpers.HydrogenInfo();
			bool hydrogenOk = CalculateHydrogenCount(ref hi);
			// Hydrogens are added only when the count could be worked out and at least one H, D or
			// T is present.
			if (hydrogenOk && (hi.HydrogenCount > 0 || hi.DeuteriumCount > 0 || hi.TritiumCount > 0))
				AtomPart = new Decorators.HydrogenDecorator(AtomPart, HydrogenAlignment, hi);
			// Add no implicit H decoration if NoImplicitH = 1
			if (AtomData.NoImplicitH)
				AtomPart = new NoImplicitHDecorator(AtomPart);
			// charge decoration
			if (AtomData.Charge != 0)
				AtomPart = new ChargeDecorator(AtomPart, AtomData.Charge);
			// Add radical decoration
			if (AtomData.RadicalType != (byte)0)
				AtomPart = new RadicalDecorator(AtomPart, AtomData.RadicalType);
			// Add valence decoration
			if (AtomData.Valence != -1)
				AtomPart = new ValenceDecorator(AtomPart, AtomData.Valence);
			//
			return AtomPart;
		}
		private AbstractAtomPart CalculateAtomAccordDraw(AbstractAtomPart AtomPart) {
			if (AtomPart == null) return null;
			//
			// Add charge decoration:
			if (AtomData.Charge != 0)
				AtomPart = new ChargeDecorator(AtomPart, AtomData.Charge);
			// Add valence decoration:
			if (AtomData.Valence != -1)
				AtomPart = new ValenceDecorator(AtomPart, AtomData.Valence);
			// Add radical decoration:
			if (AtomData.RadicalType != (byte)0)
				AtomPart = new RadicalDecorator(AtomPart, AtomData.RadicalType);
			// Add Hydrogen decoration:
			Helpers.HydrogenInfo hi = new Helpers.HydrogenInfo();
			// If the count fails, the charge, valence and radical decorations already added are
			// still returned.
			if (!CalculateHydrogenCount(ref hi)) return AtomPart;
			if (hi.TotalCount > 0)
				AtomPart = new Decorators.HydrogenDecorator(AtomPart, HydrogenAlignment, hi);
			//
			return AtomPart;
		}
		/// <summary>
		/// Returns false when the derived HydrogenCount is negative or reading the counts throws.
		/// Info may then be partly filled. The Recalced flags are cleared on every call.
		/// </summary>
		protected bool CalculateHydrogenCount(ref Helpers.HydrogenInfo Info) {
			// reinit
			Info.HydrogenRecalced = false;
			Info.DeuteriumRecalced = false;
			Info.TritiumRecalced = false;
			//
			try {
				// If hydrogencount = -1, -> error
				if (HydrogenCount < 0) return false;
				// Standard-Hydrogencount
				Info.HydrogenCount = AtomData.LocalHydrogenCount.LocalHydrogenCount + HydrogenCount;
				// Deuteriumcount is set manualy within the editor
				Info.DeuteriumCount = AtomData.LocalHydrogenCount.LocalDeuteriumCount;
				// Tritiumcount is not calculated automaticaly (part of h2o count) for now
				Info.TritiumCount = AtomData.LocalHydrogenCount.LocalTritiumCount;
				// return true
				return true;
			} catch {
				// return false on error
				return false;
			}
		}
		protected void CalculateAtomMappingNumber() {
			// Check if an atom mapping number was assigned.
			if (AtomData.AtomAtomMappingNumber == 0) return;

			VectorF Bisector = AtomData.LargestBisector;
			float angle = MathRoutines.Rad2Deg(Bisector.AngleToE0);

			// For example, mapping number 7 is shown as ".7.".
			string amNumberStr = "." + AtomData.AtomAtomMappingNumber.ToString() + ".";
			// Check distance of atom mapping to atom symbol.
			PrecalcedText ptAMDummy = new PrecalcedText();
			// This trial placement at the atom centre is used only to get the text's size and
			// corners.
			ptAMDummy.Set(CalcGraphics, Sketch.AtomConfiguration.AtomMappingFont, AtomData.Position.X, AtomData.Position.Y, amNumberStr,
				GetAtomMappingXAlignment(angle), GetAtomMappingYAlignment(angle), false, false);
			RectangleF rect = ptAMDummy.BoundingRectangleF;
			PointF[] poly = new PointF[] 
				{ AtomData.Position,
					new PointF(rect.Left, rect.Top),
					new PointF(rect.Right, rect.Top),
					new PointF(rect.Right, rect.Bottom),
					new PointF(rect.Left, rect.Bottom) };
			// From the centre and each corner of the trial box, a ray goes along the bisector. The
			// longest stretch to where it meets the symbol's shape is how far the text must move
			// to clear the symbol.
			float maxDist = 0;
			foreach (PointF pt in poly) {
				RayF ray = new RayF(pt, Bisector);
				PointF ptIntersect = PointF.Null;
				if (BoundingShapeWithoutAtomMapping.RayIntersects(ray, ref ptIntersect)) {
					float dist = new LineF(pt, ptIntersect).Length;
					if (dist > maxDist)
						maxDist = dist;
				}
			}
			// For example, a maxDist of 6 with a configured gap of 2 puts the text anchor 8 units
			// out along the bisector.
			maxDist += Sketch.AtomConfiguration.AtomMappingNumberDistanceAtomSymbols;
			Bisector = Bisector.LengthVector(maxDist);
			PointF atomMappingPoint = AtomData.Position + Bisector;
			// The alignments match the trial placement, so the measured box is the one that gets
			// shifted.
			ptAtomMappingNumber.Set(CalcGraphics, Sketch.AtomConfiguration.AtomMappingFont, atomMappingPoint.X, atomMappingPoint.Y, amNumberStr,
				GetAtomMappingXAlignment(angle), GetAtomMappingYAlignment(angle), false, false);
		}
		/// <summary>
		/// A bisector pointing right gives left-aligned text and one pointing left gives
		/// right-aligned text, so the text grows away from the atom. Near vertical, the text is
		/// centred.
		/// </summary>
		private bradeto.Lib.Drawing.TextHelpers.XAlignments GetAtomMappingXAlignment(float angle) {
			if (angle >= 315 || angle < 45) return bradeto.Lib.Drawing.TextHelpers.XAlignments.Left;
			if (angle >= 135 && angle < 225) return bradeto.Lib.Drawing.TextHelpers.XAlignments.Right;
			return bradeto.Lib.Drawing.TextHelpers.XAlignments.Center;
		}
		private bradeto.Lib.Drawing.TextHelpers.YAlignments GetAtomMappingYAlignment(float angle) {
			// Bisector angles below 180 degrees align the text's top to the point, and all others
			// its bottom.
			if (angle < 180) return bradeto.Lib.Drawing.TextHelpers.YAlignments.Top;
			return bradeto.Lib.Drawing.TextHelpers.YAlignments.Bottom;
		}
		//
		public override void Draw() {
			base.Draw();
			// Decorators are drawn over whatever base.Draw paints.
			decoratedAtom.Draw();
			if (AtomData.AtomAtomMappingNumber != 0 && Sketch.AtomConfiguration.ShowAtomMappingNumbers)
				ptAtomMappingNumber.Draw(DrawGraphics, Sketch.AtomConfiguration.AtomMappingFont, Sketch.AtomConfiguration.AtomMappingBrush);
		}
	}
}
