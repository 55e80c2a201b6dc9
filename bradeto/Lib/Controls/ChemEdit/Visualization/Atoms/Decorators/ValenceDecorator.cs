using System.Windows.Forms;
using System.Drawing;

using bradeto.Lib.Drawing.TextHelpers;

using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	/// <summary>
	/// Valence decorator.
	/// </summary>
	internal class ValenceDecorator : AbstractAtomPartDecorator
	{
		private int valence;
		private PrecalcedText ptValence = new PrecalcedText();
		
		
		/// <summary>
		/// Create an instance of a valence.
		/// </summary>
		/// <param name="decorated">The decorated atom part</param>
		/// <param name="valence">The valence</param>
		public ValenceDecorator(AbstractAtomPart decorated, int valence) : base(decorated)
		{
			this.valence = valence;
		}


		private string valenceText
		{
			get 
			{
				string s = "(";
				// The valence is shown as a Roman number in parentheses, e.g. 3 gives "(III)".
				// PSEAtom adds this decorator only when Valence is not -1.
				s += bradeto.Lib.Classes.Strings.GetIntAsRomanNumber(valence);
				s += ")";
				return s;
			}
		}

		/// <summary>
		/// Caluclate the valence.
		/// </summary>
		protected override void CalculateDecorator()
		{
			// Anchored at the decorated part's top-right corner and bottom-aligned on its top
			// line, so the text sits raised above the symbol.
			ptValence.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.ValenceFont, Decorated.TopRight, Decorated.TopLine, valenceText, XAlignments.Left, YAlignments.Bottom);
		}

		/// <summary>
		/// Get the top right position of '(I)' brakets.
		/// </summary>
		public override float TopRight 
		{
			// Only TopRight is overridden. BaseRight keeps the base class value, so the raised
			// text does not change the baseline extent.
			get {return ptValence.BoundingRectangleF.Right;}
		}

		/// <summary>
		/// The bounding shape of a valence
		/// </summary>
		protected override MultiRectangle DecoratorBoundingShape 
		{
			get 
			{
				MultiRectangle shape = new MultiRectangle();
				shape.Add(ptValence.BoundingRectangleF);
				return shape;
			}
		}
		
		/// <summary>
		/// The special brush of a valence.
		/// </summary>

		protected override Brush GetSpecialBrush()
		{
			return Parent.Sketch.AtomConfiguration.ValenceBrush;
		}

		/// <summary>
		/// Draw the valence text.
		/// </summary>
		protected override void DrawDecorator()
		{
			ptValence.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.ValenceFont, GetBrush());
		}
	}
}
