/*
 * Writes the atom-specific part of an object's XML element. After the base class writes the
 * optional color, it writes the atom's position, a hot-spot element only when the flag is set, and
 * the numeric ID of the atom's fragment as found in the shared object-to-ID table.
 */
using System.Xml;
using System.Collections;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms
{
	/// <summary>
	/// Atom data export: Abstract base class.
	/// </summary>
	/// <remarks>
	/// - Exports an atom data instance.
	/// </remarks>
	internal abstract class AbstractAtomBaseDataExport : ObjectDataExport
	{
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export(writer, objectData, objectData2ID);
			if (writer == null || objectData == null || objectData2ID == null) return;		
			
			// The cast throws InvalidCastException if an object that is not atom data reaches this
			// exporter.
			AbstractAtomBaseData atomData = (AbstractAtomBaseData)objectData;							

			// Position
			writer.WriteStartElement(Identifiers.AbstractAtomBaseData.Position);
				CommonTypesWriter.Write (writer, atomData.Position);
			writer.WriteEndElement();				

			// HotSpot
			if (atomData.IsHotSpot)
				writer.WriteElementString(Identifiers.AbstractAtomBaseData.HotSpot, XmlConvert.ToString(atomData.IsHotSpot));												

			// Fragment
			if (atomData.Fragment == null)
				throw new ExportException(ExportReasons.AtomWithoutFragmentDetected);            

			// The fragment has an ID here only if it was exported before this atom. Otherwise the
			// Fragment element is left out without an error, while an atom with no fragment at all
			// throws.
			object objectID = objectData2ID[atomData.Fragment];
			if (objectID != null)
			{					
				int fragmentID = (int)objectID;
				writer.WriteElementString(Identifiers.AbstractAtomBaseData.Fragment, XmlConvert.ToString(fragmentID));
			}										
		}
	}
}
