using System.Drawing;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	/// <summary>
	/// Summary description for RadicalDecorator.
	/// </summary>
	internal class RadicalDecorator : AbstractAtomPartDecorator
	{
		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="decorated">The Part to decorate with a radical marker.</param>
		/// <param name="radicalType">The radical type to visualize.</param>
		public RadicalDecorator(AbstractAtomPart decorated, RadicalTypes radicalType) : base(decorated)
		{
			this.radicalType = radicalType;
		}

		# region Helpers

		private string RadicalText
		{
			get
			{
				// The marker text depends on the current editor style. Any other style, or a
				// radical type not listed, yields an empty string: nothing is drawn, but the text
				// is still measured.
				if (EditorStyle.Current.Style == EditorStyles.Alamut)
				{
					switch (this.radicalType)
					{
						case RadicalTypes.Singlet:
							return ":";
						case RadicalTypes.Doublet:
							return ".";
						case RadicalTypes.Triplet:
							return "^^";
					}
				}
                else if (EditorStyle.Current.Style == EditorStyles.AccordDraw)
                {
                    switch (this.radicalType)
                    {
                        case RadicalTypes.Singlet:
                            return "2•s";
                        case RadicalTypes.Doublet:
                            return "•";
                        case RadicalTypes.Triplet:
                            return "2•t";
                    }
                }
				return "";
			}
		}
		#endregion

		# region Decorate

		/// <summary>
		/// Calculates the text data to draw with respect to the available drawing area.
		/// </summary>
		protected override void CalculateDecorator()
		{
			float top;
			// AccordDraw anchors the marker on the decorated part's top line. Alamut and every
			// other style centre it on the center line.
			if (EditorStyle.Current.Style == EditorStyles.Alamut)
				top = this.Decorated.CenterLine;
			else if (EditorStyle.Current.Style == EditorStyles.AccordDraw)
				top = this.Decorated.TopLine;
			else
				top = this.Decorated.CenterLine;
			// The marker starts at the decorated part's right edge, is left-aligned and is
			// vertically centred on the chosen line, so it extends to the right of the part.
			this.ptRadical.Set(this.CalcGraphics, this.Parent.Sketch.AtomConfiguration.RadicalFont, this.Decorated.Right, top, this.RadicalText, XAlignments.Left, YAlignments.Center);
		}	
		#endregion

		#region Decorator
		/// <summary>
		/// Returns the right boundary of this Part's topline.
		/// <br/><i>this.Right &gt;= decorator.TopRight</i>
		/// </summary>
		public override float TopRight
		{
			// The marker is one text run, so the top line and the base line both end at the right
			// edge of its rectangle.
			get {return this.ptRadical.BoundingRectangleF.Right;}
		}
		/// <summary>
		/// Returns the right boundary of this Part's baseline.
		/// <br/><i>this.Right &gt;= decorator.BaseRight</i>
		/// </summary>
		public override float BaseRight
		{
			get {return this.ptRadical.BoundingRectangleF.Right;}
		}
		/// <summary>
		/// The bounding shape of the decorator rendered.
		/// </summary>
		protected override MultiRectangle DecoratorBoundingShape
		{
			get
			{
				// The bounding shape is the single marker rectangle from the last
				// CalculateDecorator call.
				MultiRectangle mr = new MultiRectangle();
				mr.Add(this.ptRadical.BoundingRectangleF);
				return mr;
			}
		}
		/// <summary>
		/// Returns the brush that is used to draw the decorator special parts.
		/// </summary>
		/// <returns>The brush to return for special decorator parts.</returns>
		protected override Brush GetSpecialBrush()
		{
			return this.Parent.Sketch.AtomConfiguration.RadicalBrush;
		}
		/// <summary>
		/// Draws an atom's decorated part.
		/// </summary>
		protected override void DrawDecorator()
		{
			// The font must be the one used in CalculateDecorator, or the drawn text would not
			// match the measured bounds.
			this.ptRadical.Draw(this.DrawGraphics, this.Parent.Sketch.AtomConfiguration.RadicalFont, this.GetBrush());
		}
		#endregion

		#region Attributes
		/// <summary>
		/// The precalced text.
		/// </summary>
		private PrecalcedText ptRadical = new PrecalcedText();
		/// <summary>
		/// The radical type to visualize.
		/// </summary>
		private RadicalTypes radicalType;
		#endregion
	}
}
