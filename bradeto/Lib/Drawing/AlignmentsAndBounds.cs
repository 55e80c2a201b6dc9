using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Drawing.DrawingHelpers;

namespace bradeto.Lib.Drawing
{
    namespace TextHelpers
    {
        /// <summary>
        /// Vertical placement choices. The order runs top to bottom, the same as on screen, so
        /// reordering members changes any stored or compared value.
        /// </summary>
        public enum YAlignments
        {
            Top,
            Center,
            Base,
            Bottom
        };

        public enum XAlignments
        {
            Left,
            Center,
            Right
        };
    }

    namespace DrawingHelpers
    {
        /// <summary>
        /// This interface represents an object that also regards boundingboxes as its state. That means that objects
        /// of a class that implements this interface have a size that can be accessed.
        /// </summary>
        public interface IRectangleFBounded
        {
            /// <summary>
            /// Returns the current size of this <see cref="RectangleF"/> bounded object.
            /// </summary>
            RectangleF BoundingRectangleF
            {
                // Read-only, so callers can query the bounds but never resize the object through
                // this interface.
                get;
            }
        }
    }
}
