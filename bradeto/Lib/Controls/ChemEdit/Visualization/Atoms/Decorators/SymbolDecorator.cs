/*
 * Adds a text symbol to an atom part's visualization, left-aligned at the decorated part's right
 * edge and vertically centered on its center line.
 */
using System.Drawing;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Drawing.TextHelpers;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	internal class SymbolDecorator : AbstractAtomPartDecorator
	{
		private PrecalcedText ptSymbol = new PrecalcedText();

		private string symbol;

		public SymbolDecorator(AbstractAtomPart decorated, string symbol)
			: base(decorated)
		{
			this.symbol = symbol;
		}

		protected override void CalculateDecorator()
		{
			// The bounds, right-edge properties and DrawDecorator all read the layout that Set
			// stores here, so this must run before they are used.
			this.ptSymbol.Set(
				this.CalcGraphics,
				this.Parent.Sketch.AtomConfiguration.SymbolFont,
				this.Decorated.Right,
				this.Decorated.CenterLine,
				this.symbol, 
				XAlignments.Left, 
				YAlignments.Center);
		}

		public override float TopRight
		{
			get
			{
				// TopRight and BaseRight report the same value, the right edge of the symbol text.
				return this.ptSymbol.BoundingRectangleF.Right;
			}
		}

		public override float BaseRight
		{
			get
			{
				return this.ptSymbol.BoundingRectangleF.Right;
			}
		}

		protected override MultiRectangle DecoratorBoundingShape
		{
			get
			{
				MultiRectangle result = new MultiRectangle();
				// The outline is a single rectangle, the bounds of the symbol text.
				result.Add(this.ptSymbol.BoundingRectangleF);
				return result;
			}
		}

		protected override Brush GetSpecialBrush()
		{
			return this.Parent.Sketch.AtomConfiguration.SymbolBrush;
		}

		protected override void DrawDecorator()
		{
			this.ptSymbol.Draw(
				this.DrawGraphics, 
				this.Parent.Sketch.AtomConfiguration.SymbolFont, 
				this.GetBrush());
		}
	}
}
