#region Using directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms
{
	#region Class NonPSEAtomDataExport

	/// <summary>An exporter class for NonPSEAtomData.</summary>
	internal class NonPSEAtomDataExport : AbstractPropAtomBaseDataExport
	{
		#region Methods (2)

		// Protected Methods (2) 

		/// <summary>Gets the XML element name for the object data.</summary>
		/// <value>The XML element name for the object data.</value>
		/// <remarks>Documented by Dev03, 2007-06-05</remarks>
		protected override string XMLElementName
		{
			// This element name decides which importer reads the element back.
			get { return Identifiers.ObjectElementNames.NonPSEAtom; }
		}

		/// <summary>Exports the given NonPSEAtomData object into the given XmlWriter.</summary>
		/// <param name="writer">The XmlWriter to export the object into.</param>
		/// <param name="objectData">The object to export.</param>
		/// <param name="objectData2ID">Hashtable for storing temporarily IDs by their associated objectData.</param>
		/// <remarks>Documented by Dev03, 2007-06-05</remarks>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The base writes the shared atom and property elements before the symbol.
			base.Export(writer, objectData, objectData2ID);

			NonPSEAtomData nonPSEAtomData = (NonPSEAtomData)objectData;

			// Unlike the optional base properties, the symbol is always written, whatever its
			// value.
			writer.WriteElementString(Identifiers.NonPSEAtomData.AtomSymbol, nonPSEAtomData.AtomSymbol);
		}

		#endregion Methods
	}

	#endregion
}
