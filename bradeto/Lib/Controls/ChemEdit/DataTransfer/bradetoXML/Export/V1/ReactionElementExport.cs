using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V1
{
	/// <summary>
	/// Static-only writer for reaction arrows and plus signs. The private constructor prevents
	/// instances.
	/// </summary>
	internal sealed class ReactionElementExport
	{
		private ReactionElementExport()
		{
		}


		/// <summary>
		/// Writes one balanced element, so the writer ends at the same depth it started. The id
		/// attribute has to come before any child element, because XmlWriter accepts attributes
		/// only right after a start tag.
		/// </summary>
		public static void Export(XmlTextWriter writer, ArrowData arrowData, int id)
		{
			// write out element tag
			writer.WriteStartElement(Identifiers.ReactionBlock.Arrow);


			// write out attributes
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));



			// write out end position
			writer.WriteStartElement(Identifiers.ReactionBlock.ArrowEndPosition);
			// End position is written before head position. Keep this order if a reader expects
			// it.
			CommonTypesWriter.Write(writer, arrowData.EndPosition);
			writer.WriteEndElement();


			// write out head position
			writer.WriteStartElement(Identifiers.ReactionBlock.ArrowHeadPosition);
			CommonTypesWriter.Write(writer, arrowData.HeadPosition);
			writer.WriteEndElement();


			// write out element tag end
			writer.WriteEndElement();
		}


		/// <summary>
		/// Same layout as the arrow: id attribute first, then one wrapped position child.
		/// </summary>
		public static void Export(XmlTextWriter writer, PlusData plusData, int id)
		{
			// write out element tag
			writer.WriteStartElement(Identifiers.ReactionBlock.Plus);


			// write out attributes
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));


			// write out position
			writer.WriteStartElement(Identifiers.ReactionBlock.PlusPosition);
			CommonTypesWriter.Write(writer, plusData.Position);
			writer.WriteEndElement();


			// write out element tag end
			writer.WriteEndElement();
		}
	}
}
