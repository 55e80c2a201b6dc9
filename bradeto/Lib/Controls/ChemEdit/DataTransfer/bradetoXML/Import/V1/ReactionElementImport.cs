/*
 * Reads one V1 reaction element, an arrow or a plus, from a reader positioned on its start element
 * and adds the built data to the import info under its id attribute. Any other element is skipped
 * whole, so in every branch the reader ends past the current element.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V1
{
	internal sealed class ReactionElementImport
	{
		// methods --------------------

		private ReactionElementImport ()
		{
		}

		// internal
		internal static void Import (XmlTextReader reader, ImportInfo info)
		{
			// The id is read before any branch moves the reader; a missing or non-numeric
			// attribute makes XmlConvert throw.
			int id = XmlConvert.ToInt32 (reader.GetAttribute (Identifiers.Common.IDAttribute));
			AbstractObjectData objectData = null;
			if (reader.IsStartElement (Identifiers.ReactionBlock.Arrow))
			{
				objectData = ImportArrow (reader);
			}
			else
			if (reader.IsStartElement (Identifiers.ReactionBlock.Plus))
			{
				objectData = ImportPlus (reader);
			}
			else
			{
				reader.Skip ();
			}
			if (objectData != null)
			{
				info.AddObjectData (id, objectData);
			}
		}

		// private
		private static AbstractObjectData ImportArrow (XmlTextReader reader)
		{
			ArrowData data = new ArrowData ();
			// The children must come in this order, end position then head position, or
			// ReadStartElement throws on the name mismatch.
			reader.ReadStartElement ();
			reader.ReadStartElement (Identifiers.ReactionBlock.ArrowEndPosition);
			data.EndPosition = CommonTypesReader.ReadPointF (reader);
			reader.ReadEndElement ();
			reader.ReadStartElement (Identifiers.ReactionBlock.ArrowHeadPosition);
			data.HeadPosition = CommonTypesReader.ReadPointF (reader);
			reader.ReadEndElement ();
			reader.ReadEndElement ();
			return data;
		}

		private static AbstractObjectData ImportPlus (XmlTextReader reader)
		{
			PlusData data = new PlusData ();
			reader.ReadStartElement ();
			reader.ReadStartElement (Identifiers.ReactionBlock.PlusPosition);
			data.Position = CommonTypesReader.ReadPointF (reader);
			reader.ReadEndElement ();
			reader.ReadEndElement ();
			return data;
		}
	}
} // namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V1
