/*
 * Draws a thin bar with a square close button at its right end and raises Closed when a left press
 * and its release both fall on that button. Mouse moves keep buttonHot true while the pointer is
 * over the square, and a left press on it sets buttonPressed. Painting reads both flags to choose
 * the button's fill, and every change of a flag invalidates the control so the bar repaints. The
 * button square is recomputed from the client size on every use, so it follows resizing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
    /// <summary>
    /// A thin bar over a side panel with a close button at its right end.
    /// A click on the button raises <see cref="Closed"/>; the owner hides the panel.
    /// </summary>
    public class ClosePanel : Control
    {
        #region Fields

        /// <summary>
        /// True while the pointer is over the button square; only SetButtonHot sets it, and mouse
        /// up clears it.
        /// </summary>
        private bool buttonHot;
        /// <summary>
        /// Set by a left press inside the button square and cleared by the next left release.
        /// </summary>
        private bool buttonPressed;

        #endregion

        #region Constructor

        public ClosePanel()
        {
            // The control paints itself, double-buffered and repainted on every resize so the
            // button stays at the right edge; it is not Selectable, so a click does not take the
            // focus.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                          ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, false);
            this.BackColor = SystemColors.Control;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the user clicks the close button.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Raises <see cref="Closed"/>.
        /// </summary>
        protected virtual void OnClosed(EventArgs e)
        {
            if (this.Closed != null)
            {
                this.Closed(this, e);
            }
        }

        #endregion

        #region Layout and painting

        protected override Size DefaultSize
        {
            get
            {
                return new Size(100, 18);
            }
        }

        /// <summary>
        /// The square of the close button at the right end of the bar.
        /// </summary>
        private Rectangle ButtonRectangle
        {
            get
            {
                // The side is the client height minus 4, but at least 6; e.g. the default 100x18
                // bar gives side 14 at x 84 and y 2.
                int size = Math.Max(this.ClientSize.Height - 4, 6);
                return new Rectangle(this.ClientSize.Width - size - 2, (this.ClientSize.Height - size) / 2, size, size);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle button = this.ButtonRectangle;

            if (this.buttonHot || this.buttonPressed)
            {
                // Pressed with the pointer still over the button shows dark; hot alone, or pressed
                // after the pointer has left, shows light.
                Color fill = this.buttonPressed && this.buttonHot ? SystemColors.ControlDark : SystemColors.ControlLightLight;
                using (Brush brush = new SolidBrush(fill))
                {
                    g.FillRectangle(brush, button);
                }
                g.DrawRectangle(SystemPens.ControlDark, button.X, button.Y, button.Width - 1, button.Height - 1);
            }

            // the cross
            Rectangle cross = Rectangle.Inflate(button, -3, -3);
            using (Pen pen = new Pen(this.ForeColor, 1.6f))
            {
                g.DrawLine(pen, cross.Left, cross.Top, cross.Right - 1, cross.Bottom - 1);
                g.DrawLine(pen, cross.Left, cross.Bottom - 1, cross.Right - 1, cross.Top);
            }

            // a line that parts the bar from the panel below
            g.DrawLine(SystemPens.ControlDark, 0, this.ClientSize.Height - 1, this.ClientSize.Width, this.ClientSize.Height - 1);
        }

        #endregion

        #region Mouse

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.SetButtonHot(this.ButtonRectangle.Contains(e.Location));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.SetButtonHot(false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && this.ButtonRectangle.Contains(e.Location))
            {
                this.buttonPressed = true;
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Other mouse buttons, and releases that follow a press outside the button, end here
            // without any change.
            if (e.Button != MouseButtons.Left || !this.buttonPressed)
            {
                return;
            }
            this.buttonPressed = false;
            this.buttonHot = false;
            this.Invalidate();
            // Closed is raised only if the release is still inside the button, so dragging off
            // before releasing cancels the close.
            if (this.ButtonRectangle.Contains(e.Location))
            {
                this.OnClosed(EventArgs.Empty);
            }
        }

        private void SetButtonHot(bool hot)
        {
            if (hot != this.buttonHot)
            {
                this.buttonHot = hot;
                this.Invalidate();
            }
        }

        #endregion
    }
}
