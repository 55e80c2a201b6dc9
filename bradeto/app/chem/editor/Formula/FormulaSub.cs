/*
 * Subscript text such as the 2 in H2. It is laid out left- and bottom-aligned at its point in the
 * index font and drawn with the index brush.
 */
using bradeto.Lib.Drawing.TextHelpers;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	internal class FormulaSub : FormulaText
	{
		public FormulaSub(string text)
			: base(text)
		{
		}

		public override void Set(Graphics g, FormulaMassConfiguration conf, float x, float y)
		{
			base.Set(g, conf.FormulaIndexFont, x, y, this.text, XAlignments.Left, YAlignments.Bottom);
		}
		public override object Clone()
		{
			return new FormulaSub(this.text);
		}
		public override void Draw(Graphics g, FormulaMassConfiguration conf)
		{
			base.Draw(g, conf.FormulaIndexFont, conf.FormulaIndexBrush);
		}
	}
}
