/*
 * Rebuilds a multi-line text object from an XML element. The base import creates the instance and
 * reads the common data. Import then reads content, position, font and width as required children
 * and throws ImportException with InvalidContent when any of them is missing. It reads alignments,
 * orientation, auto-size and background color only when they are present, so the values the new
 * instance already holds stay in place otherwise. Two parsers map alignment text to enum values,
 * falling back to Left and Top.
 */
#region Using Directives

using System.Drawing;
using System.Xml;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Texts
{
	/// <summary>
	/// Reads a text object from the XmlReader.
	/// </summary>
	internal class MultiTextDataImport : ObjectDataImport
	{
		#region ObjectDataImport implementation

		#region protected override AbstractObjectData CreateInstance()

		/// <summary>
		/// Creates a new instance of <see cref="MultiTextData"/>
		/// </summary>
		/// <returns></returns>
		protected override AbstractObjectData CreateInstance()
		{
			return new MultiTextData();
		}

		#endregion

		#region public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)

		/// <summary>
		/// Imports the data from the xml element.
		/// </summary>
		/// <param name="element">The xml data.</param>
		/// <param name="importInfo">The import information that will be filled by the import process.</param>
		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// A null element or a null importInfo returns null instead of throwing, so callers
			// must check the result. Missing required children, by contrast, throw.
			if (element == null)
			{
				return null;
			}
			if (importInfo == null)
			{
				return null;
			}

			MultiTextData multiTextData;
			// The cast throws InvalidCastException if the base import returns a type other than
			// MultiTextData.
			multiTextData = (MultiTextData) base.Import(element, importInfo);

			XmlElement textElement = GetChildElement(element, Identifiers.MultiTextData.Content);
			if (textElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}
			// InnerText joins the text of every descendant node, so any markup inside the content
			// element is flattened into plain text.
			multiTextData.Text = textElement.InnerText;


			XmlElement positionElement = GetChildElement(element, Identifiers.MultiTextData.Position);
			if (positionElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}
			multiTextData.Position = CommonTypesReader.ReadPointF(positionElement);


			// Optional from here on: when an element is absent, the property keeps whatever value
			// the new MultiTextData instance already holds.
			XmlElement xAlignmentElement = GetChildElement(element, Identifiers.MultiTextData.XAlignment);
			if (xAlignmentElement != null)
			{
				multiTextData.XAlignment = ParseXAlignment(xAlignmentElement.InnerText);
			}

			XmlElement yAlignmentElement = GetChildElement(element, Identifiers.MultiTextData.YAlignment);
			if (yAlignmentElement != null)
			{
				multiTextData.YAlignment = ParseYAlignment(yAlignmentElement.InnerText);
			}


			XmlElement fontElement = GetChildElement(element, Identifiers.MultiTextData.Font);
			if (fontElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}
			multiTextData.Font = CommonTypesReader.ReadFont(fontElement);


			XmlElement widthElement = GetChildElement(element, Identifiers.MultiTextData.Width);
			if (widthElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}
			// XmlConvert.ToSingle expects the XML number format, so "12.5" parses while "12,5"
			// throws FormatException rather than ImportException.
			multiTextData.Width = XmlConvert.ToSingle(widthElement.InnerText);


			XmlElement orientationElement = GetChildElement(element, Identifiers.MultiTextData.Orientation);
			if (orientationElement != null)
			{
				multiTextData.Orientation = XmlConvert.ToSingle(orientationElement.InnerText);
			}


			XmlElement autoSizeElement = GetChildElement(element, Identifiers.MultiTextData.AutoSize);
			if (autoSizeElement != null)
			{
				// XmlConvert.ToBoolean accepts "true", "false", "1" and "0", and throws
				// FormatException for other text.
				multiTextData.AutoSize = XmlConvert.ToBoolean(autoSizeElement.InnerText);
			}


			XmlElement colorElement = GetChildElement(element, Identifiers.MultiTextData.BackgroundColor);
			if (colorElement != null)
			{
				multiTextData.BackgroundColor = CommonTypesReader.ReadColor(colorElement);
			}


			return multiTextData;
		}

		#endregion

		#endregion

		#region Auxiliaries

		/// <summary>
		/// Text matching neither Center nor Right, including empty text, gives Left.
		/// </summary>
		private static XAlignments ParseXAlignment(string type)
		{
			if (type == Identifiers.MultiTextData.XAlignments.Center)
			{
				return XAlignments.Center;
			}
			if (type == Identifiers.MultiTextData.XAlignments.Right)
			{
				return XAlignments.Right;
			}
			return XAlignments.Left;
		}

		/// <summary>
		/// Top is tested explicitly and is also the fallback, so unknown or empty text gives Top.
		/// </summary>
		private static YAlignments ParseYAlignment(string type)
		{
			if (type == Identifiers.MultiTextData.YAlignments.Top)
			{
				return YAlignments.Top;
			}
			else if (type == Identifiers.MultiTextData.YAlignments.Center)
			{
				return YAlignments.Center;
			}
			else if (type == Identifiers.MultiTextData.YAlignments.Bottom)
			{
				return YAlignments.Bottom;
			}
			return YAlignments.Top;
		}

		#endregion
	}
}
