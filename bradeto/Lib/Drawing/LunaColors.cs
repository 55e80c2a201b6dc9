/*
 * Holds a fixed palette of named opaque colors as public static fields, arranged in blank-line
 * separated groups, for other drawing code to read through the class name.
 */
using System.Drawing;

namespace bradeto.Lib.Drawing {
    /// <summary>
    /// The LunaColors class provides easy access to the default color scheme defined for the bradeto.Lib.Drawing namespace
    /// </summary>
    public sealed class LunaColors {
        /// <summary>
        /// The only constructor is private, so no instance can be created from outside; the colors
        /// are reached only as static members.
        /// </summary>
        private LunaColors() {
        }

        /// <summary>
        /// Color.FromArgb with three arguments takes red, green and blue from 0 to 255 and sets
        /// alpha to 255, so every color here is fully opaque.
        /// </summary>
        public static Color DarkGoldenRod = Color.FromArgb(153, 102, 0);
        public static Color GoldenRod = Color.FromArgb(204, 153, 0);
        public static Color Gold = Color.FromArgb(255, 204, 0);
        public static Color Yellow = Color.FromArgb(255, 255, 0);
        public static Color LightYellow = Color.FromArgb(255, 255, 153);

        /// <summary>
        /// These fields are initialized once, before the class is first used, and are not readonly,
        /// so an assignment to one replaces the color for every later reader.
        /// </summary>
        public static Color Bisque = Color.FromArgb(255, 219, 157);
        public static Color SandyBrown = Color.FromArgb(255, 204, 102);
        public static Color Brown = Color.FromArgb(255, 153, 51);
        public static Color Coral = Color.FromArgb(255, 121, 75);
        public static Color Red = Color.FromArgb(255, 51, 0);
        public static Color DarkRed = Color.FromArgb(153, 0, 0);

        public static Color DarkSlateBlue = Color.FromArgb(51, 51, 102);
        public static Color DarkBlue = Color.FromArgb(0, 51, 153);
        public static Color DarkDodgerBlue = Color.FromArgb(0, 102, 204);
        public static Color DodgerBlue = Color.FromArgb(0, 131, 215);
        public static Color Blue = Color.FromArgb(0, 153, 255);
        public static Color SkyBlue = Color.FromArgb(62, 154, 222);
        public static Color LightSkyBlue = Color.FromArgb(153, 204, 255);
        public static Color LightBlue = Color.FromArgb(180, 226, 255);
        public static Color PowderBlue = Color.FromArgb(222, 255, 255);

        public static Color LightPink = Color.FromArgb(255, 204, 255);

        public static Color PaleSlateBlue = Color.FromArgb(204, 204, 255);
        public static Color LightSlateBlue = Color.FromArgb(153, 153, 255);
        public static Color SlateBlue = Color.FromArgb(102, 102, 204);
        public static Color GrayBlue = Color.FromArgb(153, 153, 204);
        public static Color DarkGrayBlue = Color.FromArgb(102, 102, 153);

        public static Color Green = Color.FromArgb(0, 102, 0);
        public static Color ForestGreen = Color.FromArgb(0, 153, 0);
        public static Color LimeGreen = Color.FromArgb(102, 204, 51);
        public static Color LightGreen = Color.FromArgb(153, 255, 102);
        public static Color PaleGreen = Color.FromArgb(204, 255, 204);
    }
}
