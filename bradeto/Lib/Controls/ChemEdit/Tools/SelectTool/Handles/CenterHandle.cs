/*
 * A 10-pixel circle with a cross, which marks the rotation centre and can be dragged with a move
 * cursor. Its sketch-unit size is recomputed from the editor's transform on every read, so it
 * keeps the same size on screen at any zoom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles {
    /// <summary>
    /// The center of a rotation; it can be dragged elsewhere. Drawn as a circle with a cross.
    /// </summary>
    internal class CenterHandle : AbstractHandle {
        private const float sizePixel = 10f;
        private IEditor editor;

        public CenterHandle(PointF center, IEditor editor) : base(center) {
            this.editor = editor;
        }

        public override Rectangle BoundingRectangle {
            get {
                // The size comes from the x difference only and is used for both sides, so the box
                // is always square. A 10-pixel step that untransforms to 2.5 units gives a 2.5 by
                // 2.5 box.
                float size = editor.UnTransform(new PointF(sizePixel, 0)).X - editor.UnTransform(new PointF(0, 0)).X;
                return new Rectangle(Center.X - size / 2, Center.Y - size / 2, size, size);
            }
        }

        public override Cursor AboveCursor {
            get {
                return Cursors.SizeAll;
            }
        }

        public override void Draw(Graphics g) {
            RectangleF r = BoundingRectangle.DrawingRectangleF;
            // A pen width of 0 makes GDI+ draw one-pixel lines whatever the graphics transform.
            using (Pen pen = new Pen(editor.EditConfiguration.HighlightColor, 0)) {
                g.DrawEllipse(pen, r);
                g.DrawLine(pen, r.Left, Center.Y, r.Right, Center.Y);
                g.DrawLine(pen, Center.X, r.Top, Center.X, r.Bottom);
            }
        }
    }
}
