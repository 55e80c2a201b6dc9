/*
 * Writes one bracket object as an XML element through an XmlTextWriter, picking the element layout
 * from the bracket's BracketType and casting the data to the matching concrete bracket class.
 * Every layout opens an element, writes the caller's id as an attribute, and then writes the four
 * corner positions. Connectable kinds add a connectivity element, and some kinds add one more
 * child (component number, copolymer subtype, repeat count or SRU label) before the element is
 * closed. Private switch helpers turn the enum values into the element and text names defined in
 * Identifiers.BracketBlock.
 */
using System;
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V1
{
	/// <summary>
	/// Implements the exportation of a bracket object from ObjectData to OMEXML
	/// </summary>
	internal sealed class BracketExport
	{
		#region creation

		/// <summary>
		/// private constructor to prevent instantiation
		/// </summary>
		private BracketExport()
		{
		}
		#endregion // creation

		#region global methods
		/// <summary>
		/// Writes exactly one complete element for the bracket and leaves the writer positioned
		/// after it. A BracketType that matches none of the cases writes nothing at all. The id is
		/// written as given, so keeping ids unique across the document is up to the caller.
		/// </summary>
		public static void Export(XmlTextWriter writer, AbstractBracketData bracketData, int id)
		{
			switch (bracketData.BracketType)
			{
				// standard brackets
				case BracketTypes.Monomer:
				case BracketTypes.Mer:
				case BracketTypes.Mixture:
				case BracketTypes.Formulation:
				case BracketTypes.Generic:
					// The cast depends on BracketType matching the runtime class. If a bracket
					// reports one of these five types but is not a StandardBracketData, the cast
					// throws InvalidCastException before anything is written.
					ExportStandardBracket(writer, (StandardBracketData) bracketData, id);
					break;

				//standard connectable brackets
				case BracketTypes.Crosslink:
				case BracketTypes.Modification:
				case BracketTypes.Graft:
				case BracketTypes.Anypolymer:
					// These four types share one layout, so the element name is taken from the
					// object's StandardConnectableBracketType and not from the case that was
					// matched here.
					ExportStandardConnectableBracket(writer, (StandardConnectableBracketData) bracketData, id);
					break;

				case BracketTypes.Component:
					ExportComponentBracket(writer, (ComponentBracketData) bracketData, id);
					break;
				case BracketTypes.Copolymer:
					ExportCopolymerBracket(writer, (CopolymerBracketData) bracketData, id);
					break;
				case BracketTypes.Multiple:
					ExportMultipleBracket(writer, (MultipleBracketData) bracketData, id);
					break;
				case BracketTypes.SRU:
					ExportSRUBracket(writer, (SRUBracketData) bracketData, id);
					break;
			}
		}
		#endregion // global methods

		#region implementation dependent methods and helper
		private static void ExportStandardBracket(XmlTextWriter writer, StandardBracketData bracketData, int id)
		{
			// The element name comes from StandardBracketType through
			// GetStandardBracketTypeString. A value outside the four named cases is written as the
			// Generic name.
			writer.WriteStartElement(GetStandardBracketTypeString(bracketData.StandardBracketType));
			// The id attribute has to be written straight after WriteStartElement. XmlWriter
			// rejects attributes once child content has started, so moving this below
			// WriteBracketPositions would throw InvalidOperationException.
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
			WriteBracketPositions(writer, bracketData);
			writer.WriteEndElement();
		}

		private static void ExportStandardConnectableBracket(XmlTextWriter writer, StandardConnectableBracketData bracketData, int id)
		{
			writer.WriteStartElement(GetStandardConnectableBracketTypeString(bracketData.StandardConnectableBracketType));
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
			// Writes the four positions and, unless the connectivity is HT, a connectivity
			// element.
			WriteConnectableBracketData(writer, bracketData);
			writer.WriteEndElement();
		}


		private static void ExportComponentBracket(XmlTextWriter writer, ComponentBracketData bracketData, int id)
		{
			writer.WriteStartElement(Identifiers.BracketBlock.Component);
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
			WriteBracketPositions(writer, bracketData);
			// The component number is placed after the positions block, so it becomes the second
			// child of the element.
			writer.WriteElementString(Identifiers.BracketBlock.ComponentNumber, XmlConvert.ToString(bracketData.ComponentNumber));
			writer.WriteEndElement();
		}


		private static void ExportCopolymerBracket(XmlTextWriter writer, CopolymerBracketData bracketData, int id)
		{
			writer.WriteStartElement(Identifiers.BracketBlock.Copolymer);
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
			WriteConnectableBracketData(writer, bracketData);
			// The subtype is always written, even when it maps to the None name.
			writer.WriteElementString(Identifiers.BracketBlock.CopolymerSubtype, GetCopolymerSubtypeString(bracketData.CopolymerSubtype));
			writer.WriteEndElement();
		}


		private static void ExportMultipleBracket(XmlTextWriter writer, MultipleBracketData bracketData, int id)
		{
			writer.WriteStartElement(Identifiers.BracketBlock.Multiple);
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
			WriteBracketPositions(writer, bracketData);
			// The repeat count is formatted with XmlConvert, so the text does not depend on the
			// current culture.
			writer.WriteElementString(Identifiers.BracketBlock.RepeatCount, XmlConvert.ToString(bracketData.RepeatCount));
			writer.WriteEndElement();
		}


		private static void ExportSRUBracket(XmlTextWriter writer, SRUBracketData bracketData, int id)
		{
			writer.WriteStartElement(Identifiers.BracketBlock.SRU);
			writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(id));
			WriteConnectableBracketData(writer, bracketData);
			// The label goes into a child element that has the same name as the enclosing SRU
			// element, giving nested SRU elements.
			writer.WriteElementString(Identifiers.BracketBlock.SRU, bracketData.SRULabel);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Write the bracket positions to XmlWriter
		/// </summary>
		/// <param name="writer">the XmlWriter to write to</param>
		/// <param name="bracketData">Bracket to read from</param>
		private static void WriteBracketPositions(XmlTextWriter writer, AbstractBracketData bracketData)
		{
			// Wraps four child elements in a fixed order: TopLeft, BottomLeft, TopRight,
			// BottomRight. CommonTypesWriter writes the content of each point.
			writer.WriteStartElement(Identifiers.BracketBlock.BracketPositions);

			writer.WriteStartElement(Identifiers.BracketBlock.TopLeft);		
			CommonTypesWriter.Write(writer, bracketData.TopLeft);
			writer.WriteEndElement();
		
			writer.WriteStartElement(Identifiers.BracketBlock.BottomLeft);		
			CommonTypesWriter.Write(writer, bracketData.BottomLeft);
			writer.WriteEndElement();

			writer.WriteStartElement(Identifiers.BracketBlock.TopRight);		
			CommonTypesWriter.Write(writer, bracketData.TopRight);
			writer.WriteEndElement();

			writer.WriteStartElement(Identifiers.BracketBlock.BottomRight);		
			CommonTypesWriter.Write(writer, bracketData.BottomRight);
			writer.WriteEndElement();			

			writer.WriteEndElement();			
		}

		private static void WriteConnectableBracketData(XmlTextWriter writer, AbstractConnectableBracketData bracketData)
		{
			WriteBracketPositions(writer, bracketData);
			// HT connectivity is never written. A bracket with HT produces no connectivity
			// element, while EU or HH produce one.
			if (bracketData.BracketConnectivity != BracketConnectivities.HT)
			{
				writer.WriteElementString(Identifiers.BracketBlock.Connectivity, GetBracketConnectivityString(bracketData.BracketConnectivity));
			}
		}

		/// <summary>
		/// String conversion method.
		/// </summary>
		/// <param name="type">The object to be converted into a string.</param>
		/// <returns>String representation of the type.</returns>
		private static string GetBracketConnectivityString(BracketConnectivities type)
		{
			switch (type)
			{
				case BracketConnectivities.EU:
					return Identifiers.BracketBlock.Connectivities.EU;
				case BracketConnectivities.HH:
					return Identifiers.BracketBlock.Connectivities.HH;
				// The HT name is returned for every value other than EU and HH. Because the only
				// caller skips HT, this branch is reached only by enum values not listed here.
				default:
					return Identifiers.BracketBlock.Connectivities.HT;
			}
		}

		/// <summary>
		/// String conversion method.
		/// </summary>
		/// <param name="type">The object to be converted into a string.</param>
		/// <returns>String representation of the type.</returns>
		private static string GetCopolymerSubtypeString(CopolymerSubtypes type)
		{
			switch (type)
			{
				case CopolymerSubtypes.Alternate:
					return Identifiers.BracketBlock.CopolymerSubtypes.Alternate;
				case CopolymerSubtypes.Block:
					return Identifiers.BracketBlock.CopolymerSubtypes.Block;
				case CopolymerSubtypes.Random:
					return Identifiers.BracketBlock.CopolymerSubtypes.Random;
				// A subtype other than Alternate, Block or Random is written as the None name.
				default:
					return Identifiers.BracketBlock.CopolymerSubtypes.None;
			}
		}

		/// <summary>
		/// String conversion method.
		/// </summary>
		/// <param name="type">The object to be converted into a string.</param>
		/// <returns>String representation of the type.</returns>
		private static string GetStandardBracketTypeString(StandardBracketTypes type)
		{
			switch (type)
			{
				case StandardBracketTypes.Formulation:
					return Identifiers.BracketBlock.StandardBracketTypes.Formulation;
				case StandardBracketTypes.Mer:
					return Identifiers.BracketBlock.StandardBracketTypes.Mer;
				case StandardBracketTypes.Mixture:
					return Identifiers.BracketBlock.StandardBracketTypes.Mixture;
				case StandardBracketTypes.Monomer:
					return Identifiers.BracketBlock.StandardBracketTypes.Monomer;
				// Generic is covered by this default, along with any unlisted value.
				default:
					return Identifiers.BracketBlock.StandardBracketTypes.Generic;
			}
		}

		/// <summary>
		/// String conversion method.
		/// </summary>
		/// <param name="type">The object to be converted into a string.</param>
		/// <returns>String representation of the type.</returns>
		private static string GetStandardConnectableBracketTypeString(StandardConnectableBracketTypes type)
		{
			switch (type)
			{
				case StandardConnectableBracketTypes.Crosslink:
					return Identifiers.BracketBlock.StandardConnectableBracketTypes.Crosslink;
				case StandardConnectableBracketTypes.Graft:
					return Identifiers.BracketBlock.StandardConnectableBracketTypes.Graft;
				case StandardConnectableBracketTypes.Modification:
					return Identifiers.BracketBlock.StandardConnectableBracketTypes.Modification;
				// Anypolymer and any unlisted value both fall through to this name.
				default:
					return Identifiers.BracketBlock.StandardConnectableBracketTypes.Anypolymer;
			}
		}
		#endregion // implementation dependent methods and helper
	}

}
