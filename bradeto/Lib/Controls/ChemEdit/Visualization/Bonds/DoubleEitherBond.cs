/*
 * Renders a double bond as two separate parallel lines joining the left and right connection
 * points of its atoms. CalculateBond rebuilds a cached list of move and draw steps that DrawBond
 * replays with the bond pen, so the lines only match the atoms after a recalculation. Both bond
 * ends use the front end type with no adaption.
 */
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	internal class DoubleEitherBond : AbstractBond
	{
		private LineActions lineActions = new LineActions();

		public override bool CanAdaptTo
		{
			// Always false, whatever the bond it is asked about.
			get { return false; }

		}

		#region Construction and destruction

		public DoubleEitherBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : base(owner, bondData, firstAtom, secondAtom)
		{

		}
		
		#endregion
		#region Getting and specifying data
		
		public override BondEnd FirstEnd
		{
			get
			{
				// A new end object is built on every read, from the current bond configuration.
				return new BondEndFront (this, BondAdaptionType.None, this.FirstRay, Sketch.BondConfiguration.BondWidth, Sketch.BondConfiguration.DoubleBondDistance);
			}
		}
		
		public override BondEnd SecondEnd
		{
			get
			{
				return new BondEndFront (this, BondAdaptionType.None, this.SecondRay, Sketch.BondConfiguration.BondWidth, Sketch.BondConfiguration.DoubleBondDistance);
			}
		}

		protected override IEdgeShaped BondBoundingShape
		{
			get
			{
				PointF c1 = this.FirstConnectingInfo.CenterConnectionPoint;
				PointF c2 = this.SecondConnectingInfo.CenterConnectionPoint;
				// The hit shape is a rectangle along the centre line whose width is BondWidth plus
				// DoubleBondDistance, e.g. 1 plus 4 gives 5.
				return new RotatedRectangle (new LineF (c1, c2), Sketch.BondConfiguration.BondWidth+Sketch.BondConfiguration.DoubleBondDistance);
			}
		}
		#endregion
		#region Bond-specific Calculation and drawing

		protected override void CalculateBond()
		{
			//Don't forget: DO CALL BASE CLASS
			base.CalculateBond ();

			//Do custom calculations.
			this.lineActions.Clear ();
			// These casts assume the base calculation produced front connecting infos; any other
			// type throws InvalidCastException.
			ConnectingInfoFront firstConnectingInfo = (ConnectingInfoFront)this.FirstConnectingInfo;
			ConnectingInfoFront secondConnectingInfo = (ConnectingInfoFront)this.SecondConnectingInfo;
			// Each Move before a Draw starts a new segment, so left-to-left and right-to-right
			// stay two unjoined lines.
			this.lineActions.Add (new LineAction (LineAction.Actions.Move, firstConnectingInfo.Left.DrawingPoint));
			this.lineActions.Add (new LineAction (LineAction.Actions.Draw, secondConnectingInfo.Left.DrawingPoint));
			this.lineActions.Add (new LineAction (LineAction.Actions.Move, firstConnectingInfo.Right.DrawingPoint));
			this.lineActions.Add (new LineAction (LineAction.Actions.Draw, secondConnectingInfo.Right.DrawingPoint));

		}
		protected override void DrawBond()
		{
			//Do custom drawing.
			this.lineActions.Draw (this.DrawGraphics, this.BondPen);
			//Don't forget to call base class
			base.DrawBond ();
		}

		internal override bool IsDotAllowed (AbstractAtom atom)
		{
			// No dots are allowed for any atom.
			return false;
		}
		#endregion
	}
}
