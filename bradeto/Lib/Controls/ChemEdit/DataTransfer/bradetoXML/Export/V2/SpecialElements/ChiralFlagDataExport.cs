/*
 * Writes a chiral flag object as XML. The base exporter writes the common part first, and then
 * this class adds a Position child element whose content CommonTypesWriter produces from the
 * flag's position.
 */
using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.SpecialElements
{
	internal class ChiralFlagDataExport : ObjectDataExport
	{
		#region Constructor

		public ChiralFlagDataExport() : base()
		{
		} 

		#endregion

		protected override string XMLElementName
		{
			get
			{
				return Identifiers.ObjectElementNames.ChiralFlag;
			}
		}

		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The base export runs before the null checks, so it is called even when writer,
			// objectData or the map is null.
			base.Export(writer, objectData, objectData2ID);
			
			if (writer == null)
				return;
			
			if (objectData == null)
				return;
			
			if (objectData2ID == null)
				return;
			
			ChiralFlagData myObjectData = (ChiralFlagData)objectData;

			writer.WriteStartElement(Identifiers.ChiralFlagData.Position);
			CommonTypesWriter.Write(writer, myObjectData.Position);
			writer.WriteEndElement();
		}
	}
}
