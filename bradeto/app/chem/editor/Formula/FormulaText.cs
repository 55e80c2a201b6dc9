using bradeto.Lib.Drawing.TextHelpers;
using System;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	/// <summary>
	/// A text of a formula (an element symbol or a fragment count) in the formula font, left aligned,
	/// with its bottom on the line <c>y</c> as the index texts (<see cref="FormulaSub"/>) have.
	/// </summary>
	internal class FormulaText : PrecalcedText, IFormulaItem, ICloneable
	{
		/// <summary>
		/// The text to show.
		/// </summary>
		protected string text;

		public FormulaText(string text)
		{
			this.text = text;
		}

		#region IFormulaItem Members

		public virtual void Set(Graphics g, FormulaMassConfiguration conf, float x, float y)
		{
			// Bottom alignment puts the text on the line y that the index texts share.
			base.Set(g, conf.FormulaFont, x, y, this.text, XAlignments.Left, YAlignments.Bottom);
		}

		public virtual void Draw(Graphics g, FormulaMassConfiguration conf)
		{
			base.Draw(g, conf.FormulaFont, conf.FormulaBrush);
		}

		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			// The copy is unplaced and must be Set before Draw. A subclass gets a plain
			// FormulaText here unless it overrides Clone.
			return new FormulaText(this.text);
		}

		#endregion
	}
}
