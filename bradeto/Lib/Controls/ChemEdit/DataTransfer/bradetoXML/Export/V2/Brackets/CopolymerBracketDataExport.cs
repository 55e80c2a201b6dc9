#region Using directives

using System;
using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
{
	#region Class CopolymerBracketDataExport

	/// <summary>An exporter class for CopolymerBracketData.</summary>
	internal class CopolymerBracketDataExport : AbstractConnectableBracketDataExport
	{
		// Protected Methods (2) 

		#region Methods (3)

		/// <summary>Gets the XML element name for the object data.</summary>
		/// <value>The XML element name for the object data.</value>
		/// <remarks>Documented by Dev03, 2007-06-05</remarks>
		protected override string XMLElementName
		{
			get { return Identifiers.ObjectElementNames.Copolymer; }
		}

		/// <summary>Exports the given CopolymerBracketData object into the given XmlWriter.</summary>
		/// <param name="writer">The XmlWriter to export the object into.</param>
		/// <param name="objectData">The object to export.</param>
		/// <param name="objectData2ID">Hashtable for storing temporarily IDs by their associated objectData.</param>
		/// <remarks>Documented by Dev03, 2007-06-05</remarks>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The base writes the connectivity and other bracket elements before the subtype.
			base.Export(writer, objectData, objectData2ID);

			CopolymerBracketData copolymerBracketData = (CopolymerBracketData)objectData;

			// Unlike the connectivity, the subtype is always written, even when it is None.
			writer.WriteElementString(Identifiers.CopolymerBracketData.CopolymerSubtype, GetCopolymerSubtypeString(copolymerBracketData.CopolymerSubtype));
		}

		// Private Methods (1) 

		private string GetCopolymerSubtypeString(CopolymerSubtypes type)
		{
			// Any value that is not Alternate, Block or Random, including None, is written as the
			// None string.
			switch (type)
			{
				case CopolymerSubtypes.Alternate:
					return Identifiers.CopolymerBracketData.CopolymerSubtypes.Alternate;
				case CopolymerSubtypes.Block:
					return Identifiers.CopolymerBracketData.CopolymerSubtypes.Block;
				case CopolymerSubtypes.Random:
					return Identifiers.CopolymerBracketData.CopolymerSubtypes.Random;
				default:
					return Identifiers.CopolymerBracketData.CopolymerSubtypes.None;
			}
		}

		#endregion Methods
	}

	#endregion
}
