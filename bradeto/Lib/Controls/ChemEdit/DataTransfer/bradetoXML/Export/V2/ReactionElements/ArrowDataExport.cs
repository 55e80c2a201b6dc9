#region Using directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.ReactionElements
{
	#region Class ArrowDataExport

	/// <summary>An exporter class for ArrowData.</summary>
	internal class ArrowDataExport : ObjectDataExport
	{
		// Protected Methods (2) 

		#region Methods (3)

		/// <summary>Gets the XML element name for the object data.</summary>
		/// <value>The XML element name for the object data.</value>
		/// <remarks>Documented by Dev01, 2007-09-21</remarks>
		protected override string XMLElementName
		{
			get { return Identifiers.ObjectElementNames.Arrow; }
		}

		/// <summary>Exports the given ArrowData object into the given XmlWriter.</summary>
		/// <param name="writer">The XmlWriter to export the object into.</param>
		/// <param name="objectData">The object to export.</param>
		/// <param name="objectData2ID">Hashtable for storing temporarily IDs by their associated objectData.</param>
		/// <remarks>Documented by Dev01, 2007-09-21</remarks>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The shared object elements are written before the two positions.
			base.Export(writer, objectData, objectData2ID);

			ArrowData arrowData = (ArrowData)objectData;

			// Each position is wrapped in its own named element so the end and head points can be
			// told apart. CommonTypesWriter writes only the contents between the start and end
			// tags. Both positions are always written.
			writer.WriteStartElement(Identifiers.ArrowData.ArrowEndPosition);
			CommonTypesWriter.Write(writer, arrowData.EndPosition);
			writer.WriteEndElement();

			writer.WriteStartElement(Identifiers.ArrowData.ArrowHeadPosition);
			CommonTypesWriter.Write(writer, arrowData.HeadPosition);
			writer.WriteEndElement();
		}

		#endregion Methods
	}

	#endregion
}
