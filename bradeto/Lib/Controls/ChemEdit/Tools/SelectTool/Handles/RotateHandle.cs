/*
 * A rotation handle is an 8-pixel circle placed at one corner of the selection, and the editor's
 * transform sets its sketch-unit size on each read. It also records which corner it sits at, as a
 * Locations value, and shows a hand cursor when the pointer is over it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles {
    /// <summary>
    /// A corner handle that rotates the selection around the center handle; drawn as a small circle.
    /// </summary>
    internal class RotateHandle : AbstractHandle {
        /// <summary>
        /// Corners in clockwise order starting at the upper right; a handle keeps its value
        /// unchanged after construction.
        /// </summary>
        public enum Locations : int { UpperRight, LowerRight, LowerLeft, UpperLeft };

        private const float sizePixel = 8f;
        private IEditor editor;
        private Locations location;

        public RotateHandle(PointF center, IEditor editor, Locations location) : base(center) {
            this.editor = editor;
            this.location = location;
        }

        public Locations Location {
            get {
                return location;
            }
        }

        public override Rectangle BoundingRectangle {
            get {
                // The 8-pixel length is turned into sketch units from the x difference alone,
                // giving a square box centred on the handle.
                float size = editor.UnTransform(new PointF(sizePixel, 0)).X - editor.UnTransform(new PointF(0, 0)).X;
                return new Rectangle(Center.X - size / 2, Center.Y - size / 2, size, size);
            }
        }

        public override Cursor AboveCursor {
            get {
                return Cursors.Hand;
            }
        }

        public override void Draw(Graphics g) {
            // A zero-width pen keeps the outline one pixel wide on screen.
            using (Pen pen = new Pen(editor.EditConfiguration.HighlightColor, 0))
                g.DrawEllipse(pen, BoundingRectangle.DrawingRectangleF);
        }
    }
}
