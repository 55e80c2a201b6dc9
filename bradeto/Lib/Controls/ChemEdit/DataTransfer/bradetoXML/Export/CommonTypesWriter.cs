using System;
using System.Drawing;
using System.Xml;

using bradeto.Lib.Classes.Math.Math2D;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export {
    /// <summary>
    /// Writes common types.
    /// </summary>
    internal sealed class CommonTypesWriter {
        /// <summary>
        /// Static helper with a private constructor; it is never instantiated.
        /// </summary>
        private CommonTypesWriter() {
        }

        /// <summary>
        /// Writes a point into the given writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="p">The point to write.</param>
        public static void Write(XmlWriter writer, PointF p) {
            // XmlConvert writes culture-invariant numbers, so the decimal separator does not
            // depend on the current culture. Reading the values back must use XmlConvert as well.
            writer.WriteElementString(Identifiers.Common.PointF.X, XmlConvert.ToString(p.X));
            writer.WriteElementString(Identifiers.Common.PointF.Y, XmlConvert.ToString(p.Y));
        }

        /// <summary>
        /// Writes a vector into the given writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="v">The vector to write.</param>
        public static void Write(XmlWriter writer, VectorF v) {
            writer.WriteElementString(Identifiers.Common.VectorF.X, XmlConvert.ToString(v.X));
            writer.WriteElementString(Identifiers.Common.VectorF.Y, XmlConvert.ToString(v.Y));
        }

        /// <summary>
        /// Writes a font into the given writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="font">The font to write.</param>
        public static void Write(XmlWriter writer, Font font) {
            // Only the family name is written, not the Font object.
            writer.WriteElementString(Identifiers.Common.Font.FontFamily, font.FontFamily.Name);
            // The size below is measured in this unit, so the two values belong together.
            writer.WriteElementString(Identifiers.Common.Font.GraphicsUnit, font.Unit.ToString());
            writer.WriteElementString(Identifiers.Common.Font.Size, XmlConvert.ToString(font.Size));
            // FontStyle is a flags enum, so combined styles come out as comma-separated names such
            // as "Bold, Italic".
            writer.WriteElementString(Identifiers.Common.Font.Style, font.Style.ToString());
        }

        /// <summary>
        /// Writes a color into the given writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="color">The color to write.</param>
        public static void Write(XmlWriter writer, Color color) {
            // Each component is a byte from 0 to 255. Alpha is stored too, so transparency
            // survives a write.
            writer.WriteElementString(Identifiers.Common.Color.Red, XmlConvert.ToString(color.R));
            writer.WriteElementString(Identifiers.Common.Color.Green, XmlConvert.ToString(color.G));
            writer.WriteElementString(Identifiers.Common.Color.Blue, XmlConvert.ToString(color.B));
            writer.WriteElementString(Identifiers.Common.Color.Alpha, XmlConvert.ToString(color.A));
        }
    }
}
