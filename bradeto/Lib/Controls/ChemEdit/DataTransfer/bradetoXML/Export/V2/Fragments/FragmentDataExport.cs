/*
 * Writes the fragment-specific part of an XML object element. The base exporter writes the shared
 * content first, and then the fragment's chiral and geometric classifications are each written as
 * a child element when set. A switch turns each enum value into its XML identifier, and an
 * unspecified value produces no element.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Fragments
{
	using System.Xml;
	using System.Collections;
	using bradeto.Lib.Controls.ChemEdit.ObjectData;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;

	internal class FragmentDataExport : ObjectDataExport
	{
		protected override string XMLElementName { get { return Identifiers.ObjectElementNames.Fragment; } }

		protected override void Export (XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The base content is written before the null check, so the classification elements
			// come after it inside the element.
			base.Export (writer, objectData, objectData2ID);

			if (writer == null || objectData == null || objectData2ID == null)
			{
				return;
			}

			// The cast throws InvalidCastException when the object is not a FragmentData.
			FragmentData fragmentData = (FragmentData) objectData;
			if (fragmentData.ChiralClassification != ChiralClassifications.Unspecified)
			{
				writer.WriteElementString (Identifiers.FragmentData.ChiralClassification, this.GetChiralClassString (fragmentData.ChiralClassification));
			}
			if (fragmentData.GeometricClassification != GeometricClassifications.Unspecified)
			{
				writer.WriteElementString (Identifiers.FragmentData.GeometricClassification, this.GetGeometricClassString (fragmentData.GeometricClassification));
			}
		}

		/// <summary>
		/// Values with no case here, such as Unspecified, map to an empty string; Export never
		/// passes Unspecified.
		/// </summary>
		private string GetChiralClassString (ChiralClassifications Classification)
		{

			switch (Classification)
			{
				case ChiralClassifications.Abs:
					return Identifiers.FragmentData.ChiralClassifications.Abs;

				case ChiralClassifications.AbsUnk:
					return Identifiers.FragmentData.ChiralClassifications.AbsUnk;

				case ChiralClassifications.Dia:
					return Identifiers.FragmentData.ChiralClassifications.Dia;

				case ChiralClassifications.Rac:
					return Identifiers.FragmentData.ChiralClassifications.Rac;
			}
			return string.Empty;
		}
		private string GetGeometricClassString (GeometricClassifications Classification)
		{

			switch (Classification)
			{
				case GeometricClassifications.Dia:
					return Identifiers.FragmentData.GeometricClassifications.Dia;

				case GeometricClassifications.Geo:
					return Identifiers.FragmentData.GeometricClassifications.Geo;

				case GeometricClassifications.GeoUnk:
					return Identifiers.FragmentData.GeometricClassifications.GeoUnk;
			}
			return string.Empty;
		}
	}
}
