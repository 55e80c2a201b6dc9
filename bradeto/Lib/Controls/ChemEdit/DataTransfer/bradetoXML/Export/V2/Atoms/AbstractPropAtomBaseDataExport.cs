/*
 * Writes the property elements shared by atom kinds derived from AbstractPropAtomBaseData into an
 * XmlWriter, after the base class has written its own part of the element. Export first delegates
 * to the base, then casts the data and writes one child element per property, but only when the
 * value differs from a fixed default, so a default value produces no element at all. Enum
 * properties become element text through the four private switch helpers, which map each enum
 * value to an identifier string. Numbers and booleans are converted with XmlConvert. The import
 * code in this document reads the same identifiers and treats each of these elements as optional.
 */
#region Using directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms
{
	#region Class AbstractPropAtomBaseDataExport

	/// <summary>An abstract class for exporting a AbstractPropAtomBaseData object.</summary>
	/// <remarks>Documented by Dev01, 2007-09-21</remarks>
	internal abstract class AbstractPropAtomBaseDataExport : AbstractAtomBaseDataExport
	{
		// Protected Methods (1) 

		#region Methods (2)

		/// <summary>Exports the given AbstractPropAtomBaseData object into the given XmlWriter.</summary>
		/// <param name="writer">The XmlWriter to export the object into.</param>
		/// <param name="objectData">The object to export.</param>
		/// <param name="objectData2ID">Hashtable for storing temporarily IDs by their associated objectData.</param>
		/// <remarks>Documented by Dev03, 2007-06-05</remarks>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The base runs first so its elements come before these property elements; the
			// XmlWriter writes sequentially, so swapping the order would change element order in
			// the output.
			base.Export(writer, objectData, objectData2ID);

			// The cast throws InvalidCastException if the data is not an AbstractPropAtomBaseData,
			// so callers must only pass that kind of object.
			AbstractPropAtomBaseData propAtomBaseData = (AbstractPropAtomBaseData)objectData;

			// Zero is treated as "not set" here, so a mapping number of 0 is never written and a
			// reader finds no element for it.
			if (propAtomBaseData.AtomAtomMappingNumber != 0)
			{
				// XmlConvert produces culture-independent text: a mapping number 5 becomes "5",
				// and a charge of -2 becomes "-2".
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.AtomAtomMappingNumber, XmlConvert.ToString(propAtomBaseData.AtomAtomMappingNumber));
			}
			if (propAtomBaseData.Charge != 0)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.Charge, XmlConvert.ToString(propAtomBaseData.Charge));
			}
			if (propAtomBaseData.ExactChange)
			{
				// Booleans are only written when true, and XmlConvert.ToString renders them as
				// "true".
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.ExactChange, XmlConvert.ToString(propAtomBaseData.ExactChange));
			}
			if (propAtomBaseData.InvRetConfig != InvRetConfigs.None)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.InvRetConfig, GetInvRetString(propAtomBaseData.InvRetConfig));
			}
			if (propAtomBaseData.Isotope != 0)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.Isotope, XmlConvert.ToString(propAtomBaseData.Isotope));
			}
			// The three hydrogen-isotope counts are held on the LocalHydrogenCount object and are
			// checked independently, so any combination of the three elements can appear.
			if (propAtomBaseData.LocalHydrogenCount.LocalHydrogenCount != 0)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.LocalHydrogenCount, XmlConvert.ToString(propAtomBaseData.LocalHydrogenCount.LocalHydrogenCount));
			}
			if (propAtomBaseData.LocalHydrogenCount.LocalDeuteriumCount != 0)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.LocalDeuteriumCount, XmlConvert.ToString(propAtomBaseData.LocalHydrogenCount.LocalDeuteriumCount));
			}
			if (propAtomBaseData.LocalHydrogenCount.LocalTritiumCount != 0)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.LocalTritiumCount, XmlConvert.ToString(propAtomBaseData.LocalHydrogenCount.LocalTritiumCount));
			}
			if (propAtomBaseData.NoImplicitH)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.NoImplicitH, XmlConvert.ToString(propAtomBaseData.NoImplicitH));
			}
			if (propAtomBaseData.RadicalType != RadicalTypes.None)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.RadicalType, GetRadicalString(propAtomBaseData.RadicalType));
			}
			// RingBondCounts.None is a different value from Default, so an explicit None is
			// written; only Default is skipped.
			if (propAtomBaseData.RingBondCount != RingBondCounts.Default)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.RingBondCount, GetRingBondCountString(propAtomBaseData.RingBondCount));
			}
			if (propAtomBaseData.SubstitutionCount != SubstitutionCounts.Default)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.SubstitutionCount, GetSubstitutionCount(propAtomBaseData.SubstitutionCount));
			}
			if (propAtomBaseData.Unsaturated)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.Unsaturated, XmlConvert.ToString(propAtomBaseData.Unsaturated));
			}
			// Valence uses -1 rather than 0 as its unwritten value, so a valence of 0 is written
			// as "0".
			if (propAtomBaseData.Valence != -1)
			{
				writer.WriteElementString(Identifiers.AbstractPropAtomBaseData.Valence, XmlConvert.ToString(propAtomBaseData.Valence));
			}
		}

		// Private Methods (5) 

		private string GetInvRetString(InvRetConfigs config)
		{
			// These helpers are only called after the None or Default check in Export, so their
			// default branches are reached only for enum values not listed in the switch, which
			// are then written as the None or Default string.
			switch (config)
			{
				case InvRetConfigs.Inverted:
					return Identifiers.AbstractPropAtomBaseData.InvRetConfigs.Inverted;
				case InvRetConfigs.Retained:
					return Identifiers.AbstractPropAtomBaseData.InvRetConfigs.Retained;
				default:
					return Identifiers.AbstractPropAtomBaseData.InvRetConfigs.None;
			}
		}

		private string GetRadicalString(RadicalTypes type)
		{
			switch (type)
			{
				case RadicalTypes.Singlet:
					return Identifiers.AbstractPropAtomBaseData.RadicalTypes.Singlet;
				case RadicalTypes.Doublet:
					return Identifiers.AbstractPropAtomBaseData.RadicalTypes.Doublet;
				case RadicalTypes.Triplet:
					return Identifiers.AbstractPropAtomBaseData.RadicalTypes.Triplet;
				default:
					return Identifiers.AbstractPropAtomBaseData.RadicalTypes.None;
			}
		}

		/// <summary>
		/// Each case maps one enum value to its identifier string; these strings must equal the
		/// ones the import parser compares against, or the value reads back as Default.
		/// </summary>
		private string GetRingBondCountString(RingBondCounts count)
		{
			switch (count)
			{
				case RingBondCounts.AsDrawn:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.AsDrawn;
				case RingBondCounts.None:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.None;
				case RingBondCounts.One:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.One;
				case RingBondCounts.Two:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.Two;
				case RingBondCounts.Three:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.Three;
				case RingBondCounts.FourOrMore:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.FourOrMore;
				case RingBondCounts.FiveOrMore:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.FiveOrMore;
				default:
					return Identifiers.AbstractPropAtomBaseData.RingBondCounts.Default;
			}
		}

		private string GetSubstitutionCount(SubstitutionCounts count)
		{
			switch (count)
			{
				case SubstitutionCounts.AsDrawn:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.AsDrawn;
				case SubstitutionCounts.None:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.None;
				case SubstitutionCounts.One:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.One;
				case SubstitutionCounts.Two:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Two;
				case SubstitutionCounts.Three:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Three;
				case SubstitutionCounts.Four:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Four;
				case SubstitutionCounts.Five:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Five;
				case SubstitutionCounts.SixOrMore:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.SixOrMore;
				case SubstitutionCounts.SevenOrMore:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.SevenOrMore;
				default:
					return Identifiers.AbstractPropAtomBaseData.SubstitutionCounts.Default;
			}
		}

		#endregion Methods
	}

	#endregion
}
