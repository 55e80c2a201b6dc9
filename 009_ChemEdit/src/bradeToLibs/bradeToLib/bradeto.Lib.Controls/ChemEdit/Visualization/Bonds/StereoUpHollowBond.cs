using System.Drawing;
using System.Drawing.Drawing2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a hollow stereo up bond: an open wedge.
	/// </summary>	
	internal class StereoUpHollowBond : AbstractStereoBond
	{
		private PointF[] outline;		// outline of the wedge

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public StereoUpHollowBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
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

			outline = WedgeOutline;
		}

		/// <summary>
		/// Draw
		/// </summary>
		protected override void DrawBond()
		{
			Pen pen = BondPen;
			pen.LineJoin = LineJoin.Round;
			DrawGraphics.DrawPolygon(pen, outline);
			base.DrawBond ();
		}
		#endregion
	}
}
