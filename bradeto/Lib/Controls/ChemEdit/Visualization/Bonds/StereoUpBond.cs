using System.Drawing;
using System.Drawing.Drawing2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a stereo up bond: a filled wedge.
	/// </summary>	
	internal class StereoUpBond : AbstractStereoBond
	{
		private PointF[] outline;		// outline of the wedge

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public StereoUpBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
			base(owner, bondData, firstAtom, secondAtom)
		{
		}

		#region Bond adaption
		/// <summary>
		/// Returns BondAdaptionType.ToBond. The wide end meets the adjacent bonds.
		/// </summary>
		protected override BondAdaptionType AdaptionType
		{
			get	{return BondAdaptionType.ToBond;} 
		}
		#endregion

		#region Bond rigging
		/// <summary>
		/// Calculate the bond.
		/// </summary>
		protected override void CalculateBond()
		{
			base.CalculateBond ();

			// Computed here so that DrawBond only paints. DrawBond needs CalculateBond to have run
			// first.
			outline = WedgeOutline;
		}

		/// <summary>
		/// Whether the wedge is filled.
		/// </summary>
		protected virtual bool Filled
		{
			// Overridden by the hollow wedge, which draws the outline only.
			get { return true; }
		}

		/// <summary>
		/// Draw
		/// </summary>
		protected override void DrawBond()
		{
			Pen pen = BondPen;
			// Round joins keep the pointed tip from spiking past the atom when the outline is
			// stroked.
			pen.LineJoin = LineJoin.Round;
			if (Filled)
				DrawGraphics.FillPolygon(pen.Brush, outline);
			// The outline is stroked after the fill, so its pen width also applies to a filled
			// wedge.
			DrawGraphics.DrawPolygon(pen, outline);
			base.DrawBond ();
		}
		#endregion
	}
}
