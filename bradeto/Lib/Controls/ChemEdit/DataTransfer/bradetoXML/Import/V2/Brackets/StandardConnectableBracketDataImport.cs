/*
 * Reads a standard connectable bracket from an XML element. The base import builds the object and
 * fills its common bracket data. This class then adds the bracket type, which it reads from a
 * required child element.
 */
#region Using Directives

using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
	internal class StandardConnectableBracketDataImport : AbstractConnectableBracketDataImport
	{
		#region ObjectDataImport implementation

		#region protected override AbstractObjectData CreateInstance()

		/// <summary>
		/// Creates a new instance of <see cref="StandardConnectableBracketData"/>.
		/// </summary>
		/// <returns>An instance of <see cref="StandardConnectableBracketData"/>.</returns>
		protected override AbstractObjectData CreateInstance()
		{
			// Supplies the concrete type for the base import, and the cast in Import depends on
			// it.
			return new StandardConnectableBracketData();
		}

		#endregion

		#region public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)

		/// <summary>
		/// Imports the standard connectable bracket data.
		/// </summary>
		/// <param name="element">The element that holds all bracket information.</param>
		/// <param name="importInfo">A class that is filled during the import.</param>
		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// The cast throws InvalidCastException if the base import returns anything other than
			// a StandardConnectableBracketData.
			StandardConnectableBracketData standardConnectableBracketData;
			standardConnectableBracketData = (StandardConnectableBracketData)
				base.Import(element, importInfo);

			// A missing bracket type element raises ImportException with InvalidContent instead of
			// falling back to a default type.
			XmlElement bracketTypeElement = GetChildElement(element, Identifiers.StandardConnectableBracketData.BracketType);
			if (bracketTypeElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}
			standardConnectableBracketData.StandardConnectableBracketType = ParseStandardConnectableBracketType(bracketTypeElement.InnerText);

			return standardConnectableBracketData;
		}

		/// <summary>
		/// String == compares ordinally and case-sensitively. Text that differs from an identifier
		/// in case or in surrounding whitespace, or is empty, therefore falls through to
		/// Anypolymer.
		/// </summary>
		private StandardConnectableBracketTypes ParseStandardConnectableBracketType(string type)
		{
			if (type == Identifiers.StandardConnectableBracketData.StandardConnectableBracketTypes.Crosslink)
			{
				return StandardConnectableBracketTypes.Crosslink;
			}
			else if (type == Identifiers.StandardConnectableBracketData.StandardConnectableBracketTypes.Graft)
			{
				return StandardConnectableBracketTypes.Graft;
			}
			else if (type == Identifiers.StandardConnectableBracketData.StandardConnectableBracketTypes.Modification)
			{
				return StandardConnectableBracketTypes.Modification;
			}
			else
			{
				return StandardConnectableBracketTypes.Anypolymer;
			}
		}

		#endregion

		#endregion
	}
}
