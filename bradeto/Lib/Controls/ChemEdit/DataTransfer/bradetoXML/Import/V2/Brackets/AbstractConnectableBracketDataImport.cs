/*
 * Extends bracket import with an optional connectivity child element, which is parsed into one of
 * three connectivity values for connectable bracket types.
 */
using System.Xml;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
	/// <summary>
	/// Summary description for AbstractConnectableBracketDataImport.
	/// </summary>
	internal abstract class AbstractConnectableBracketDataImport : AbstractBracketDataImport
	{
		public override ObjectData.AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			AbstractConnectableBracketData abstractconnectableBracketData = (AbstractConnectableBracketData)base.Import (element, importInfo);
			XmlElement elementConn = ObjectDataImport.GetChildElement(element, Identifiers.AbstractConnectableBracketData.Connectivity);
			// Without the element, the connectivity stays as the base import or the object's
			// defaults set it.
			if(elementConn!=null)
			{
				abstractconnectableBracketData.BracketConnectivity = ParseBracketConnectivity(elementConn.InnerText);
			}
			return abstractconnectableBracketData;
		}

		/// <summary>
		/// The comparison is ordinal and case-sensitive.
		/// </summary>
		private BracketConnectivities ParseBracketConnectivity(string type)
		{
			if(type == Identifiers.AbstractConnectableBracketData.Connectivities.EU)
			{
				return BracketConnectivities.EU;
			}

			if(type == Identifiers.AbstractConnectableBracketData.Connectivities.HH)
			{
				return BracketConnectivities.HH;
			}
			// Only the exact EU and HH strings match; any other text becomes HT.
			return BracketConnectivities.HT;
		}
	}
}
