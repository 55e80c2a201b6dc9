/*
 * Base for drawing two-line bonds. Each CalculateBond recomputes which side the second line takes
 * and stores it as a state object. That state supplies both lines, the bond ends and the hit
 * shape, while derived classes only choose how each line is drawn. Drawing replays line actions
 * built during calculation, so CalculateBond must run before DrawBond and before the end, line or
 * shape properties are read.
 */
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	abstract class AbstractDoubleBond : AbstractBond
	{
		protected abstract ILineDrawing PrimaryLineDrawing { get; }
        protected abstract ILineDrawing SecondaryLineDrawing { get; }
        
        #region variables

		/// <summary>
		/// Null until DoubleBondSide is first set, and replaced by a new state object on each set.
		/// </summary>
		private AbstractDoubleBondState bondState;
		private DoubleBondSide doubleBondSide;
		private LineActions lineActions = new LineActions();

		#endregion


		#region Construction

		protected AbstractDoubleBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : base(owner, bondData, firstAtom, secondAtom)
		{
		}
		#endregion

		#region Public properties

		public DoubleBondSide DoubleBondSide
		{
			get { return this.doubleBondSide; }
            // Center, Left and Right each get their own state. Any other value only updates the
            // stored side and leaves the previous state in place.
            set
            {
                // we do not check, if it is an Either.
                this.doubleBondSide = value;
                switch (doubleBondSide)
                {
                    case DoubleBondSide.Center:
                        this.bondState = new DoubleBondStateCenter(this);
                        break;
                    case DoubleBondSide.Left:
                        this.bondState = new DoubleBondStateLeft(this);
						break;
                    case DoubleBondSide.Right:
                        this.bondState = new DoubleBondStateRight(this);
						break;
                }
            }
		}

        public override bool CanAdaptTo { get { return true; } }

		public override BondEnd FirstEnd { get { return this.bondState.FirstEnd; } }
		public override BondEnd SecondEnd {  get { return this.bondState.SecondEnd; } }

		#endregion 

		#region Private properties

        protected LineF PrimaryLine { get { return this.bondState.PrimaryLine; } }
		protected LineF SecondaryLine { get { return this.bondState.SecondaryLine; } }
		protected override IEdgeShaped BondBoundingShape { get { return this.bondState.BoundingShape; } }
		
		#endregion

		#region Overridden primary drawables

        protected override void CalculateBond()
		{
            // The side is set before the base calculation because the base and the line properties
            // below read the new state.
            this.DoubleBondSide = DoubleBondAligner.CalcDoubleBondSide(this);
			base.CalculateBond ();

            // re-creating the line drawings for the bond
            this.lineActions.Clear();
            // Old line actions are cleared first so repeated calculations do not pile up drawings.
            // The primary line is anchored at its own start point.
            LineF clippedPrimaryLine = PrimaryLine;
            LineF clippedSecondaryLine = SecondaryLine;
            this.PrimaryLineDrawing.Create(clippedPrimaryLine.P1, clippedPrimaryLine.P2, clippedPrimaryLine.P1, this.lineActions);
            StraightLineF secLine = new StraightLineF(clippedSecondaryLine.P1, clippedSecondaryLine.P2);
            // A NullVectorException while building the perpendicular skips the secondary line, and
            // the primary drawing already made is kept.
            try
            {
                // The secondary line's anchor is where a perpendicular through the primary's start
                // point meets it. If the two lines do not intersect, the secondary line is not
                // drawn.
                StraightLineF fromPrimaryLine = new StraightLineF(clippedPrimaryLine.P1, clippedPrimaryLine.V.AngleVector(MathRoutines.Deg2Rad(90f)));
                PointF secLineAnchor = PointF.Null;
                if (secLine.Intersects(fromPrimaryLine, ref secLineAnchor))
                {
                    this.SecondaryLineDrawing.Create(clippedSecondaryLine.P1, clippedSecondaryLine.P2, secLineAnchor, this.lineActions);
                }
            }
            catch (NullVectorException)
            {
            }
        }

		protected override void DrawBond()
		{
            // Lines are drawn with the bond pen before the base drawing runs.
            this.lineActions.Draw(this.DrawGraphics, this.BondPen);
			base.DrawBond ();
		}

        // overridden from AbstractBond
        internal override bool IsDotAllowed(AbstractAtom atom)
        {
            // Dots are allowed only on off-center double bonds. A centered bond returns false for
            // every atom.
            return (this.doubleBondSide != DoubleBondSide.Center );
        }

        #endregion

	}
}
