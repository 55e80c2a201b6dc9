using System.Drawing;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	/// <summary>
	/// Summary description for RightTextDecorator.
	/// </summary>
	internal class RightTextDecorator : AbstractAtomPartDecorator
	{
		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="decorated">The Part to decorate with a right text.</param>
		/// <param name="text">The text to add.</param>
		public RightTextDecorator(AbstractAtomPart decorated, string text) : base(decorated)
		{
			this.text = text;
		}

		# region Decorate

		/// <summary>
		/// Calculates the text data to draw with respect to the available drawing area.
		/// </summary>
		protected override void CalculateDecorator()
		{
			// The text starts at the decorated part's right edge, centred on its center line, and
			// is measured in the additional font.
			this.ptText.Set(this.CalcGraphics, this.Parent.Sketch.AtomConfiguration.AdditionalFont, this.Decorated.Right, this.Decorated.CenterLine, this.text, XAlignments.Left, YAlignments.Center);
		}	
		#endregion

		#region Decorator
		/// <summary>
		/// Returns the right boundary of this Part's topline.
		/// <br/><i>this.Right &gt;= decorator.TopRight</i>
		/// </summary>
		public override float TopRight
		{
			// Top and base line both end at the right edge of the single text rectangle.
			get {return this.ptText.BoundingRectangleF.Right;}
		}
		/// <summary>
		/// Returns the right boundary of this Part's baseline.
		/// <br/><i>this.Right &gt;= decorator.BaseRight</i>
		/// </summary>
		public override float BaseRight
		{
			get {return this.ptText.BoundingRectangleF.Right;}
		}
		/// <summary>
		/// The bounding shape of the decorator rendered.
		/// </summary>
		protected override MultiRectangle DecoratorBoundingShape
		{
			get
			{
				MultiRectangle mr = new MultiRectangle();
				mr.Add(this.ptText.BoundingRectangleF);
				return mr;
			}
		}
		/// <summary>
		/// Returns the brush that is used to draw the decorator special parts.
		/// </summary>
		/// <returns>The brush to return for special decorator parts.</returns>
		protected override Brush GetSpecialBrush()
		{
			return this.Parent.Sketch.AtomConfiguration.AdditionalBrush;
		}
		/// <summary>
		/// Draws an atom's decorated part.
		/// </summary>
		protected override void DrawDecorator()
		{
			// This must use the same AdditionalFont as CalculateDecorator so the drawn text fits
			// the bounds that were measured.
			this.ptText.Draw(this.DrawGraphics, this.Parent.Sketch.AtomConfiguration.AdditionalFont, this.GetBrush());
		}
		#endregion

		#region Attributes
		/// <summary>
		/// The text itself.
		/// </summary>
		private string text;
		/// <summary>
		/// The precalced text.
		/// </summary>
		private PrecalcedText ptText = new PrecalcedText();
		#endregion
	}
}
