/*
 * Draws a horizontal reaction arrow as three lines, a shaft and two head strokes, sized from
 * FormulaMassConfiguration. Set records the position and sizes, and it must run before Draw or
 * BoundingRectangleF.
 */
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Drawing.TextHelpers;
using System;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	internal class Arrow : IFormulaItem, IRectangleFBounded, ICloneable
    {
        float x;
        float y;
        float height;
        float width;
        float space;
        float center;

		#region IFormulaItem Members

		public void Set(Graphics g, FormulaMassConfiguration conf, float x, float y)
		{
            this.x = x; this.y = y; 
            this.height = conf.ArrowHeight;
            this.width = conf.ArrowWidth;
            this.space = conf.SeparatorSpace;
            FormulaText symbol = new FormulaText("A");
            symbol.Set(g, conf, x, y);
            // The shaft's y is y minus half the height of a laid-out capital A, so the arrow
            // follows the letter size of the configured font.
            this.center = y - symbol.BoundingRectangleF.Height/2;
		}

		public void Draw(Graphics g, FormulaMassConfiguration conf)
		{
            // With the defaults (space 3, width 20, height 3) and x 0, the shaft runs from 3 to 23
            // and both head strokes end at x 17, 3 units above and below it.
            float startX = this.x + space, endX = startX + width;
            g.DrawLine(conf.ArrowPen, startX, center, endX, center);
            g.DrawLine(conf.ArrowPen, endX, center, endX - space - height, center - height);
            g.DrawLine(conf.ArrowPen, endX, center, endX - space - height, center + height);
        }
		#endregion

		#region IRectangleFBounded Members

		public RectangleF BoundingRectangleF
		{
			get
			{
				// The bounds span the width, plus space on both sides, plus one, and height on
				// either side of the shaft: 27 by 6 with the defaults.
				return new RectangleF(x, center - height, width + 2 * space + 1, 2 * height);
			}
		}

		#endregion

        #region ICloneable Members

        public object Clone()
        {
            // The copy carries no layout and must be Set before use, as SuperReaction does.
            return new Arrow();
        }

        #endregion
    }
}
