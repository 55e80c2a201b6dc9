#region Using directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.ReactionElements
{
	/// <summary>An exporter class for PlusData.</summary>
	internal class PlusDataExport : ObjectDataExport
	{
		/// <summary>Gets the XML element name for the object data.</summary>
		protected override string XMLElementName
		{
			get { return Identifiers.ObjectElementNames.Plus; }
		}

		/// <summary>Exports the given PlusData object into the given XmlWriter.</summary>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export(writer, objectData, objectData2ID);

			// The cast throws InvalidCastException for anything other than PlusData.
			PlusData plusData = (PlusData)objectData;

			// The point is wrapped in its own PlusPosition element; CommonTypesWriter writes only
			// its contents.
			writer.WriteStartElement(Identifiers.PlusData.PlusPosition);
			CommonTypesWriter.Write(writer, plusData.Position);
			writer.WriteEndElement();
		}
	}
}
