/*
 * Reads one bracket element from an XmlTextReader positioned on its start tag and registers the
 * result in ImportInfo under the element's id attribute. Import picks a reader by element name;
 * for standard and standard connectable brackets the element name itself is the bracket subtype.
 * Each reader consumes the start tag, the corner positions, any kind-specific child elements and
 * the end tag, leaving the reader after the bracket. Connectable kinds share
 * ReadConnectableBracketData, which adds an optional connectivity element.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V1
{
	using System.Xml;
	using Use = bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

	/// <summary>
	/// Imports a bracket from XML.
	/// </summary>
	internal sealed class BracketImport
	{
		private BracketImport() {}

		internal static void Import(XmlTextReader reader, ImportInfo info)
		{
			// Read while the reader is still on the start tag, before any Read call moves it to
			// the children; XmlConvert.ToInt32 throws if the value is not an integer.
			var id = XmlConvert.ToInt32(reader.GetAttribute(Identifiers.Common.IDAttribute));
			Use.AbstractBracketData bracketData = null;

			// Name comparisons are tested first; IsStartElement, used below, also skips
			// non-content nodes before testing.
			if (IsStandardBracketType(reader.Name))
			{
				bracketData = ImportStandardBracket(reader);
			}
			else if (IsStandardConnectableBracketType(reader.Name))
			{
				bracketData = ImportStandardConnectableBracket(reader);
			}
			else if (reader.IsStartElement(Identifiers.BracketBlock.Component))
			{
				bracketData = ImportComponentBracket(reader);
			}
			else if (reader.IsStartElement(Identifiers.BracketBlock.Copolymer))
			{
				bracketData = ImportCompolymerBracket(reader);
			}
			else if (reader.IsStartElement(Identifiers.BracketBlock.Multiple))
			{
				bracketData = ImportMultipleBracket(reader);
			}
			else if (reader.IsStartElement(Identifiers.BracketBlock.SRU))
			{
				bracketData = ImportSRUBracket(reader);
			}
			else
			{
				// An unrecognised element is skipped together with all its children, so the caller
				// continues after it, and nothing is registered under its id.
				reader.Skip();
			}

			if (bracketData != null)
			{
				info.AddObjectData(id, bracketData);
			}
		}

		private static Use.AbstractBracketData ImportStandardBracket(XmlTextReader reader)
		{
			var bracketData = new bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardBracketData();
			// The subtype is taken from the element name before ReadStartElement, which moves the
			// reader onto the first child.
			bracketData.StandardBracketType = ParseStandardBracketType(reader.Name);
			reader.ReadStartElement();

			ReadBracketPositions(reader, bracketData);

			reader.ReadEndElement();
			return bracketData;
		}

		private static Use.AbstractBracketData ImportStandardConnectableBracket(XmlTextReader reader)
		{
			var bracketData = new bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardConnectableBracketData();
			bracketData.StandardConnectableBracketType = ParseStandardConnectableBracketType(reader.Name);
			reader.ReadStartElement();

			ReadConnectableBracketData(reader, bracketData);

			reader.ReadEndElement();
			return bracketData;
		}

		private static Use.AbstractBracketData ImportComponentBracket(XmlTextReader reader)
		{
			var bracketData = new bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.ComponentBracketData();
			reader.ReadStartElement();

			ReadBracketPositions(reader, bracketData);

			// Child order is fixed: positions first, then the component number. ReadElementString
			// with a name throws XmlException if the next element has another name.
			var componentNumber = reader.ReadElementString(Identifiers.BracketBlock.ComponentNumber);
			bracketData.ComponentNumber = XmlConvert.ToInt32(componentNumber);

			reader.ReadEndElement();
			return bracketData;
		}

		private static Use.AbstractBracketData ImportCompolymerBracket(XmlTextReader reader)
		{
			var bracketData = new bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.CopolymerBracketData();
			reader.ReadStartElement();

			ReadConnectableBracketData(reader, bracketData);
			// The subtype element is required here; an unknown value becomes None.
			bracketData.CopolymerSubtype = ParseCopolymerSubtype(reader.ReadElementString(Identifiers.BracketBlock.CopolymerSubtype));

			reader.ReadEndElement();
			return bracketData;
		}

		private static Use.AbstractBracketData ImportMultipleBracket(XmlTextReader reader)
		{
			var bracketData = new bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.MultipleBracketData();
			reader.ReadStartElement();

			ReadBracketPositions(reader, bracketData);

			var repeatCount = reader.ReadElementString(Identifiers.BracketBlock.RepeatCount);
			bracketData.RepeatCount = XmlConvert.ToInt32(repeatCount);

			reader.ReadEndElement();
			return bracketData;
		}

		private static Use.AbstractBracketData ImportSRUBracket(XmlTextReader reader)
		{
			var bracketData = new bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.SRUBracketData();
			reader.ReadStartElement();

			ReadConnectableBracketData(reader, bracketData);
			bracketData.SRULabel = reader.ReadElementString(Identifiers.BracketBlock.SRULabel);

			reader.ReadEndElement();
			return bracketData;
		}

		private static void ReadBracketPositions(XmlTextReader reader, Use.AbstractBracketData bd)
		{
			// Expects a positions element that holds exactly four corners in the order top left,
			// bottom left, top right, bottom right. ReadStartElement(name) throws XmlException on
			// any other name or order.
			reader.ReadStartElement(Identifiers.BracketBlock.BracketPositions);

			reader.ReadStartElement(Identifiers.BracketBlock.TopLeft);
			var tl = CommonTypesReader.ReadPointF(reader);
			reader.ReadEndElement();

			reader.ReadStartElement(Identifiers.BracketBlock.BottomLeft);
			var bl = CommonTypesReader.ReadPointF(reader);
			reader.ReadEndElement();

			reader.ReadStartElement(Identifiers.BracketBlock.TopRight);
			var tr = CommonTypesReader.ReadPointF(reader);
			reader.ReadEndElement();

			reader.ReadStartElement(Identifiers.BracketBlock.BottomRight);
			var br = CommonTypesReader.ReadPointF(reader);
			reader.ReadEndElement();

			bd.SetBracketPositions(tl, bl, tr, br);

			// Closes the positions element, leaving the reader on the caller's next child.
			reader.ReadEndElement();
		}

		private static void ReadConnectableBracketData(XmlTextReader reader, Use.AbstractConnectableBracketData bd)
		{
			ReadBracketPositions(reader, bd);

			// Connectivity is optional; when it is absent, the bracket keeps whatever connectivity
			// its data object starts with.
			if (reader.IsStartElement(Identifiers.BracketBlock.Connectivity))
			{
				var connectivity = ParseBracketConnectivity(reader.ReadElementString());
				bd.BracketConnectivity = connectivity;
			}
		}

		/// <summary>
		/// Only EU and HH are matched explicitly; any other text, including the HT identifier or an
		/// unknown value, becomes HT.
		/// </summary>
		private static Use.BracketConnectivities ParseBracketConnectivity(string type)
		{
			if (type == Identifiers.BracketBlock.Connectivities.EU)
			{
				return Use.BracketConnectivities.EU;
			}
			if (type == Identifiers.BracketBlock.Connectivities.HH)
			{
				return Use.BracketConnectivities.HH;
			}
			return Use.BracketConnectivities.HT;
		}

		private static Use.CopolymerSubtypes ParseCopolymerSubtype(string type)
		{
			if (type == Identifiers.BracketBlock.CopolymerSubtypes.Alternate)
			{
				return Use.CopolymerSubtypes.Alternate;
			}
			if (type == Identifiers.BracketBlock.CopolymerSubtypes.Block)
			{
				return Use.CopolymerSubtypes.Block;
			}
			if (type == Identifiers.BracketBlock.CopolymerSubtypes.Random)
			{
				return Use.CopolymerSubtypes.Random;
			}
			return Use.CopolymerSubtypes.None;
		}

		/// <summary>
		/// Generic is not compared, so the Generic identifier and any unknown name fall through to
		/// Generic; Import calls this only for names that IsStandardBracketType accepts.
		/// </summary>
		private static Use.StandardBracketTypes ParseStandardBracketType(string type)
		{
			if (type == Identifiers.BracketBlock.StandardBracketTypes.Formulation)
			{
				return Use.StandardBracketTypes.Formulation;
			}
			if (type == Identifiers.BracketBlock.StandardBracketTypes.Mer)
			{
				return Use.StandardBracketTypes.Mer;
			}
			if (type == Identifiers.BracketBlock.StandardBracketTypes.Mixture)
			{
				return Use.StandardBracketTypes.Mixture;
			}
			if (type == Identifiers.BracketBlock.StandardBracketTypes.Monomer)
			{
				return Use.StandardBracketTypes.Monomer;
			}
			return Use.StandardBracketTypes.Generic;
		}

		/// <summary>
		/// Accepts the five standard names, including Generic, which ParseStandardBracketType
		/// reaches only through its fallback.
		/// </summary>
		private static bool IsStandardBracketType(string type)
		{
			return (type == Identifiers.BracketBlock.StandardBracketTypes.Formulation ||
				type == Identifiers.BracketBlock.StandardBracketTypes.Generic ||
				type == Identifiers.BracketBlock.StandardBracketTypes.Mer ||
				type == Identifiers.BracketBlock.StandardBracketTypes.Mixture ||
				type == Identifiers.BracketBlock.StandardBracketTypes.Monomer);
		}

		/// <summary>
		/// Anypolymer is the fallback: its own identifier and any other name map to it.
		/// </summary>
		private static Use.StandardConnectableBracketTypes ParseStandardConnectableBracketType(string type)
		{
			if (type == Identifiers.BracketBlock.StandardConnectableBracketTypes.Crosslink)
			{
				return Use.StandardConnectableBracketTypes.Crosslink;
			}
			if (type == Identifiers.BracketBlock.StandardConnectableBracketTypes.Graft)
			{
				return Use.StandardConnectableBracketTypes.Graft;
			}
			if (type == Identifiers.BracketBlock.StandardConnectableBracketTypes.Modification)
			{
				return Use.StandardConnectableBracketTypes.Modification;
			}
			return Use.StandardConnectableBracketTypes.Anypolymer;
		}

		/// <summary>
		/// Four connectable names; a name in neither set is then tested against the remaining
		/// bracket kinds in Import.
		/// </summary>
		private static bool IsStandardConnectableBracketType(string type)
		{
			return (type == Identifiers.BracketBlock.StandardConnectableBracketTypes.Anypolymer ||
				type == Identifiers.BracketBlock.StandardConnectableBracketTypes.Crosslink ||
				type == Identifiers.BracketBlock.StandardConnectableBracketTypes.Graft ||
				type == Identifiers.BracketBlock.StandardConnectableBracketTypes.Modification);
		}
	}
}
