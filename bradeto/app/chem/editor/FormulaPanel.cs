using bradeto.app.chem.editor.Formula;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
    /// <summary>
    /// The panel under the sketch that shows the sketch's molecular formula (for a reaction:
    /// the reaction formula with the molecules lettered below it).
    /// A <see cref="ClosePanel"/> on top lets the user hide it. The panel's height follows the formula.
    /// </summary>
    internal class FormulaPanel : Panel
    {
        #region Fields

        /// <summary>
        /// Space around the formula, in pixels.
        /// </summary>
        private const int FormulaMargin = 6;

        private ClosePanel closePanel;
        private FormulaMassConfiguration conf;
        private Formula.Formula formula;
        private RectangleF formulaRectangle = RectangleF.Empty;

        #endregion

        #region Constructor

        public FormulaPanel()
        {
            // Double buffering and a full repaint on resize avoid flicker. UserPaint lets OnPaint
            // draw the formula.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                          ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.BackColor = SystemColors.Window;
            this.conf = new FormulaMassConfiguration();

            this.closePanel = new ClosePanel();
            // Docked on top, so the formula is drawn below closePanel.Bottom.
            this.closePanel.Dock = DockStyle.Top;
            this.Controls.Add(this.closePanel);

            // With no formula, the height allows one line of the formula font.
            this.Height = this.GetNeededHeight();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The bar with the close button; its <see cref="ClosePanel.Closed"/> tells that the user closed the panel.
        /// </summary>
        public ClosePanel ClosePanel
        {
            get
            {
                return this.closePanel;
            }
        }

        /// <summary>
        /// The formula shown. Setting it lays the formula out and sets the panel's height to fit it.
        /// </summary>
        public Formula.Formula Formula
        {
            get
            {
                return this.formula;
            }
            set
            {
                // The same object assigned again is not laid out again.
                if (value == this.formula)
                {
                    return;
                }
                this.formula = value;
                this.Precalc();
                this.Height = this.GetNeededHeight();
                this.Invalidate();
            }
        }

        #endregion

        #region Layout and painting

        /// <summary>
        /// Lays the formula out once (the layout of a formula must not be repeated) and keeps its bounds.
        /// </summary>
        private void Precalc()
        {
            // Cleared first so that a null formula leaves the minimal height.
            this.formulaRectangle = RectangleF.Empty;
            if (this.formula == null)
            {
                return;
            }
            using (Graphics g = this.CreateGraphics())
            {
                this.formula.Precalc(g, this.conf);
                this.formulaRectangle = this.formula.BoundingRectangleF;
            }
        }

        /// <summary>
        /// The height for the close bar and the formula (at least one line of the formula font).
        /// </summary>
        private int GetNeededHeight()
        {
            // Example: a formula height of 17.3 rounds up to 18. With a font height of 15 and a
            // close bar of 20, the panel is 20 + 18 + 2 * 6 = 50.
            int formulaHeight = Math.Max((int)Math.Ceiling(this.formulaRectangle.Height), this.conf.FormulaFont.Height);
            return this.closePanel.Height + formulaHeight + 2 * FormulaMargin;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.formula == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            GraphicsState state = g.Save();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Moves the formula's top-left corner, which need not be at 0,0, to the margin below
            // the close bar. The saved state is restored afterwards.
            g.TranslateTransform(FormulaMargin - this.formulaRectangle.X,
                                 this.closePanel.Bottom + FormulaMargin - this.formulaRectangle.Y);
            // Draws the layout made by Precalc; painting never lays the formula out again.
            this.formula.DrawPrecalced(g, this.conf);
            g.Restore(state);
        }

        #endregion
    }
}
