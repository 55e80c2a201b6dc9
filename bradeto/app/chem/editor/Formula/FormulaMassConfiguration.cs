/*
 * Holds the fonts, brushes, pen and spacings that every formula item reads during layout and
 * drawing. The constructor sets the defaults. Main text is black Arial 10 and indices are black
 * Arial 8. The arrow is 20 wide with heads 3 high, separators get 3 units of space, and a reaction
 * sits 5 units above its label row.
 */
using System;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
    public class FormulaMassConfiguration: ICloneable
    {
        public FormulaMassConfiguration()
        {
            this.formulaBrush = new SolidBrush( Color.Black );
            this.formulaFont = new Font( "Arial", 10);

            this.formulaIndexBrush = new SolidBrush( Color.Black );
            this.formulaIndexFont = new Font( "Arial", 8);

            this.arrowWidth = 20;
            this.arrowHeight = 3;
            this.arrowPen = new Pen( Color.Black );

            this.separatorSpace = 3;

            this.superReactionDistance = 5;
        }

        /// <summary>
        /// Horizontal padding: Arrow adds it before and after its shaft, and TextSeparator adds it
        /// on each side of its text.
        /// </summary>
        float separatorSpace;
        public float SeparatorSpace
        {
            set
            {
                this.separatorSpace = value;
            }
            get
            {
                return this.separatorSpace;
            }

        }
        /// <summary>
        /// Pen used for the arrow's shaft and both head strokes.
        /// </summary>
        Pen arrowPen;
        public Pen ArrowPen
        {
            set
            {
                this.arrowPen = value;
            }
            get
            {
                return this.arrowPen;
            }
        }
        /// <summary>
        /// Length of the arrow shaft, not counting the padding at each end.
        /// </summary>
        float arrowWidth;
        public float ArrowWidth
        {
            set
            {
                this.arrowWidth = value;
            }
            get
            {
                return this.arrowWidth;
            }
        }

        /// <summary>
        /// How far each head stroke rises or falls from the shaft; the arrow's bounds are twice
        /// this high.
        /// </summary>
        float arrowHeight;
        public float ArrowHeight
        {
            set
            {
                this.arrowHeight = value;
            }
            get
            {
                return this.arrowHeight;
            }
        }
        /// <summary>
        /// Vertical gap SuperReaction leaves between the reaction's bounds and its label row.
        /// </summary>
        float superReactionDistance;
        public float SuperReactionDistance
        {
            set
            {
                this.superReactionDistance = value;
            }
            get
            {
                return this.superReactionDistance;
            }
        }

        /// <summary>
        /// Internal so that Formula.Precalc can read it directly; the property reads and writes
        /// this same field.
        /// </summary>
        internal Font formulaFont;
        public Font FormulaFont
        {
            get
            {
                return formulaFont;
            }
            set
            {
                formulaFont = value;
            }
        }

        internal Brush formulaBrush;
        public Brush FormulaBrush
        {
            get
            {
                return formulaBrush;
            }
            set
            {
                formulaBrush = value;
            }
        }

        /// <summary>
        /// Smaller font for the subscript counts that FormulaSub draws.
        /// </summary>
        internal Font formulaIndexFont;
        public Font FormulaIndexFont
        {
            get
            {
                return formulaIndexFont;
            }
            set
            {
                formulaIndexFont = value;
            }
        }

        internal Brush formulaIndexBrush;
        public Brush FormulaIndexBrush
        {
            get
            {
                return formulaIndexBrush;
            }
            set
            {
                formulaIndexBrush = value;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Starts from the defaults, then replaces the fonts and brushes with clones so the copy
        /// can change or dispose them on its own. The Pen is assigned by reference, so both
        /// configurations share one Pen object.
        /// </summary>
        public object Clone()
        {
            FormulaMassConfiguration conf = new FormulaMassConfiguration();
            conf.formulaBrush = (Brush)this.formulaBrush.Clone();
            conf.formulaFont = (Font)this.formulaFont.Clone();
            conf.formulaIndexBrush = (Brush)this.formulaIndexBrush.Clone();
            conf.formulaIndexFont = (Font)this.formulaIndexFont.Clone();
            conf.ArrowHeight = this.ArrowHeight;
            conf.ArrowPen = this.ArrowPen;
            conf.ArrowWidth = this.ArrowWidth;
            conf.SuperReactionDistance = this.SuperReactionDistance;
            conf.SeparatorSpace = this.SeparatorSpace;
            return conf;
        }

        #endregion
    }
}
