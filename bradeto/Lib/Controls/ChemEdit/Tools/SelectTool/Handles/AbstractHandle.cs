/*
 * Base for select-tool handles placed at a fixed centre. Subclasses supply the bounds, hover
 * cursor and drawing. IsAbove hit-tests against the bounds, and InvalidateRectangle widens those
 * bounds by 10 for repainting.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Graphics = System.Drawing.Graphics;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles {
    internal abstract class AbstractHandle {
        private PointF center;

        protected AbstractHandle(PointF center) {
            this.center = center;
        }

        public PointF Center {
            get {
                return center;
            }
        }

        public abstract Rectangle BoundingRectangle { get; }

        public virtual Rectangle InvalidateRectangle {
            get {
                // Inflate's result is not used, so it changes the rectangle it is called on.
                // Cloning first leaves the one returned by BoundingRectangle unchanged.
                Rectangle inv = (Rectangle) BoundingRectangle.Clone();
                inv.Inflate(10);
                return inv;
            }
        }

        public abstract System.Windows.Forms.Cursor AboveCursor { get; }
        public abstract void Draw(Graphics g);

        public bool IsAbove(PointF p) {
            Rectangle r = (Rectangle) BoundingRectangle.Clone();
            return r.Contains(p);
        }
    }
}
