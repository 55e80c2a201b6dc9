/*
 * Rebuilds a ChiralFlagData from a V2 XML element. The base import handles the common part, and a
 * Position child element is then required and read as a point.
 */
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.SpecialElements
	{
	internal class ChiralFlagDataImport : ObjectDataImport
		{
		protected override AbstractObjectData CreateInstance() { return new ChiralFlagData(); }

		/// <summary>
		/// Null arguments, or a null result from the base, give null. A missing Position instead
		/// throws ImportException with InvalidContent.
		/// </summary>
		public override AbstractObjectData Import(System.Xml.XmlElement element, ImportInfo importInfo)
			{
			if(element==null) return null;
			if(importInfo==null) return null;
			// The cast requires the base to return a ChiralFlagData; any other type throws
			// InvalidCastException.
			ChiralFlagData chiralFlagData = (ChiralFlagData) base.Import(element,importInfo);
			if(chiralFlagData==null) return null;
			System.Xml.XmlElement xmlElementPosition = GetChildElement(element,Identifiers.ChiralFlagData.Position);
			if(xmlElementPosition==null) throw new ImportException(ImportReasons.InvalidContent);
			chiralFlagData.Position = CommonTypesReader.ReadPointF(xmlElementPosition);
			return chiralFlagData;
			}
		}
	}
