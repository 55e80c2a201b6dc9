/*
 * Reads the optional property elements of an AbstractPropAtomBaseData from an XmlElement, filling
 * in the object that base.Import returns. Each property is looked up by its identifier with
 * GetChildElement. When the child is missing, the property keeps whatever value the returned
 * object already holds. When it is present, its text is converted with XmlConvert or with one of
 * four private parse helpers. The parse helpers compare the text against identifier strings in
 * order and fall back to None or Default for anything they do not recognise, while numeric or
 * boolean text that XmlConvert cannot read makes Import throw.
 */
#region Using directives

using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	#region Class AbstractPropAtomBaseDataImport

	/// <summary>An abstract class for importing a AbstractPropAtomBaseData object.</summary>
	/// <remarks>Documented by Dev03, 2005-03-14</remarks>
	internal abstract class AbstractPropAtomBaseDataImport : AbstractAtomBaseDataImport
	{
		#region Methods (3)

		// Public Methods (1) 

		/// <summary>Imports a AbstractAtomBaseData object from the given XmlElement.</summary>
		/// <param name="element">The XmlElement to import the object from.</param>
		/// <param name="importInfo">A helper object providing additional, import relevant information.</param>
		/// <returns>An AbstractObjectData object, containing all relevant data.</returns>
		/// <remarks>Documented by Dev02, 2007-08-01</remarks>
		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			// base.Import must run first because it supplies the object and its base-level fields;
			// the cast throws InvalidCastException if that object is not an
			// AbstractPropAtomBaseData.
			AbstractPropAtomBaseData propAtomBaseData = (AbstractPropAtomBaseData)base.Import(element, importInfo);

			// A null result means the element is absent, which is how the export side encodes a
			// mapping number of 0; the property is then left untouched.
			XmlElement atomAtomMappingNumberElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.AtomAtomMappingNumber);
			if (atomAtomMappingNumberElement != null)
			{
				// XmlConvert.ToInt32 throws FormatException for non-numeric text and
				// OverflowException outside the Int32 range: "3" gives 3, "-2" gives -2, and "abc"
				// aborts the whole import.
				propAtomBaseData.AtomAtomMappingNumber = XmlConvert.ToInt32(atomAtomMappingNumberElement.InnerText);
			}

			XmlElement chargeElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.Charge);
			if (chargeElement != null)
			{
				propAtomBaseData.Charge = XmlConvert.ToInt32(chargeElement.InnerText);
			}

			XmlElement exactChangeElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.ExactChange);
			if (exactChangeElement != null)
			{
				// XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
				// FormatException for other text.
				propAtomBaseData.ExactChange = XmlConvert.ToBoolean(exactChangeElement.InnerText);
			}

			XmlElement invRetConfigElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.InvRetConfig);
			if (invRetConfigElement != null)
			{
				// Unrecognised text is not an error here; ParseInvRetConfig then returns
				// InvRetConfigs.None.
				propAtomBaseData.InvRetConfig = ParseInvRetConfig(invRetConfigElement.InnerText);
			}

			XmlElement isotopeElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.Isotope);
			if (isotopeElement != null)
			{
				propAtomBaseData.Isotope = XmlConvert.ToInt32(isotopeElement.InnerText);
			}

			XmlElement localHydrogenCountElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.LocalHydrogenCount);
			if (localHydrogenCountElement != null)
			{
				// The three counts are set on the existing LocalHydrogenCount object rather than
				// replacing it, so a count whose element is absent keeps its earlier value.
				propAtomBaseData.LocalHydrogenCount.LocalHydrogenCount = XmlConvert.ToInt32(localHydrogenCountElement.InnerText);
			}

			XmlElement localDeuteriumCountElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.LocalDeuteriumCount);
			if (localDeuteriumCountElement != null)
			{
				propAtomBaseData.LocalHydrogenCount.LocalDeuteriumCount = XmlConvert.ToInt32(localDeuteriumCountElement.InnerText);
			}

			XmlElement localTritiumCountElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.LocalTritiumCount);
			if (localTritiumCountElement != null)
			{
				propAtomBaseData.LocalHydrogenCount.LocalTritiumCount = XmlConvert.ToInt32(localTritiumCountElement.InnerText);
			}

			XmlElement noImplicitHElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.NoImplicitH);
			if (noImplicitHElement != null)
			{
				propAtomBaseData.NoImplicitH = XmlConvert.ToBoolean(noImplicitHElement.InnerText);
			}

			XmlElement radicalTypeElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.RadicalType);
			if (radicalTypeElement != null)
			{
				propAtomBaseData.RadicalType = ParseRadicalType(radicalTypeElement.InnerText);
			}

			XmlElement ringBondCountElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.RingBondCount);
			if (ringBondCountElement != null)
			{
				// RingBondCounts.None and Default stay distinct: the None string yields None,
				// while unrecognised text yields Default.
				propAtomBaseData.RingBondCount = ParseRingBondCount(ringBondCountElement.InnerText);
			}

			XmlElement substitutionCountElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.SubstitutionCount);
			if (substitutionCountElement != null)
			{
				propAtomBaseData.SubstitutionCount = ParseSubstitutionCount(substitutionCountElement.InnerText);
			}

			XmlElement unsaturatedElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.Unsaturated);
			if (unsaturatedElement != null)
			{
				propAtomBaseData.Unsaturated = XmlConvert.ToBoolean(unsaturatedElement.InnerText);
			}

			XmlElement valenceElement = GetChildElement(element, Identifiers.AbstractPropAtomBaseData.Valence);
			if (valenceElement != null)
			{
				// -1 is read like any other value; it matches the value the export side leaves
				// unwritten.
				propAtomBaseData.Valence = XmlConvert.ToInt32(valenceElement.InnerText);
			}

			return propAtomBaseData;
		}

		// Private Methods (4) 

		/// <summary>Parses an invalid-ring-retain-configuration.</summary>
		/// <param name="config">The configuration as string.</param>
		/// <returns>The configuration as InvRetConfigs value.</returns>
		/// <remarks>Documented by Dev03, 2005-03-14.</remarks>
		private InvRetConfigs ParseInvRetConfig(string config)
		{
			// String == is ordinal and case-sensitive, and InnerText is not trimmed, so any
			// difference in case or surrounding whitespace falls through to None.
			if (config == Identifiers.AbstractPropAtomBaseData.InvRetConfigs.Inverted)
			{
				return InvRetConfigs.Inverted;
			}
			if (config == Identifiers.AbstractPropAtomBaseData.InvRetConfigs.Retained)
			{
				return InvRetConfigs.Retained;
			}
			return InvRetConfigs.None;
		}

		/// <summary>Parses a radical type.</summary>
		/// <param name="type">The radical type as string.</param>
		/// <returns>The configuration as RadicalTypes value.</returns>
		/// <remarks>Documented by Dev03, 2005-03-14.</remarks>
		private RadicalTypes ParseRadicalType(string type)
		{
			// The checks run in order Singlet, Doublet, Triplet and the first equal identifier
			// wins; anything else yields None.
			if (type == Identifiers.AbstractPropAtomBaseData.RadicalTypes.Singlet)
			{
				return RadicalTypes.Singlet;
			}
			if (type == Identifiers.AbstractPropAtomBaseData.RadicalTypes.Doublet)
			{
				return RadicalTypes.Doublet;
			}
			if (type == Identifiers.AbstractPropAtomBaseData.RadicalTypes.Triplet)
			{
				return RadicalTypes.Triplet;
			}
			return RadicalTypes.None;
		}

		/// <summary>Parses a ring bond count.</summary>
		/// <param name="count">The ring bond count as string.</param>
		/// <returns>The count as RingBondCounts value.</returns>
		/// <remarks>Documented by Dev03, 2005-03-14.</remarks>
		private RingBondCounts ParseRingBondCount(string count)
		{
			// Example: text equal to the One identifier fails the AsDrawn and None checks and
			// returns RingBondCounts.One, while a misspelled value fails all seven checks and
			// returns Default.
			if (count == Identifiers.AbstractPropAtomBaseData.RingBondCounts.AsDrawn)
			{
				return RingBondCounts.AsDrawn;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.RingBondCounts.None)
			{
				return RingBondCounts.None;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.RingBondCounts.One)
			{
				return RingBondCounts.One;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.RingBondCounts.Two)
			{
				return RingBondCounts.Two;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.RingBondCounts.Three)
			{
				return RingBondCounts.Three;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.RingBondCounts.FourOrMore)
			{
				return RingBondCounts.FourOrMore;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.RingBondCounts.FiveOrMore)
			{
				return RingBondCounts.FiveOrMore;
			}
			return RingBondCounts.Default;
		}

		/// <summary>Parses a substitution count.</summary>
		/// <param name="count">The substitution count as string.</param>
		/// <returns>The substitution count as SubstitutionCounts value.</returns>
		/// <remarks>Documented by Dev03, 2005-03-14.</remarks>
		private SubstitutionCounts ParseSubstitutionCount(string count)
		{
			// The explicit None identifier returns SubstitutionCounts.None, and only unrecognised
			// text returns Default, which is the value the export side never writes.
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.AsDrawn)
			{
				return SubstitutionCounts.AsDrawn;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.None)
			{
				return SubstitutionCounts.None;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.One)
			{
				return SubstitutionCounts.One;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Two)
			{
				return SubstitutionCounts.Two;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Three)
			{
				return SubstitutionCounts.Three;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Four)
			{
				return SubstitutionCounts.Four;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Five)
			{
				return SubstitutionCounts.Five;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.SixOrMore)
			{
				return SubstitutionCounts.SixOrMore;
			}
			if (count == Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.SevenOrMore)
			{
				return SubstitutionCounts.SevenOrMore;
			}
			return SubstitutionCounts.Default;
		}

		#endregion Methods
	}

	#endregion
}
