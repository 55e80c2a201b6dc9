using System.Drawing;
using bradeto.Lib.Drawing;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	/// <summary>
	/// Representation of an isotope number.
	/// </summary>	
	internal class IsotopeDecorator : AbstractAtomPartDecorator
	{
		/// <summary>
		/// Drawn as the plain integer text with no formatting.
		/// </summary>
		private int isotope = 0;		// isotope to display
		private PrecalcedText ptIsotope = new PrecalcedText();		// text of the isotope

		#region Create
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="decorated">The symbol to decorate.</param>
		/// <param name="isotope">Isotope number</param>
		public IsotopeDecorator(AbstractAtomPart decorated, int isotope) : base(decorated) 
		{
			this.isotope = isotope;
		}
		#endregion

		#region Calculation
		/// <summary>
		/// The decorator shall recalc it's geometry.
		/// </summary>
		protected override void CalculateDecorator() 
		{
			// The text is anchored at the decorated part's left edge and top line, aligned right
			// and bottom, so the number ends at that left edge and sits above that top line.
			ptIsotope.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.IsotopeFont,
				Decorated.TopLeft, Decorated.TopLine,
				isotope.ToString(), XAlignments.Right, YAlignments.Bottom);
		}
		#endregion

		#region Properties of the decorator

		/// <summary>
		/// Bounding shape.
		/// </summary>
		protected override MultiRectangle DecoratorBoundingShape
		{
			get 
			{
				MultiRectangle mrect = new MultiRectangle();
				// Holds only the isotope text rectangle, which is valid only after
				// CalculateDecorator has run.
				mrect.Add(ptIsotope.BoundingRectangleF);

				return (mrect); 
			}
		}


		/// <summary>
		/// Gets the left boundary of the bounding rectangle of the decorator.
		/// </summary>
		/// <remarks>
		/// Is overridden, because we want the left border to lead everything in this nucleus
		/// number context.
		/// </remarks>
		public override float TopLeft {get {return ptIsotope.BoundingRectangleF.Left;}}

		#endregion

		/// <summary>
		/// Overridden, returns the brush for isotope numbers.
		/// </summary>
		protected override Brush GetSpecialBrush() 
		{
			return (Parent.Sketch.AtomConfiguration.IsotopeBrush);
		}

		/// <summary>
		/// Draw the decorator.
		/// </summary>
		protected override void DrawDecorator() 
		{
			// Uses the same font as CalculateDecorator, so the drawn text matches the measured
			// rectangle.
			ptIsotope.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.IsotopeFont,GetBrush());
		}
	}
}
