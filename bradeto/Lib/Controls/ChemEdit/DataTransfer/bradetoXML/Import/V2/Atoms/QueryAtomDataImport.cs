#region Using directives

using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	#region Class QueryAtomDataImport

	/// <summary>An importer class for QueryAtomData.</summary>
	/// <remarks>Documented by Dev03, 2007-06-08</remarks>
	internal class QueryAtomDataImport : AbstractPropAtomBaseDataImport
	{
		// Protected Methods (1) 

		#region Methods (3)

		/// <summary>Creates a new, empty instance of the corresponding AbstractObjectData.</summary>
		/// <returns>A new instance of the corresponding AbstractObjectData.</returns>
		/// <remarks>Documented by Dev03, 2007-06-08</remarks>
		protected override AbstractObjectData CreateInstance()
		{
			return new QueryAtomData();
		}

		/// <summary>Imports a QueryAtomData object from the given XmlElement.</summary>
		/// <param name="element">The XmlElement to import the object from.</param>
		/// <param name="importInfo">A helper object providing additional, import relevant information.</param>
		/// <returns>An AbstractObjectData object, containing all relevant data.</returns>
		/// <remarks>Documented by Dev02, 2007-09-29</remarks>
		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// The base reads the shared and property elements first. That cast holds because
			// CreateInstance returns a QueryAtomData.
			QueryAtomData queryAtomData = (QueryAtomData)base.Import(element, importInfo);

			// The query type is required. Without it the import fails with InvalidContent instead
			// of taking a default.
			XmlElement queryAtomTypeElement = GetChildElement(element, Identifiers.QueryAtomData.QueryAtomType);
			if (queryAtomTypeElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}
			queryAtomData.QueryAtomType = ParseQueryAtomType(queryAtomTypeElement.InnerText);

			return queryAtomData;
		}

		/// <summary>Parses query atom type.</summary>
		/// <param name="type">The query atom type as string.</param>
		/// <returns>The query type as QueryAtomTypes value.</returns>
		/// <remarks>Documented by Dev03, 2007-06-08</remarks>
		private QueryAtomTypes ParseQueryAtomType(string type)
		{
			// Comparisons are exact and case-sensitive. Text that matches none of the checks falls
			// back to AnyButHC without an error.
			if (type == Identifiers.QueryAtomData.QueryAtomTypes.Halogens)
			{
				return QueryAtomTypes.Halogens;
			}
			if (type == Identifiers.QueryAtomData.QueryAtomTypes.Metals)
			{
				return QueryAtomTypes.Metals;
			}
			if (type == Identifiers.QueryAtomData.QueryAtomTypes.AnyButH)
			{
				return QueryAtomTypes.AnyButH;
			}
			if (type == Identifiers.QueryAtomData.QueryAtomTypes.AnyButHC)
			{
				return QueryAtomTypes.AnyButHC;
			}
			return QueryAtomTypes.AnyButHC;		// Default.
		}

		#endregion Methods
	}

	#endregion
}
