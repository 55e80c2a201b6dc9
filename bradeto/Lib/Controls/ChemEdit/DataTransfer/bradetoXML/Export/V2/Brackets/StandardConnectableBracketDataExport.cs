/*
 * Exports a standard connectable bracket in the V2 layout. The abstract connectable-bracket base
 * writes the shared content under the element named by XMLElementName. This class then appends one
 * BracketType element whose text is the bracket type mapped to its identifier string.
 */
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
	{
	internal class StandardConnectableBracketDataExport : AbstractConnectableBracketDataExport
		{
		public StandardConnectableBracketDataExport()
			{
			}

		/// <summary>
		/// The base exporter uses this name for the element it opens.
		/// </summary>
		protected override string XMLElementName { get { return Identifiers.ObjectElementNames.StandardConnectableBracket; } }

		/// <summary>
		/// base.Export runs first, so BracketType follows the shared content. objectData must be a
		/// StandardConnectableBracketData, or the cast throws InvalidCastException.
		/// </summary>
		protected override void Export(System.Xml.XmlWriter writer, AbstractObjectData objectData, System.Collections.Hashtable objectData2ID)
			{
			base.Export(writer,objectData,objectData2ID);

			StandardConnectableBracketData data = (StandardConnectableBracketData)objectData;
			writer.WriteElementString(Identifiers.StandardConnectableBracketData.BracketType,GetStandardConnectableBracketTypeString(data.StandardConnectableBracketType));
			}

		/// <summary>
		/// Anypolymer and any unlisted value both give the Anypolymer string, so a type value is
		/// always written.
		/// </summary>
		private string GetStandardConnectableBracketTypeString(StandardConnectableBracketTypes type)
			{
			switch(type)
				{
				case StandardConnectableBracketTypes.Crosslink:
					return Identifiers.StandardConnectableBracketData.StandardConnectableBracketTypes.Crosslink;
				case StandardConnectableBracketTypes.Graft:
					return Identifiers.StandardConnectableBracketData.StandardConnectableBracketTypes.Graft;
				case StandardConnectableBracketTypes.Modification:
					return Identifiers.StandardConnectableBracketData.StandardConnectableBracketTypes.Modification;
				case StandardConnectableBracketTypes.Anypolymer:
				default:
					return Identifiers.StandardConnectableBracketData.StandardConnectableBracketTypes.Anypolymer;
				}
			}
		}
	}
