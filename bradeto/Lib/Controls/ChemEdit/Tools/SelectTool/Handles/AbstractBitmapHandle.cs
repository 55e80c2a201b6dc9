/*
 * A handle that draws a bitmap centred on its point and keeps it the bitmap's pixel size on
 * screen, by turning pixel lengths into sketch lengths through the editor at each call. Subclasses
 * supply the bitmap, and a null bitmap gives an empty box and no drawing.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles {
    /// <summary>
    /// A handle drawn as a bitmap, which keeps its size in pixels whatever the editor's scale.
    /// </summary>
    internal abstract class AbstractBitmapHandle : AbstractHandle {
        private IEditor editor;

        protected AbstractBitmapHandle(PointF center, IEditor editor) : base(center) {
            this.editor = editor;
        }

        protected IEditor Editor {
            get {
                return editor;
            }
        }

        protected abstract Bitmap Bitmap { get; }

        public override Rectangle BoundingRectangle {
            get {
                Bitmap bitmap = Bitmap;
                // Untransforming both the origin and the bitmap's pixel size and subtracting gives
                // the size in sketch units. For example, if (0,0) maps to (5,5) and (16,16) maps
                // to (13,13), the box is 8 by 8.
                PointF origin = editor.UnTransform(new PointF(0, 0));
                // With no bitmap, size equals origin, so width and height are 0.
                PointF size = bitmap == null ? origin : editor.UnTransform(new PointF(bitmap.Width, bitmap.Height));
                float width = size.X - origin.X;
                float height = size.Y - origin.Y;
                return new Rectangle(Center.X - width / 2, Center.Y - height / 2, width, height);
            }
        }

        public override void Draw(Graphics g) {
            if (Bitmap != null)
                g.DrawImage(Bitmap, BoundingRectangle.DrawingRectangleF);
        }
    }
}
