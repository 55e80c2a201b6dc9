/*
 * Holds the geometry and optional labels for one side of a bracket, given by a top and a bottom
 * point. Short hooks leave Top and Bottom sideways, with a length of BracketRelation times the
 * line length. The texts sit on the opposite side of the line, at TextDistance. AngleStep sorts
 * the line's direction into eight sectors, and the alignment tables map each sector to the text
 * anchoring. Calculate measures the texts and sets the draw flags, so it has to run before Draw
 * and BoundingShape reflect the texts. Colors come from the parent's ObjectData unless it is
 * empty.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Drawing.TextHelpers;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Brackets
{
    internal abstract class AbstractSingleBracket
    {
        /// <summary>
        /// Each of the four X/Y table pairs covers one case: top or bottom text on a left or right
        /// bracket. Every table has eight entries, indexed by AngleStep 0 to 7.
        /// </summary>
        static readonly XAlignments[] topLeftXAlignments = new XAlignments[] {
            XAlignments.Center, XAlignments.Center, XAlignments.Center, XAlignments.Left, XAlignments.Left, XAlignments.Left, XAlignments.Left, XAlignments.Center
        };
        static readonly YAlignments[] topLeftYAlignments = new YAlignments[] {
            YAlignments.Top, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Top, YAlignments.Top, YAlignments.Top
        };
        static readonly XAlignments[] bottomLeftXAlignments = new XAlignments[] {
            XAlignments.Center, XAlignments.Center, XAlignments.Left, XAlignments.Left, XAlignments.Left, XAlignments.Left, XAlignments.Center, XAlignments.Center
        };
        static readonly YAlignments[] bottomLeftYAlignments = new YAlignments[] {
            YAlignments.Bottom, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Top, YAlignments.Top, YAlignments.Top, YAlignments.Top
        };
        static readonly XAlignments[] topRightXAlignments = new XAlignments[] {
            XAlignments.Left, XAlignments.Left, XAlignments.Center, XAlignments.Center, XAlignments.Center, XAlignments.Center, XAlignments.Left, XAlignments.Left
        };
        static readonly YAlignments[] topRightYAlignments = new YAlignments[] {
            YAlignments.Top, YAlignments.Top, YAlignments.Top, YAlignments.Top, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Bottom
        };
        static readonly XAlignments[] bottomRightXAlignments = new XAlignments[] {
            XAlignments.Left, XAlignments.Left, XAlignments.Left, XAlignments.Center, XAlignments.Center, XAlignments.Center, XAlignments.Center, XAlignments.Left
        };
        static readonly YAlignments[] bottomRightYAlignments = new YAlignments[] {
            YAlignments.Bottom, YAlignments.Top, YAlignments.Top, YAlignments.Top, YAlignments.Top, YAlignments.Bottom, YAlignments.Bottom, YAlignments.Bottom
        };

        /// <summary>
        /// Supplies ObjectData.Color, which DrawTexts uses for the text brush and BracketPen uses
        /// for the pen.
        /// </summary>
        private AbstractBracket parent;
        private Sketch sketch;
        /* not as vectors, to retain original information and to ease accessing of angles */
        private PointF top;
        private PointF bottom;
        /// <summary>
        /// Set only by CalculateTexts. They stay false until Calculate runs, so until then Draw and
        /// BoundingShape ignore the texts.
        /// </summary>
        private bool drawTopText = false;
        private bool drawBottomText = false;
        private bool isLeftBracket = true;
		private string topText = "";
		private string bottomText = "";
        /// <summary>
        /// Each text is measured and positioned once with CalcGraphics in CalculateTexts, then
        /// drawn as stored by DrawTexts.
        /// </summary>
        private PrecalcedText ptTopText = new PrecalcedText();
        private PrecalcedText ptBottomText = new PrecalcedText();

        /// <summary>
        /// Only stores its arguments; no geometry or text layout is computed until Calculate. A
        /// null topText or bottomText would make CalculateTexts throw at Length.
        /// </summary>
        protected AbstractSingleBracket(Sketch owner, PointF top, PointF bottom, string topText, string bottomText, bool isLeftBracket, AbstractBracket parent)
        {
            this.sketch = owner;
            this.top = top;
            this.bottom = bottom;
            this.topText = topText;
            this.bottomText = bottomText;
            this.isLeftBracket = isLeftBracket;
            this.parent = parent;
        }

        /// <summary>
        /// Overrides call this base first, as StandardSingleBracket does, so the texts are laid out
        /// before any subclass geometry.
        /// </summary>
        public virtual void Calculate()
        {
            CalculateTexts();
        }

        private void DrawTexts()
        {
            Brush brush;
            // An empty color falls back to the configured font brush. Otherwise a new SolidBrush
            // is created on each draw.
            if (parent.ObjectData.Color.IsEmpty)
                brush = BracketConfiguration.BracketFontBrush;
            else
                brush = new SolidBrush(parent.ObjectData.Color);
            
            if (drawTopText)
                ptTopText.Draw(DrawGraphics, BracketConfiguration.BracketFont, brush);
            if (drawBottomText)
                ptBottomText.Draw(DrawGraphics, BracketConfiguration.BracketFont, brush);
        }

        private void CalculateTexts()
        {
            // An empty label turns its flag off, so nothing is drawn for it and it adds nothing to
            // BoundingShape.
            if (TopText.Length != 0)
            {
                // The position and the AngleStep-based alignments are captured here. Moving Top or
                // Bottom later has no effect until Calculate runs again.
                PointF tp = TopTextPoint;
                this.ptTopText.Set(
                    this.CalcGraphics,
                    BracketConfiguration.BracketFont,
                    tp.X,
                    tp.Y,
                    TopText,
                    TopTextXAlignment,
                    TopTextYAlignment
                );
                drawTopText = true;
            }
            else
                drawTopText = false;

            if (BottomText.Length != 0)
            {
                PointF bp = BottomTextPoint;
                this.ptBottomText.Set(
                    this.CalcGraphics,
                    BracketConfiguration.BracketFont,
                    bp.X,
                    bp.Y,
                    BottomText,
                    BottomTextXAlignment,
                    BottomTextYAlignment
                );
                drawBottomText = true;
            }
            else
                drawBottomText = false;
        }

        public bool IsLeftBracket
        {
            get
            {
                return this.isLeftBracket;
            }
        }

        public bool IsRightBracket
        {
            get
            {
                return !this.isLeftBracket;
            }
        }

        public PointF Top
        {
            get
            {
                return this.top;
            }
        }

        public PointF Bottom
        {
            get
            {
                return this.bottom;
            }
        }

        protected LineF BracketLine
        {
            get
            {
                return new LineF(this.top, this.bottom);
            }
        }

        // returns indent of the top point of the vertical line
        protected PointF TopIndent
        {
            get
            {
                VectorF vector = this.BracketLine.V;
                // A zero-length line has no direction to rotate, so the hook collapses onto Top.
                if (vector.Length == 0)
                    return this.Top;
                // The line direction is rotated by 270 degrees for a left bracket and 90 for a
                // right one, then scaled to the hook length. With a line length of 40 and a
                // BracketRelation of 0.1, the hook is 4 units long.
                float angleInDeg = (IsLeftBracket) ? 270 : 90;
                VectorF offsetVector = vector.AngleVector(MathRoutines.Deg2Rad(angleInDeg));
                offsetVector = offsetVector.LengthVector(this.BracketLine.Length * BracketConfiguration.BracketRelation);
                return this.Top + offsetVector;
            }
        }

        // returns indent of the bottom point of the vertical line
        protected PointF BottomIndent
        {
            get
            {
                VectorF vector = this.BracketLine.V;
                // Same rule as TopIndent, so both hooks are parallel, equal in length and on the
                // same side of the line.
                if (vector.Length == 0)
                    return this.Bottom;
                
                float angleInDeg = (IsLeftBracket) ? 270 : 90;
                VectorF offsetVector = vector.AngleVector(MathRoutines.Deg2Rad(angleInDeg));
                offsetVector = offsetVector.LengthVector(this.BracketLine.Length * BracketConfiguration.BracketRelation);
                return this.Bottom + offsetVector;
            }
        }

        protected float Angle
        {
            get
            {
                // Measured from the downward unit vector (0,1) to the top-to-bottom direction.
                // AngleStep converts it to degrees before sorting it into a sector.
                return new VectorF(0, 1).AngleTo(BracketLine.V);
            }
        }

        public string TopText
        {
            get
            {
                return this.topText;
            }
        }

        public string BottomText
        {
            get
            {
                return this.bottomText;
            }
        }

        protected int AngleStep
        {
            get
            {
                float a = MathRoutines.Rad2Deg(this.Angle);
                // Steps 0, 2, 4 and 6 are 20-degree sectors centered on 0, 90, 180 and 270
                // degrees; the odd steps fill the 70-degree gaps between them. For example, 45
                // degrees gives 1 and 355 degrees gives 0. An angle outside these ranges, such as
                // a negative one, falls through to 0.
                if (a >= 350 || a < 10)
                    return 0;
                
                if (a >= 10 && a < 80)
                    return 1;
                
                if (a >= 80 && a < 100)
                    return 2;
                
                if (a >= 100 && a < 170)
                    return 3;
                
                if (a >= 170 && a < 190)
                    return 4;
                
                if (a >= 190 && a < 260)
                    return 5;
                
                if (a >= 260 && a < 280)
                    return 6;
                
                if (a >= 280 && a < 350)
                    return 7;
                
                return 0;	// default
            }
        }

        protected XAlignments TopTextXAlignment
        {
            get
            {
                // Left and right brackets use separate tables because their hooks, and so their
                // texts, sit on opposite sides of the line.
                if (IsLeftBracket)
                    return topLeftXAlignments[AngleStep];
                return topRightXAlignments[AngleStep];
            }
        }

        protected YAlignments TopTextYAlignment
        {
            get
            {
                if (IsLeftBracket)
                    return topLeftYAlignments[AngleStep];
                return topRightYAlignments[AngleStep];
            }
        }
        
        protected XAlignments BottomTextXAlignment
        {
            get
            {
                if (IsLeftBracket)
                    return bottomLeftXAlignments[AngleStep];
                return bottomRightXAlignments[AngleStep];
            }
        }
        
        protected YAlignments BottomTextYAlignment
        {
            get
            {
                if (IsLeftBracket)
                    return bottomLeftYAlignments[AngleStep];
                return bottomRightYAlignments[AngleStep];
            }
        }

        protected PointF TopTextPoint
        {
            get
            {
                // The rotation is the reverse of the one in TopIndent, so the label goes on the
                // side of the line away from the hooks, TextDistance from Top.
                float angleInDeg = (IsLeftBracket) ? 90 : 270;
                VectorF offsetVector = this.BracketLine.V.AngleVector(MathRoutines.Deg2Rad(angleInDeg));
                offsetVector = offsetVector.LengthVector(BracketConfiguration.TextDistance);
                return this.Top + offsetVector;
            }
        }

        protected PointF BottomTextPoint
        {
            get
            {
                float angleInDeg = (IsLeftBracket) ? 90 : 270;
                VectorF offsetVector = this.BracketLine.V.AngleVector(MathRoutines.Deg2Rad(angleInDeg));
                offsetVector = offsetVector.LengthVector(BracketConfiguration.TextDistance);
                return this.Bottom + offsetVector;
            }
        }
        
        public virtual void Draw()
        {
            DrawTexts();
        }
        
        public RotatedRectangle HighlightRotatedRectangle
        {
            get
            {
                // Hook length, as in TopIndent.
                float length = BracketLine.Length * BracketConfiguration.BracketRelation;
                // The rectangle is widened only on the side the hooks point to (left augment for a
                // left bracket, right augment for a right one), then inflated by half the stroke
                // width. For example, a length of 40, a relation of 0.1 and a width of 2 give an
                // augment of 4 and an inflation of 1.
                float leftAugment = (IsLeftBracket) ? length : 0;
                float rightAugment = (IsRightBracket) ? length : 0;
                RotatedRectangle rotRect = new RotatedRectangle(BracketLine, leftAugment, rightAugment);
                rotRect.Inflate(0.5f * BracketConfiguration.BracketWidth);
                return rotRect;
            }
        }
        
        public IEdgeShaped BoundingShape
        {
            get
            {
                // The axis-aligned box of the highlight rectangle, grown to include each text box
                // measured by the last Calculate.
                Rectangle rc = this.HighlightRotatedRectangle.BoundingRectangle;
                if (drawTopText)
                    rc = rc.Union(this.ptTopText.BoundingRectangleF);
                
                if (drawBottomText)
                    rc = rc.Union(this.ptBottomText.BoundingRectangleF);
                
                return rc;
            }
        }

        private BracketConfiguration BracketConfiguration
        {
            get
            {
                // Read from the sketch on every access, so configuration changes show up at the
                // next Calculate or Draw.
                return this.sketch.BracketConfiguration;
            }
        }
        
        protected Graphics CalcGraphics
        {
            get
            {
                return this.sketch.CalcGraphics;
            }
        }
        
        protected Graphics DrawGraphics
        {
            get
            {
                return this.sketch.DrawGraphics;
            }
        }

        protected Pen BracketPen
        {
            get
            {
                // A new Pen is built on each access. An empty color falls back to the configured
                // bracket brush.
                if (parent.ObjectData.Color.IsEmpty)
                    return new Pen(BracketConfiguration.BracketBrush, BracketConfiguration.BracketWidth);
                return new Pen(parent.ObjectData.Color, BracketConfiguration.BracketWidth);
            }
        }
    }
}
