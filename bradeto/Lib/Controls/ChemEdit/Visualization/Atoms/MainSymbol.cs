/*
 * Lays out and draws an atom's main symbol, centered on the atom's position in both directions.
 * Calculate fills ptSymbol using the configured symbol font. The left and right edges,
 * BoundingShape and Draw all read that layout, so Calculate must run before them. The vertical
 * lines are computed directly from the font and the atom's Y each time they are read.
 */
using System.Drawing;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms
	{
	internal class MainSymbol : AbstractAtomPart
		{
		private string symbol;

		public MainSymbol(AbstractAtom parent, string symbol) : base(parent)
			{
			this.symbol=symbol;
			}
		/// <summary>
		/// Cached text layout, refreshed only by Calculate.
		/// </summary>
		private PrecalcedText ptSymbol = new PrecalcedText();

		public override void Calculate()
			{
			// Centered alignment on both axes puts the text box's middle on the atom. For example,
			// an atom at (10,20) gets a symbol box centered at (10,20).
			ptSymbol.Set(this.CalcGraphics,Parent.Sketch.AtomConfiguration.SymbolFont,Parent.AbstractAtomBaseData.Position.X,Parent.AbstractAtomBaseData.Position.Y,this.symbol,XAlignments.Center,YAlignments.Center);
			}

		public override float TopLine
			{ get {return TextHelper.GetAlignedTopLine(this.CalcGraphics,Parent.Sketch.AtomConfiguration.SymbolFont,Parent.AbstractAtomBaseData.Position.Y,YAlignments.Center); } }

		/// <summary>
		/// Because the symbol is vertically centered, its center line is just the atom's Y.
		/// </summary>
		public override float CenterLine
			{ get {	return Parent.AbstractAtomBaseData.Position.Y; } }

		public override float BaseLine
			{ get {return TextHelper.GetAlignedBaseLine(this.CalcGraphics,Parent.Sketch.AtomConfiguration.SymbolFont,Parent.AbstractAtomBaseData.Position.Y,YAlignments.Center); } }
		
		public override float BottomLine
			{ get {return TextHelper.GetAlignedBottomLine(this.CalcGraphics,Parent.Sketch.AtomConfiguration.SymbolFont,Parent.AbstractAtomBaseData.Position.Y,YAlignments.Center); } }
		
		/// <summary>
		/// The symbol is one line of text, so the top and base lines share the same left and right
		/// edges.
		/// </summary>
		public override float TopLeft
			{ get {return ptSymbol.BoundingRectangleF.Left; } }
		
		public override float BaseLeft
			{ get {return ptSymbol.BoundingRectangleF.Left; } }
		
		public override float TopRight
			{ get {return ptSymbol.BoundingRectangleF.Right; } }
		
		public override float BaseRight
			{ get {return ptSymbol.BoundingRectangleF.Right; } }

		/// <summary>
		/// Wraps the single layout rectangle in a MultiRectangle, so the shape matches the other
		/// atom parts.
		/// </summary>
		public override bradeto.Lib.Controls.ChemEdit.Shapes.MultiRectangle BoundingShape
			{
			get
				{
				RectangleF r = ptSymbol.BoundingRectangleF;
				bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle rect = new bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle(r.X,r.Y,r.Width,r.Height);
				bradeto.Lib.Controls.ChemEdit.Shapes.MultiRectangle shape = new bradeto.Lib.Controls.ChemEdit.Shapes.MultiRectangle();
				shape.Add(rect);
				return shape;
				}
			}

		/// <summary>
		/// A hot spot always uses the hot-spot brush. Otherwise the atom's own color wins over the
		/// configured symbol brush whenever that color is set.
		/// </summary>
		public override void Draw()
			{
			Brush brush = null;
			if(!this.Parent.IsHotSpot)
				{
				if(this.Parent.ObjectData.Color.IsEmpty)

					brush = this.Parent.Sketch.AtomConfiguration.SymbolBrush;
				else
					brush = new SolidBrush(this.Parent.ObjectData.Color);
				}
			else
				{
				brush = Parent.Sketch.AtomConfiguration.HotSpotBrush;
				}

			this.ptSymbol.Draw(this.DrawGraphics,this.Parent.Sketch.AtomConfiguration.SymbolFont,brush);
			}
		}
	}
