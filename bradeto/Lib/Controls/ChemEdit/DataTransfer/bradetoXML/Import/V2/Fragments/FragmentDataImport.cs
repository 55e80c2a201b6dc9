/*
 * Imports a fragment from bradetoXML format 2. After the base import, the optional chiral and
 * geometric classification children are mapped from their identifier strings to enum values.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Fragments
{
	using System.Xml;
	using bradeto.Lib.Controls.ChemEdit.ObjectData;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;

	/// <summary>
	/// Imports a FragmentData instance via bradetoXML format 2; its atoms name it by its ID.
	/// </summary>
	internal class FragmentDataImport : ObjectDataImport
	{
		protected override AbstractObjectData CreateInstance ()
		{
			return new FragmentData ();
		}

		public override AbstractObjectData Import (XmlElement element, ImportInfo importInfo)
		{
			FragmentData fragmentData = (FragmentData) base.Import (element, importInfo);

			XmlElement chiralElem = GetChildElement (element, Identifiers.FragmentData.ChiralClassification);
			// Both classifications are optional: a missing element leaves whatever value the
			// FragmentData returned by the base import already has.
			if (chiralElem != null)
			{
				fragmentData.ChiralClassification = this.ParseChiralClass (chiralElem.InnerText);
			}
			XmlElement geometricElem = GetChildElement (element, Identifiers.FragmentData.GeometricClassification);
			if (geometricElem != null)
			{
				fragmentData.GeometricClassification = this.ParseGeometricClass (geometricElem.InnerText);
			}
			return fragmentData;
		}

		/// <summary>
		/// Compares whole strings exactly and case-sensitively. Text that matches none of the four
		/// identifiers becomes Unspecified instead of failing the import.
		/// </summary>
		private ChiralClassifications ParseChiralClass (string Classification)
		{
			if (Classification == Identifiers.FragmentData.ChiralClassifications.Abs)
				return ChiralClassifications.Abs;
			if (Classification == Identifiers.FragmentData.ChiralClassifications.AbsUnk)
				return ChiralClassifications.AbsUnk;
			if (Classification == Identifiers.FragmentData.ChiralClassifications.Dia)
				return ChiralClassifications.Dia;
			if (Classification == Identifiers.FragmentData.ChiralClassifications.Rac)
				return ChiralClassifications.Rac;
			return ChiralClassifications.Unspecified;
		}

		/// <summary>
		/// Works like ParseChiralClass for the three geometric identifiers; any other text gives
		/// Unspecified.
		/// </summary>
		private GeometricClassifications ParseGeometricClass (string Classification)
		{
			if (Classification == Identifiers.FragmentData.GeometricClassifications.Dia)
				return GeometricClassifications.Dia;
			if (Classification == Identifiers.FragmentData.GeometricClassifications.Geo)
				return GeometricClassifications.Geo;
			if (Classification == Identifiers.FragmentData.GeometricClassifications.GeoUnk)
				return GeometricClassifications.GeoUnk;
			return GeometricClassifications.Unspecified;
		}
	}
}
