using System.Drawing;
using System.Drawing.Drawing2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a stereo up bond from both atoms: a filled bar, wide at both atoms.
	/// </summary>	
	internal class StereoUpFromBothBond : AbstractStereoFromBothBond
	{
		private PointF[] outline;		// outline of the bar

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public StereoUpFromBothBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
			base(owner, bondData, firstAtom, secondAtom)
		{
		}

		#region Bond adaption
		/// <summary>
		/// Returns BondAdaptionType.None. Manual adaption only.
		/// </summary>
		protected override BondAdaptionType AdaptionType
		{
			// Adaption is not supported. Both ends keep their own front shape.
			get	{return BondAdaptionType.None;} 
		}
		#endregion

		#region Bond rigging
		/// <summary>
		/// Calculate the bond.
		/// </summary>
		protected override void CalculateBond()
		{
			base.CalculateBond ();

			// Both ends must be fronts. Other kinds throw InvalidCastException.
			ConnectingInfoFront cfrFirst = (ConnectingInfoFront)FirstConnectingInfo;
			ConnectingInfoFront cfrSecond = (ConnectingInfoFront)SecondConnectingInfo;

			// the left corner of the first end and the right corner of the second end lie on the same side
			outline = new PointF[] {
				cfrFirst.Left.DrawingPoint, cfrSecond.Right.DrawingPoint,
				cfrSecond.Left.DrawingPoint, cfrFirst.Right.DrawingPoint };
		}

		/// <summary>
		/// Draw
		/// </summary>
		protected override void DrawBond()
		{
			Pen pen = BondPen;
			pen.LineJoin = LineJoin.Round;
			// Always filled. Unlike the wedge, there is no hollow switch here.
			DrawGraphics.FillPolygon(pen.Brush, outline);
			DrawGraphics.DrawPolygon(pen, outline);
			base.DrawBond ();
		}
		#endregion
	}
}
