/*
 * Draws the text "(H", a "0" in the number font and ")" to the right of the decorated atom part.
 * CalculateDecorator lays out the three pieces from left to right, each starting at the right edge
 * of the one before it. The cached layouts then supply the bounding shape, the reported right
 * edges and the drawing. The zero gets the configured additional brush when the atom has no color
 * of its own.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Drawing;
using bradeto.Lib.Drawing.TextHelpers;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	internal class NoImplicitHDecorator : AbstractAtomPartDecorator
    {
        /// <summary>
        /// Text layouts filled by CalculateDecorator and reused by the bounds and drawing members.
        /// </summary>
        private PrecalcedText ptLeftBracketH = new PrecalcedText();
        private PrecalcedText ptZeroIndex = new PrecalcedText();
        private PrecalcedText ptRightBracket = new PrecalcedText();

        public NoImplicitHDecorator(AbstractAtomPart decorated) : base(decorated) {}

        protected override void CalculateDecorator()
        {
            ptLeftBracketH.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont,  
                Decorated.Right, Decorated.CenterLine,
                "(H", XAlignments.Left, YAlignments.Center);

            // The zero is centered on the decorated part's base line rather than its center line,
            // so it sits lower than the brackets.
            ptZeroIndex.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont,  
                ptLeftBracketH.BoundingRectangleF.Right, Decorated.BaseLine,
                "0", XAlignments.Left, YAlignments.Center);
            
            // The closing bracket starts at the zero's right edge and returns to the center line,
            // like the opening piece.
            ptRightBracket.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont,  
                ptZeroIndex.BoundingRectangleF.Right, Decorated.CenterLine,
                ")", XAlignments.Left, YAlignments.Center);
        }
			
        protected override MultiRectangle DecoratorBoundingShape
        {
            get {
                MultiRectangle mr = new MultiRectangle();
                mr.Add(ptLeftBracketH.BoundingRectangleF);
                mr.Add(ptZeroIndex.BoundingRectangleF);
                mr.Add(ptRightBracket.BoundingRectangleF);
                return mr;
            }
        }
			
        /// <summary>
        /// Both the top and base right edges end at the closing bracket, because the suffix spans
        /// the full height of the label.
        /// </summary>
        public override float TopRight { get { return ptRightBracket.BoundingRectangleF.Right; } }
        public override float BaseRight { get { return ptRightBracket.BoundingRectangleF.Right; } }
			
        protected override Brush GetSpecialBrush()
        {
            return Parent.Sketch.AtomConfiguration.SymbolBrush;
        }
			
        protected override void DrawDecorator()
        {
            Brush brush = GetBrush();
            Brush specialBrush;

            // With no color set on the atom, the zero uses the additional brush. With a color set,
            // all three pieces share the normal brush.
            if (Parent.ObjectData.Color.IsEmpty)
                specialBrush = Parent.Sketch.AtomConfiguration.AdditionalBrush;
            else
                specialBrush = brush;


				ptLeftBracketH.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont,
					brush);
			
				ptZeroIndex.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.NumberFont,
					specialBrush);
			
				ptRightBracket.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont,
					brush);
        }
    }
}
