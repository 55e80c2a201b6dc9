/*
 * Computes and draws a metal bond: an arrow from the mean position of the bond's atoms toward its
 * link atom, plus a curve drawn slightly inside those atoms, closed when the bond is a ring bond.
 * Calculate fills the gravity center, arrow points and curve points in that order. The drawing,
 * bounding and highlight members read those cached fields, so Calculate must run before Draw.
 * Calculate also writes the arrow's midpoint back into the bond data.
 */
namespace bradeto.Lib.Controls.ChemEdit.Visualization.MetalBonds
{
	using System.Collections.Generic;
	using SD = System.Drawing;
	using bradeto.Lib.Classes.Math.Math2D;
	
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
	using bradeto.Lib.Controls.ChemEdit.Shapes;
	using Polygon = bradeto.Lib.Controls.ChemEdit.Shapes.Polygon;
	using bradeto.Lib.Controls.ChemEdit.Utils;
	
	using bradeto.Lib.Controls.ChemEdit.ObjectData;

	internal class MetalBond : AbstractVisualObject
	{
		private PointF _GravityCenter = PointF.Null;
		private PointF[] _ArrowPoints;
		private PointF _ArrowHeadPoint = PointF.Null;
		private PointF[] _CurvePoints;

		public MetalBond (Sketch Sketch, MetalBondData MetalBondData) : base (Sketch, MetalBondData)
		{}

		private MetalBondData MetalBondData { get { return (MetalBondData) this.ObjectData; } }

		public override void Calculate ()
		{
			base.Calculate ();
			this.CalculateGravityCenter ();
			this.CalculateRingArrow ();
			this.CalculateRingCurve ();
		}

		public override int CalculationOrder { get { return 2; } } 

		/// <summary>
		/// The center is the plain mean of atom positions: atoms at (0,0), (2,0) and (1,3) give
		/// (1,1). With no atoms it stays PointF.Null.
		/// </summary>
		private void CalculateGravityCenter ()
		{ 
			this._GravityCenter = PointF.Null;

			int n = this.MetalBondData.AtomList.Count;
			if (n == 0)
			{
				return;
			}

			float x = 0;
			float y = 0;
			foreach (AbstractAtomBaseData atom in this.MetalBondData.AtomList)
			{
				x += atom.Position.X;
				y += atom.Position.Y;
			}

			this._GravityCenter = new PointF (x/n, y/n);
		}

		private void CalculateRingArrow ()
		{
			VectorF vectorToLinkAtom = new VectorF (this._GravityCenter, this.MetalBondData.LinkAtom.Position);
			VectorF arrowLengthVector = vectorToLinkAtom.LengthVector (this.Sketch.BondConfiguration.ArrowHeadLength);

			// When the center coincides with the link atom or the head length is zero, the method
			// returns early and leaves the arrow fields and the midpoint as they were.
			if (vectorToLinkAtom.Length <= 0 ||
				arrowLengthVector.Length <= 0)
			{
				return;
			}

			// The tip lies on the line toward the link atom, at the connector distance the helper
			// returns, and the head base sits one head length back from the tip.
			PointF endpoint = this._GravityCenter + vectorToLinkAtom.LengthVector (VisualizationHelper.GetConnectorAtomDistance (this._GravityCenter, this.MetalBondData.LinkAtom, this.Sketch));
			this._ArrowHeadPoint = endpoint - arrowLengthVector;
			// lv is perpendicular to the arrow and half the head width long, so the head base plus
			// and minus lv gives the two back corners of the triangle.
			VectorF lv = vectorToLinkAtom.AngleVector ((float) System.Math.PI/2).LengthVector (0.5f * this.Sketch.BondConfiguration.ArrowHeadWidth);

			this._ArrowPoints = new PointF[3];
			this._ArrowPoints[0] = endpoint;
			this._ArrowPoints[1] = this._ArrowHeadPoint + lv;
			this._ArrowPoints[2] = this._ArrowHeadPoint - lv;

			// The stored midpoint is halfway between the center and the link atom itself, not the
			// arrow tip.
			this.MetalBondData.ArrowMidPoint = this._GravityCenter + vectorToLinkAtom.LengthVector (vectorToLinkAtom.Length/2);
		}
		private void CalculateRingCurve ()
		{
			List<PointF> curvePoints = new List<PointF>();

			foreach (AbstractAtomBaseData atom in this.MetalBondData.AtomList)
			{
				// Each atom is moved toward the center by the configured curve distance; an atom
				// sitting on the center is used unmoved because its direction is undefined.
				VectorF v = new VectorF (atom.Position, this._GravityCenter);
				if (v.Length == 0)
				{
					curvePoints.Add (atom.Position);
				}
				else
				{
					PointF p = atom.Position + v.LengthVector (this.Sketch.BondConfiguration.MetalBondCurveDistance);
					curvePoints.Add (p);
				}
			}

			// With no atoms, the previous curve points are kept.
			if (curvePoints.Count == 0)
			{
				return;
			}

			this._CurvePoints = curvePoints.ToArray ();
		}

		public override void Draw ()
		{
			base.Draw ();

			// A missing link atom or an invalid atom list is treated as a broken bond and throws
			// before anything is drawn.
			if (this.MetalBondData.LinkAtom == null)
			{
				throw new System.InvalidOperationException ("Invalid metal bond detected - no link atom");
			}

			if (!(this.MetalBondData.AtomListValid))
			{
				throw new System.InvalidOperationException ("Attempt to draw a metal bond with an invalid atom list");
			}

			this.DrawRingArrow ();
			this.DrawRingCurve ();
		}

		private void DrawRingCurve ()
		{
			if (this._CurvePoints == null)
			{
				throw new System.InvalidOperationException ("Curve points not calculated");
			}

			// A curve needs at least two points, so a single atom draws no curve.
			if (this._CurvePoints.Length < 2)
			{
				return;
			}

			using (SD.Pen p = new SD.Pen (this.MetalBondColor, this.Sketch.BondConfiguration.BondWidth))
			{
				List<SD.PointF> drawingPoints = new List<SD.PointF>();
				foreach (PointF point in this._CurvePoints)
				{
					drawingPoints.Add (point.DrawingPoint);
				}

				SD.PointF[] drawingPointsArray = drawingPoints.ToArray();

				if (drawingPointsArray == null || drawingPointsArray.Length <= 0)
				{
					return;
				}

				if (MetalBondData.IsRingBond)
				{
					DrawGraphics.DrawClosedCurve (p, drawingPointsArray);
				}
				else
				{
					DrawGraphics.DrawCurve (p, drawingPointsArray);
				}
			}
		}

		private void DrawRingArrow ()
		{
			if (this._ArrowPoints == null)
			{
				throw new System.InvalidOperationException ("Arrow points not calculated");
			}

			using (SD.Pen p = new SD.Pen (this.MetalBondColor, this.Sketch.BondConfiguration.BondWidth))
			{
				// The shaft runs from the center to the head base, and the triangle outline is
				// drawn on top, filled only when the configuration asks for it.
				DrawGraphics.DrawLine (p, this._GravityCenter.DrawingPoint, this._ArrowHeadPoint.DrawingPoint);

				List<SD.PointF> drawingPoints = new List<SD.PointF>();
				foreach (PointF point in this._ArrowPoints)
				{
					drawingPoints.Add (point.DrawingPoint);
				}

				SD.PointF[] drawingPointsArray = drawingPoints.ToArray();
				DrawGraphics.DrawPolygon (p, drawingPointsArray);

				if (this.Sketch.BondConfiguration.FillMetalBondArrowHead)
				{
					using (SD.SolidBrush b = new SD.SolidBrush (this.MetalBondColor))
					{
						DrawGraphics.FillPolygon (b, drawingPointsArray);
					}
				}
			}
		}
		
		private System.Drawing.Color MetalBondColor
		{
			get
			{
				// A non-empty color on the object overrides the configured metal bond color.
				System.Drawing.Color result = this.Sketch.BondConfiguration.MetalBondColor;
				if (!this.ObjectData.Color.IsEmpty)
				{
					result = this.ObjectData.Color;
				}

				return result;
			}
		}

		public override IEdgeShaped BoundingShape
		{
			get 
			{ 
				Rectangle result;

				// The box covers the center, head base and link atom, plus any computed arrow and
				// curve points.
				Polygon p = new Polygon();
				p.AddPoint (this._GravityCenter);
				p.AddPoint (this._ArrowHeadPoint);
				p.AddPoint (this.MetalBondData.LinkAtom.Position);

				if (this._ArrowPoints != null)
				{
					foreach (PointF point in this._ArrowPoints)
					{
						p.AddPoint (point);
					}
				}

				if (this._CurvePoints != null)
				{
					foreach (PointF point in this._CurvePoints)
					{
						p.AddPoint (point);
					}
				}
				result = p.BoundingRectangle;

				return result; 
			}
		}

		public override IEdgeShaped HighlightShape
		{
			get
			{
				// Before an arrow is computed there is no highlight shape; afterwards it is a band
				// along the arrow from center to tip, as wide as the arrow head.
				if (this._ArrowPoints == null || this._ArrowPoints.Length == 0)
				{
					return null;
				}

				LineF axis = new LineF (this._GravityCenter, this._ArrowPoints[0]);
				RotatedRectangle rot = new RotatedRectangle (axis, this.Sketch.BondConfiguration.ArrowHeadWidth);
				return rot;
			}
		}
		
		public override IEnumerable<AbstractObjectData> VisualDependentObjects
		{
			get
			{
				// Yields bonds with both ends in the atom list; such a bond is reached from each
				// of its two ends, so it can appear twice.
				foreach (AbstractAtomBaseData ad in this.MetalBondData.AtomList)
				{
					for (int n = 0; n < ad.ConnectedBondCount; ++n)
					{
						BondData bondData = ad.GetConnectedBond (n);
						if (this.MetalBondData.AtomList.Contains (bondData.FirstAtom) && this.MetalBondData.AtomList.Contains (bondData.SecondAtom))
						{
							yield return bondData;
						}
					}
				}
			}
		}
	}
}
