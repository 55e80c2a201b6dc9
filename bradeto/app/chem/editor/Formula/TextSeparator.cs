/*
 * Draws a separator such as '+' or '*' as text, with SeparatorSpace padding on each side.
 */
using bradeto.Lib.Drawing.DrawingHelpers;
using System;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	internal class TextSeparator : IFormulaItem, IRectangleFBounded, ICloneable
	{
		private FormulaText pcText;
		private float space;
		public TextSeparator(string text)
		{
			this.pcText = new FormulaText(text);
		}
		#region IFormulaItem Members

		public void Set(Graphics g, FormulaMassConfiguration conf, float x, float y)
		{
			this.space = conf.SeparatorSpace;
			// The text starts space units to the right of x, and the bounds then reach back to x
			// and extend the same space past the text.
			this.pcText.Set(g, conf, x + space, y);
		}

		public void Draw(Graphics g, FormulaMassConfiguration conf)
		{
			pcText.Draw(g, conf);
		}

		#endregion

        #region ICloneable Members

        public object Clone()
        {
            // Copies only the text, so Set must run again to position the copy.
            return new TextSeparator(this.pcText.Text);
        }

        #endregion

        #region IRectangleFBounded Members

        public RectangleF BoundingRectangleF
		{
			get
			{
				RectangleF recF = this.pcText.BoundingRectangleF;
				recF.X -= space;
				recF.Width += 2 * space;
				return recF;
			}
		}

		#endregion
	}
}
