/*
 * A shape with no area, edges or drawing output, usable wherever an IEdgeShaped is expected but
 * nothing should appear. Hit tests and ray tests always fail, Inflate, Fill and Frame do nothing,
 * and the bounding rectangle is a new default Rectangle. It holds no state, so Clone just returns
 * a new instance.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using Graphics = System.Drawing.Graphics;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;

namespace bradeto.Lib.Controls.ChemEdit.Shapes {
    internal class EmptyShape : IEdgeShaped, ICloneable {
        #region IEdgeShaped Members

        public bool EdgesAreBorders {
            get {
                return true;
            }
        }

        public int EdgeCount {
            get {
                return 0;
            }
        }

        /// <summary>
        /// With EdgeCount at 0 there is no valid index, and every index returns null rather than
        /// throwing.
        /// </summary>
        public LineF GetEdge(int index) {
            return null;
        }

        public Rectangle BoundingRectangle {
            get {
                return new Rectangle();
            }
        }

        public bool IsEmpty {
            get {
                return true;
            }
        }

        public bool Contains(PointF p) {
            return false;
        }

        /// <summary>
        /// Returns false without touching isp, so the caller's point keeps its prior value.
        /// </summary>
        public bool RayIntersects(RayF ray, ref PointF isp) {
            return false;
        }

        public void Inflate(float size) {
        }

        public void Fill(Graphics g, Brush brush) {
        }

        public void Frame(Graphics g, Pen pen) {
        }

        #endregion

        #region ICloneable Members

        public object Clone() {
            return new EmptyShape();
        }

        #endregion
    }
}
