using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	/// <summary>
	/// Used to import an bradeto XML v2 AbstractAtomBaseData object from an XmlElement.
	/// </summary>
	abstract internal class AbstractAtomBaseDataImport
		: ObjectDataImport
	{
		/// <summary>
		/// Determines a data object from it's current XmlElement.
		/// </summary>
		/// <param name="element">Current XmlElement.</param>
		/// <param name="importInfo">Import information object of the current import session.</param>
		/// <returns>The created data object.</returns>
		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// Create new data object.
			AbstractAtomBaseData o = (AbstractAtomBaseData) base.Import (element, importInfo);

			// read position.
			XmlElement posEl = GetChildElement
				(element, Identifiers.AbstractAtomBaseData.Position);
			// Position is the only required child. A missing one aborts the whole import with
			// InvalidContent, while HotSpot and Fragment are optional and keep the defaults set by
			// the base import.
			if (posEl == null)
				throw new ImportException(ImportReasons.InvalidContent);
			o.Position = CommonTypesReader.ReadPointF(posEl);

			// read HotSpot setting.
			XmlElement hsEl = GetChildElement
				(element, Identifiers.AbstractAtomBaseData.HotSpot);
			if (hsEl != null)
				o.IsHotSpot = XmlConvert.ToBoolean(hsEl.InnerText);

			// read fragment ID.
			XmlElement fragEl = GetChildElement
				(element, Identifiers.AbstractAtomBaseData.Fragment);
			if (fragEl != null)
			{
				// Non-integer text throws a FormatException here, not an ImportException.
				int id = XmlConvert.ToInt32(fragEl.InnerText);
				// The ID is resolved among objects of this import session and must belong to a
				// FragmentData; an object of any other type makes the cast throw.
				o.Fragment = (FragmentData) importInfo.GetObjectData(id);
			}

			return o;
		}
	}
}
