using System.Drawing;

using bradeto.Lib.Drawing.TextHelpers;

using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	/// <summary>
	/// Ring bond count, substitution count and unsaturated decorator (query atom properties),
	/// shown after the symbol as the MDL editors do, e.g. "rb2,s*,u".
	/// </summary>
	internal class RbScUnsDecorator : AbstractAtomPartDecorator
	{
		private RingBondCounts ringBondCount;
		private SubstitutionCounts substitutionCount;
		private bool unsaturated;
		private PrecalcedText ptText = new PrecalcedText();


		/// <summary>
		/// Create an instance of a ring bond count, substitution count and unsaturated decorator.
		/// </summary>
		/// <param name="decorated">The decorated atom part</param>
		/// <param name="ringBondCount">The query ring bond count</param>
		/// <param name="substitutionCount">The query substitution count</param>
		/// <param name="unsaturated">True if the atom is unsaturated</param>
		public RbScUnsDecorator(AbstractAtomPart decorated, RingBondCounts ringBondCount, SubstitutionCounts substitutionCount, bool unsaturated) : base(decorated)
		{
			this.ringBondCount = ringBondCount;
			this.substitutionCount = substitutionCount;
			this.unsaturated = unsaturated;
		}


		/// <summary>
		/// The text of a count: -2 (as drawn) is "*", -1 (none) is "0", else the number.
		/// </summary>
		private static string CountText(int count)
		{
			if (count == -2)
				return "*";
			if (count == -1)
				return "0";
			return count.ToString();
		}

		private string text
		{
			get 
			{
				string s = "";
				// Each part gets a leading comma only when an earlier part was written. Ring bond
				// count 2, substitution -2 and unsaturated give "rb2,s*,u". With everything at
				// default the text is empty.
				if (ringBondCount != RingBondCounts.Default)
					s += "rb" + CountText((int) ringBondCount);
				if (substitutionCount != SubstitutionCounts.Default)
				{
					if (s.Length > 0)
						s += ",";
					s += "s" + CountText((int) substitutionCount);
				}
				if (unsaturated)
				{
					if (s.Length > 0)
						s += ",";
					s += "u";
				}
				return s;
			}
		}

		/// <summary>
		/// Caluclate the text.
		/// </summary>
		protected override void CalculateDecorator()
		{
			// Placed at the decorated part's right edge on its baseline and left-aligned, so the
			// query text follows the symbol and any earlier decorators.
			ptText.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont, Decorated.Right, Decorated.BaseLine, text, XAlignments.Left, YAlignments.Base);
		}

		/// <summary>
		/// Get the top right position of the text.
		/// </summary>
		public override float TopRight 
		{
			// Top and base right are both the text's right edge because the text is one line at
			// baseline height. A following decorator starts after it at either height.
			get {return ptText.BoundingRectangleF.Right;}
		}

		/// <summary>
		/// Get the base right position of the text.
		/// </summary>
		public override float BaseRight 
		{
			get {return ptText.BoundingRectangleF.Right;}
		}

		/// <summary>
		/// The bounding shape of the text.
		/// </summary>
		protected override MultiRectangle DecoratorBoundingShape 
		{
			get 
			{
				MultiRectangle shape = new MultiRectangle();
				shape.Add(ptText.BoundingRectangleF);
				return shape;
			}
		}
		
		/// <summary>
		/// The special brush of the text.
		/// </summary>
		protected override Brush GetSpecialBrush()
		{
			return Parent.Sketch.AtomConfiguration.AdditionalBrush;
		}

		/// <summary>
		/// Draw the text.
		/// </summary>
		protected override void DrawDecorator()
		{
			ptText.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont, GetBrush());
		}
	}
}
