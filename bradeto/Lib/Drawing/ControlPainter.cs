using System;
using System.Windows.Forms;
using System.Drawing;

namespace bradeto.Lib.Drawing {

    public abstract class ControlPainter {

        /// <summary>
        /// Uses the item's own foreground color, which changes when the item is selected.
        /// </summary>
        public static void DrawListBoxItem(ListBox ListBox, DrawItemEventArgs e) {
            DrawListBoxItem(ListBox, e, Color.Empty);
        }

        public static void DrawListBoxItem(ListBox ListBox, DrawItemEventArgs e, Color TextColor) {
            // Paint the background before the index check so an empty list (Index of -1) still
            // gets cleared.
            e.DrawBackground();

            if ( e.Index < 0 ) {
                return;
            }

            Color color;
            // Color.Empty means no override was given, so fall back to the state-dependent
            // ForeColor.
            if ( !TextColor.Equals(Color.Empty) ) {
                color = TextColor;
            } else {
                color = e.ForeColor;
            }
            using ( SolidBrush brush = new SolidBrush(color) ) {
                // Text area, resized by -4 (inflate) in X will start 4 to the right and end 4 to the left of the original bounds
                Rectangle bounds = e.Bounds;
                bounds.Inflate(-4, 0);

                // Create a StringFormat object for a single, vertically centered line of text,
                // trimmed with an ellipsis.
                StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;

                // Draw the text onto the image.
                e.Graphics.DrawString(ListBox.Items[e.Index].ToString(), e.Font, brush, bounds, stringFormat);
                // Drawn last so the focus rectangle sits over the text.
                e.DrawFocusRectangle();
            }
        }
    }
}
