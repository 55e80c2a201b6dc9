#region Using directives

using System.Collections;
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using Identifiers = bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Identifiers;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms
{
	/// <summary>
	/// Export for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RGroupAtomData"/>.
	/// </summary>
	internal class RGroupAtomDataExport : AbstractAtomBaseDataExport
	{
		/// <summary>
		/// XML element name.
		/// </summary>
		override protected string XMLElementName
		{
			get
			{
				// R-group atoms are written under this element name. The same "rgroup" string also
				// appears as Identifiers.AtomBlock.RGroup.
				return Identifiers.ObjectElementNames.RGroup;
			}
		}

		/// <summary>
		/// Exports as XML.
		/// </summary>
		/// <param name="writer">Writer.</param>
		/// <param name="objectData">Object data to export.</param>
		/// <param name="objectData2ID">Hashtable: Key is object data. Value is ID.</param>
		override protected void Export(XmlWriter writer, ObjectData.AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// Base
			base.Export(writer, objectData, objectData2ID);

			// Element
			RGroupAtomData rGroupAtomData = (RGroupAtomData)objectData;
			// XmlConvert formats the number without regard to culture, so it reads back the same
			// on any locale. It is written after whatever base.Export writes, so the number always
			// follows the shared atom data.
			writer.WriteElementString(Identifiers.RGroupAtomData.RGroupNumber, XmlConvert.ToString(rGroupAtomData.RGroupNumber));
		}
	} // RGroupAtomDataExport
} // bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms
