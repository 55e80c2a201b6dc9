#region Using directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
{
	#region Class AbstractConnectableBracketDataExport

	/// <summary>An abstract class for exporting a AbstractConnectableBracketData object.</summary>
	/// <remarks>Documented by Dev02, 2007-08-17</remarks>
	internal abstract class AbstractConnectableBracketDataExport : AbstractBracketDataExport
	{
		// Protected Methods (1) 

		#region Methods (2)

		/// <summary>Exports the given AbstractConnectedBracketData object into the given XmlWriter.</summary>
		/// <param name="writer">The XmlWriter to export the object into.</param>
		/// <param name="objectData">The object to export.</param>
		/// <param name="objectData2ID">Hashtable for storing temporarily IDs by their associated objectData.</param>
		/// <remarks>Documented by Dev02, 2007-08-17</remarks>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export(writer, objectData, objectData2ID);

			AbstractConnectableBracketData connectableBracketData = (AbstractConnectableBracketData)objectData;

			// HT is the one connectivity that is not written. A reader must therefore treat a
			// missing Connectivity element as HT.
			if (connectableBracketData.BracketConnectivity != BracketConnectivities.HT)
			{
				writer.WriteElementString(Identifiers.AbstractConnectableBracketData.Connectivity, GetBracketConnectivityString(connectableBracketData.BracketConnectivity));
			}
		}

		// Private Methods (1) 

		/// <summary>Gets an XML string for the given bracket type.</summary>
		/// <param name="type">The BracketConnectivities type to get the string for.</param>
		/// <returns>The XML string for the given bracket type.</returns>
		/// <remarks>Documented by Dev02, 2007-08-17.</remarks>
		private static string GetBracketConnectivityString(BracketConnectivities type)
		{
			// Export never passes HT. The default branch therefore only serves HT itself or values
			// outside the three listed. Any new connectivity needs its own case, or it is written
			// as HT.
			switch (type)
			{
				case BracketConnectivities.EU:
					return Identifiers.AbstractConnectableBracketData.Connectivities.EU;
				case BracketConnectivities.HH:
					return Identifiers.AbstractConnectableBracketData.Connectivities.HH;
				default:
					return Identifiers.AbstractConnectableBracketData.Connectivities.HT;
			}
		}

		#endregion Methods
	}

	#endregion
}
