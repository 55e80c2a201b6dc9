/*
 * Parses points, fonts and colors from the XML format. Each parser comes in two forms: a streaming
 * one that reads consecutive child elements from an XmlTextReader in a fixed order, and a
 * node-based one that finds named children of a parent node in any order. Every failure, whether a
 * missing element or bad text, becomes an ImportException with InvalidContent, and the original
 * exception is dropped.
 */
using System;
using System.Xml;

using bradeto.Lib.Classes.Math.Math2D;

using System.Drawing;

using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import
{
  internal sealed class CommonTypesReader
  {
    private CommonTypesReader()
    {
    }

    public static PointF ReadPointF(XmlTextReader reader)
    {
      try
      {
        // ReadElementString throws if the current element has a different name, so X must come
        // directly before Y in the stream.
        float x = XmlConvert.ToSingle(reader.ReadElementString(Identifiers.Common.PointF.X));
        float y = XmlConvert.ToSingle(reader.ReadElementString(Identifiers.Common.PointF.Y));
        return new PointF(x, y);
      }
      catch
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
    }

    public static PointF ReadPointF(XmlNode parent)
    {
      XmlElement xElement = GetChildElement(parent, Identifiers.Common.PointF.X);
      XmlElement yElement = GetChildElement(parent, Identifiers.Common.PointF.Y);

      // The presence checks come before the try, so a missing child and unparsable text end in the
      // same exception.
      if (xElement == null || yElement == null)
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }

      try
      {
        float x = XmlConvert.ToSingle(xElement.InnerText);
        float y = XmlConvert.ToSingle(yElement.InnerText);
        return new PointF(x, y);
      }
      catch
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
    }

    public static Font ReadFont(XmlTextReader reader)
    {
      try
      {
        string fontName = reader.ReadElementString(Identifiers.Common.Font.FontFamily);
        // Enum.Parse expects member names such as Point. FontStyle is a flags enum, so a combined
        // text like "Bold, Italic" also parses.
        GraphicsUnit graphicsUnit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), reader.ReadElementString(Identifiers.Common.Font.GraphicsUnit));
        float size = XmlConvert.ToSingle(reader.ReadElementString(Identifiers.Common.Font.Size));
        FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), reader.ReadElementString(Identifiers.Common.Font.Style));
        // The Font constructor rejects a size of zero or less. That error is also turned into
        // InvalidContent by the catch.
        Font font = new Font(fontName, size, style, graphicsUnit);
        return font;
      }
      catch
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
    }

    public static Font ReadFont(XmlNode parent)
    {
      XmlElement fontFamElement = GetChildElement(parent, Identifiers.Common.Font.FontFamily);
      XmlElement graphicsUnitElement = GetChildElement(parent, Identifiers.Common.Font.GraphicsUnit);
      XmlElement sizeElement = GetChildElement(parent, Identifiers.Common.Font.Size);
      XmlElement styleElement = GetChildElement(parent, Identifiers.Common.Font.Style);
      
      if (fontFamElement == null || graphicsUnitElement == null || sizeElement == null || styleElement == null)
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }

      try
      {
        string fontName = fontFamElement.InnerText;
        GraphicsUnit graphicsUnit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), graphicsUnitElement.InnerText);
        float size = XmlConvert.ToSingle(sizeElement.InnerText);
        FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), styleElement.InnerText);
        Font font = new Font(fontName, size, style, graphicsUnit);
        return font;
      }
      catch
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
    }

    public static Color ReadColor(XmlTextReader reader)
    {
      try
      {
        // The stream order is red, green, blue, alpha, while Color.FromArgb takes alpha first.
        // Each value must lie within 0 to 255; for example, "256" fails ToByte and is reported as
        // InvalidContent.
        byte r = XmlConvert.ToByte(reader.ReadElementString(Identifiers.Common.Color.Red));
        byte g = XmlConvert.ToByte(reader.ReadElementString(Identifiers.Common.Color.Green));
        byte b = XmlConvert.ToByte(reader.ReadElementString(Identifiers.Common.Color.Blue));
        byte a = XmlConvert.ToByte(reader.ReadElementString(Identifiers.Common.Color.Alpha));

        return Color.FromArgb(a, r, g, b);
      }
      catch
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
    }

    public static Color ReadColor(XmlNode parentNode)
    {
      XmlElement rElement = GetChildElement(parentNode, Identifiers.Common.Color.Red);
      XmlElement gElement = GetChildElement(parentNode, Identifiers.Common.Color.Green);
      XmlElement bElement = GetChildElement(parentNode, Identifiers.Common.Color.Blue);
      XmlElement aElement = GetChildElement(parentNode, Identifiers.Common.Color.Alpha);

      if (rElement == null || gElement == null || bElement == null || aElement == null)
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }

      try
      {
        byte r = XmlConvert.ToByte(rElement.InnerText);
        byte g = XmlConvert.ToByte(gElement.InnerText);
        byte b = XmlConvert.ToByte(bElement.InnerText);
        byte a = XmlConvert.ToByte(aElement.InnerText);

        return Color.FromArgb(a, r, g, b);
      }
      catch
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
    }

    /// <summary>
    /// Returns the first direct child element whose name matches exactly, with case counted. Text
    /// and comment nodes are skipped, deeper descendants are not searched, and null is returned
    /// when nothing matches.
    /// </summary>
    private static XmlElement GetChildElement(XmlNode parent, string elementName)
    {
      foreach (XmlNode testNode in parent.ChildNodes)
      {
        if (testNode is XmlElement)
        {
          if (elementName.Equals(testNode.Name))
          {
            return (XmlElement)testNode;
          }
        }
      }
      return null;
    }
  }
}
