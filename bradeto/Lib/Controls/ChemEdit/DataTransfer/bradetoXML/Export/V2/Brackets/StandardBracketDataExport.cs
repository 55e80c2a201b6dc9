/*
 * Writes a standard bracket to bradetoXML format 2 under the StandardBracket element name. The
 * base export writes its part first, then one child element stores the bracket's type as an
 * identifier string.
 */
#region Using Directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
{
	internal class StandardBracketDataExport : AbstractBracketDataExport
	{
		/// <summary>
		/// Returns the xml element name that shall be used to export the <see cref="StandardBracketData"/>.
		/// </summary>
		protected override string XMLElementName
		{
			get
			{
				return Identifiers.ObjectElementNames.StandardBracket;
			}
		}

		/// <summary>
		/// Actually performs export operation.
		/// </summary>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The base part has to be written first, so the type element comes after it in the
			// same element.
			base.Export(writer, objectData, objectData2ID);

			// The cast throws InvalidCastException if this exporter is handed any other kind of
			// object.
			StandardBracketData standardBracketData = (StandardBracketData) objectData;
			writer.WriteElementString(Identifiers.StandardBracketData.BracketType, GetStandardBracketTypeString(standardBracketData.StandardBracketType));
		}

		private string GetStandardBracketTypeString(StandardBracketTypes type)
		{
			switch (type)
			{
				case StandardBracketTypes.Formulation:
					return Identifiers.StandardBracketData.StandardBracketTypes.Formulation;
				case StandardBracketTypes.Mer:
					return Identifiers.StandardBracketData.StandardBracketTypes.Mer;
				case StandardBracketTypes.Mixture:
					return Identifiers.StandardBracketData.StandardBracketTypes.Mixture;
				case StandardBracketTypes.Monomer:
					return Identifiers.StandardBracketData.StandardBracketTypes.Monomer;
				// Any enum value without its own case is written as Generic, so every type
				// produces some identifier.
				default:
					return Identifiers.StandardBracketData.StandardBracketTypes.Generic;
			}
		}
	}
}
