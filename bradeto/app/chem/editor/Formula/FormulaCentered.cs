/*
 * Formula text centred both ways on its point in the main formula font; SuperReaction uses it for
 * molecule labels.
 */
using bradeto.Lib.Drawing.TextHelpers;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	internal class FormulaCentered : FormulaText
	{
		public FormulaCentered(string text)
			: base(text)
		{
		}

		public override void Set(Graphics g, FormulaMassConfiguration conf, float x, float y)
		{
			base.Set(g, conf.FormulaFont, x, y, this.text, XAlignments.Center, YAlignments.Center);
		}

		public override object Clone()
		{
			return new FormulaCentered(this.text);
		}
	}
}
