/*
 * Drag state of the select tool that scales the selection from one of eight handles. Initialize
 * records the mouse-down point and, from the handle under it, picks a scale mode, a fixed
 * reference point on the opposite side or corner, and signed original dimensions.
 * GetTransformation then turns each mouse position into a scale about that reference point, using
 * the drag offset measured from the start point.
 */
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
    internal class ScaleSelectionState : AbstractSelectionTransformingState
    {
        /// <summary>
        /// WE scales only x and NS only y; the two diagonal modes scale both axes by one shared
        /// factor.
        /// </summary>
        private enum ScaleModes
        {
            WE,
            NS,
            NWSE,
            NESW
        };

        private ScaleModes scaleMode;
        private PointF refPoint;
        private PointF startPoint;

        /// <summary>
        /// Original selection width and height, negated for west and north handles so that dragging
        /// outward still gives a factor above 1.
        /// </summary>
        private float orgWidth;
        private float orgHeight;

        public ScaleSelectionState(SelectTool selectTool)
            : base(selectTool)
        {
        }

        protected override void Initialize(PointF mousePos)
        {
            base.Initialize(mousePos);

            this.startPoint = mousePos;
            this.DetermineScaleModeAndReferencePoint(mousePos);
        }

        /// <summary>
        /// Example for the West handle with a width of 100: orgWidth becomes -100, and a drag of
        /// -20 in x gives newWidth -120, which is a factor of 1.2 about the right edge's center.
        /// </summary>
        private void DetermineScaleModeAndReferencePoint(PointF lp)
        {

            // The box spans the selection's top-left and bottom-right positions. The side or
            // corner opposite the grabbed handle becomes the fixed refPoint.
            Rectangle rect = new Rectangle(this.SelectTool.SelectionWithoutFragments.TopLeftPosition, this.SelectTool.SelectionWithoutFragments.BottomRightPosition);
            orgWidth = rect.Width;
            orgHeight = rect.Height;

            ScaleHandle handle = (ScaleHandle)this.SelectTool.GetAboveHandle(lp);
            switch (handle.Location)
            {
                case ScaleHandle.Locations.North:
                    this.scaleMode = ScaleModes.NS;
                    this.refPoint = rect.BottomLine.Center;
                    this.orgHeight = -orgHeight;
                    break;

                case ScaleHandle.Locations.NorthEast:
                    this.scaleMode = ScaleModes.NESW;
                    this.refPoint = rect.LowerLeft;
                    this.orgHeight = -orgHeight;
                    break;

                case ScaleHandle.Locations.East:
                    this.scaleMode = ScaleModes.WE;
                    this.refPoint = rect.LeftLine.Center;
                    break;

                case ScaleHandle.Locations.SouthEast:
                    this.scaleMode = ScaleModes.NWSE;
                    this.refPoint = rect.UpperLeft;
                    break;

                case ScaleHandle.Locations.South:
                    this.scaleMode = ScaleModes.NS;
                    this.refPoint = rect.TopLine.Center;
                    break;

                case ScaleHandle.Locations.SouthWest:
                    this.scaleMode = ScaleModes.NESW;
                    this.refPoint = rect.UpperRight;
                    this.orgWidth = -orgWidth;
                    break;

                case ScaleHandle.Locations.West:
                    this.scaleMode = ScaleModes.WE;
                    this.refPoint = rect.RightLine.Center;
                    this.orgWidth = -orgWidth;
                    break;

                case ScaleHandle.Locations.NorthWest:
                    this.scaleMode = ScaleModes.NWSE;
                    this.refPoint = rect.LowerRight;
                    this.orgHeight = -orgHeight;
                    this.orgWidth = -orgWidth;
                    break;
            }
        }

        /// <summary>
        /// Builds the transform as translate to origin, scale, then translate back around refPoint,
        /// so that point does not move. A zero original dimension gives a factor of 1 instead of a
        /// division by zero.
        /// </summary>
        protected override TransformationF GetTransformation(PointF mousePos)
        {
            TransformationF trans = new TransformationF();
            trans.Translate(-refPoint.X, -refPoint.Y);

            VectorF diff = mousePos - startPoint;
            float newWidth = orgWidth + diff.X;
            float newHeight = orgHeight + diff.Y;
            float wScale = (orgWidth == 0) ? 1 : (newWidth / orgWidth);
            float hScale = (orgHeight == 0) ? 1 : (newHeight / orgHeight);

            switch (this.scaleMode)
            {
                case ScaleModes.WE:
                    trans.Scale(wScale, 1);
                    break;

                case ScaleModes.NS:
                    trans.Scale(1, hScale);
                    break;

                case ScaleModes.NWSE:
                case ScaleModes.NESW:
                    // Corner drags keep the aspect ratio. When one dimension is zero, only the
                    // other dimension's factor is used; otherwise the factor closer to zero is
                    // chosen.
                    float scale = 1;
                    if (orgWidth == 0)
                    {
                        scale = hScale;
                    }
                    else if (orgHeight == 0)
                    {
                        scale = wScale;
                    }
                    else
                    {
                        scale = AbsMin(wScale, hScale);
                    }

                    trans.Scale(scale, scale);
                    break;
            }

            trans.Translate(refPoint.X, refPoint.Y);

            // A factor of zero, reached when the drag brings a dimension to exactly zero, would
            // collapse the selection, so null is returned in place of a singular transform.
            if (trans.Determinant == 0)
            {
                return null;
            }

            return trans;
        }


        /// <summary>
        /// Returns whichever argument has the smaller magnitude and keeps its sign, so a negative
        /// (mirroring) factor survives; for example, 1.5 and -0.8 give -0.8. On a tie, val2 is
        /// returned.
        /// </summary>
        private float AbsMin(float val1, float val2)
        {
            float a1 = System.Math.Abs(val1);
            float a2 = System.Math.Abs(val2);
            if (a1 < a2)
            {
                return val1;
            }
            else
            {
                return val2;
            }
        }

        /// <summary>
        /// Leaving the editor during a drag cancels the pending scale through the select tool, if
        /// the tool reports that a cancel is available.
        /// </summary>
        public override void EditorDeactivated()
        {
            base.EditorDeactivated();
            if (this.SelectTool.CancelAvailable)
            {
                this.SelectTool.CancelOperation();
            }
        }
    }
}
