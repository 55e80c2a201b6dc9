/*
 * Adds a charge label to an atom part, placed just right of the decorated part's top-right edge
 * and aligned to its top line, using the sketch's charge font and brush.
 */
namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	using System;
	using System.Drawing;
	using bradeto.Lib.Controls.ChemEdit.Shapes;
	using bradeto.Lib.Drawing.TextHelpers;
	using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

	internal class ChargeDecorator : AbstractAtomPartDecorator
	{
		private PrecalcedText ptCharge = new PrecalcedText();
		string charge;

		/// <summary>
		/// Builds the label text once: the magnitude is shown only above 1, followed by the sign,
		/// so +1 gives "+", +2 gives "2+" and -3 gives "3-".
		/// </summary>
		public ChargeDecorator (AbstractAtomPart decorated, int charge) : base(decorated)
		{
			this.charge = "";

			if (Math.Abs(charge) > 1)
			{
				this.charge += Math.Abs(charge);
			}
			if (charge > 0)
			{
				this.charge += "+";
			}
			else
			{
				this.charge += "-";
			}
		}

		protected override void CalculateDecorator()
		{
			this.ptCharge.Set (CalcGraphics, this.Parent.Sketch.AtomConfiguration.ChargeFont, this.Decorated.TopRight + 1.5f, this.Decorated.TopLine, this.charge, XAlignments.Left, YAlignments.Bottom);
		}

		protected override MultiRectangle DecoratorBoundingShape
		{
			get
			{
				MultiRectangle r = new MultiRectangle();
				r.Add (this.ptCharge.BoundingRectangleF);
				return r;
			}
		}

		/// <summary>
		/// Reports the label's right edge so that a further decorator can be placed after it.
		/// </summary>
		public override float TopRight
		{
			get { return this.ptCharge.BoundingRectangleF.Right; }
		}

		protected override Brush GetSpecialBrush()
		{
			return this.Parent.Sketch.AtomConfiguration.ChargeBrush;
		}

		protected override void DrawDecorator()
		{
			this.ptCharge.Draw (this.DrawGraphics, this.Parent.Sketch.AtomConfiguration.ChargeFont, this.GetBrush());
		}
	}
}
