using System.Drawing;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using LineF = bradeto.Lib.Classes.Math.Math2D.LineF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a dative bond: one solid line with an arrow head at the second atom.
	/// </summary>
	internal class DativeBond : AbstractSingleBond
	{
		#region private

		/// <summary>
		/// A solid line needs no configuration values, so one instance serves for the bond's whole
		/// life.
		/// </summary>
		private ILineDrawing lineDrawing = new SolidLineDrawing();
		private LineActions arrowHead = new LineActions();	// sides of the arrow head
		private PointF[] filledArrowHead;					// arrow head to fill, null if not filled

		#endregion

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public DativeBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
			: base(owner, bondData, firstAtom, secondAtom)
		{
		}

		protected override ILineDrawing LineDrawing { get { return this.lineDrawing; } }

		/// <summary>
		/// The second end of the bond: the arrow head.
		/// </summary>
		public override BondEnd SecondEnd
		{
			get
			{
				// The arrow end never adapts to neighbouring bonds. Its width, length and fill are
				// read fresh from BondConfiguration on each access.
				return new BondEndArrow(this, BondAdaptionType.None, SecondRay, Sketch.BondConfiguration.BondWidth,
					Sketch.BondConfiguration.ArrowHeadWidth, Sketch.BondConfiguration.ArrowHeadLength, Sketch.BondConfiguration.FillArrowHead);
			}
		}

		protected override IEdgeShaped BondBoundingShape
		{
			get
			{
				// The box width is the arrow head width plus one bond width, so hit tests and
				// bounds include the whole head, not just the shaft.
				return new RotatedRectangle(
					new LineF(FirstConnectingInfo.CenterConnectionPoint, SecondConnectingInfo.CenterConnectionPoint),
					Sketch.BondConfiguration.ArrowHeadWidth + Sketch.BondConfiguration.BondWidth);
			}
		}

		protected override void CalculateBond()
		{
			// The base calculation has to run first so the connecting infos read below are
			// current.
			base.CalculateBond();

			// Without clearing, each recalculation would append another set of arrow sides to the
			// old ones.
			arrowHead.Clear();

			// This cast holds only because SecondEnd returns BondEndArrow.
			ConnectingInfoArrow arrowInfo = (ConnectingInfoArrow)SecondConnectingInfo;
			PointF left = arrowInfo.ArrowLeft.DrawingPoint;
			PointF tip = arrowInfo.CenterConnectionPoint.DrawingPoint;
			PointF right = arrowInfo.ArrowRight.DrawingPoint;

			arrowHead.Add(new LineAction(LineAction.Actions.Move, left));
			arrowHead.Add(new LineAction(LineAction.Actions.Draw, tip));
			arrowHead.Add(new LineAction(LineAction.Actions.Draw, right));

			// A null value means the head is drawn as an outline only.
			filledArrowHead = arrowInfo.FillArrowHead ? new PointF[] { left, tip, right } : null;
		}

		protected override void DrawBond()
		{
			Pen pen = BondPen;
			// The fill comes before the outline so the outline stays visible on top of the filled
			// area.
			if (filledArrowHead != null)
			{
				DrawGraphics.FillPolygon(pen.Brush, filledArrowHead);
			}
			arrowHead.Draw(DrawGraphics, pen);

			base.DrawBond();
		}
	}
}
