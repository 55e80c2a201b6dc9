/*
 * Base for the V2 XML importers, each of which turns one element into an object-data instance.
 * Import works as a template: a subclass supplies the empty instance through CreateInstance, and
 * the base fills in the color that all object data shares. Overrides such as the metal-bond
 * importer call the base first and then read their own fields. CreateImporter maps an element name
 * to the matching importer, and GetChildElement is the shared lookup for named children.
 */
using System;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2
{
	internal abstract class ObjectDataImport
	{
		/// <summary>
		/// Each subclass returns a new instance of its own data type, which Import then fills in.
		/// </summary>
		protected abstract AbstractObjectData CreateInstance();

		public virtual AbstractObjectData Import(System.Xml.XmlElement element,
			ImportInfo importInfo) 
		{
			AbstractObjectData objectData = CreateInstance();

			System.Xml.XmlElement colorElement = GetChildElement
				(element, Identifiers.AbstractObjectData.Color);

			// Color is optional. When the element is absent, the instance keeps the color it was
			// created with.
			if (colorElement != null)
				objectData.Color = CommonTypesReader.ReadColor(colorElement);

			return objectData;
		}

		/// <summary>
		/// Returns the first direct child element whose name matches exactly, or null if there is
		/// none. Grandchildren and non-element nodes such as text are not considered.
		/// </summary>
		protected static System.Xml.XmlElement GetChildElement
			(System.Xml.XmlNode parent, string elementName) 
		{
			foreach (System.Xml.XmlNode n in parent.ChildNodes) 
			{
				if (n is System.Xml.XmlElement && elementName.Equals(n.Name))
					return (System.Xml.XmlElement) n;
			}

			return null;
		}

		/// <summary>
		/// The name is checked against a fixed chain of identifiers with string equality, and the
		/// first match decides the importer. An unrecognized name returns null rather than
		/// throwing, so callers have to handle that case.
		/// </summary>
		public static ObjectDataImport CreateImporter
			(string elementName) 
		{
			if (elementName.Equals(Identifiers.ObjectElementNames.AtomList))
				return new Atoms.AtomListDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.NonPSEAtom))
				return new Atoms.NonPSEAtomDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.PSEAtom))
				return new Atoms.PSEAtomDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.QueryAtom))
				return new Atoms.QueryAtomDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.RGroup))
				return new Atoms.RGroupAtomDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.LonePair))
				return new Atoms.LonePairAtomDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.StarAtom))
				return new Atoms.StarAtomDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.Bond))
				return new Bonds.BondDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.Component))
				return new Brackets.ComponentBracketDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.Copolymer))
				return new Brackets.CopolymerBracketDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.MultipleBracket))
				return new Brackets.MultipleBracketDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.SRUBracket))
				return new Brackets.SRUBracketDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.StandardBracket))
				return new Brackets.StandardBracketDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.StandardConnectableBracket))
				return new Brackets.StandardConnectableBracketDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.Arrow))
				return new ReactionElements.ArrowDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.Plus))
				return new ReactionElements.PlusDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.MultiText))
				return new Texts.MultiTextDataImport();

			if (elementName.Equals(Identifiers.ObjectElementNames.Fragment))
				return new Fragments.FragmentDataImport();

            if (elementName.Equals(Identifiers.ObjectElementNames.ChiralFlag))
                return new SpecialElements.ChiralFlagDataImport();

            if (elementName.Equals(Identifiers.ObjectElementNames.MetalBond))
                return new MetalBonds.MetalBondDataImport();

			return null;
		}
	}
}
