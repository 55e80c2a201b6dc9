/*
 * Converts one editor atom into an atom of the MDL data model used for export. Export first
 * creates the MDL atom subclass that matches the editor atom's AtomType and copies the position.
 * For property-bearing atoms it then fills in the shared charge, isotope, query and similar
 * fields, followed by the fields of the specific atom kind. Three private Convert overloads
 * translate the editor's enums into the MDL ones and map any unrecognized value to a default.
 */
using System;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Math.Math3D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export
{
	internal sealed class AtomExport
	{
		private AtomExport() {}

		public static Atom Export(AbstractAtomBaseData atomData)
		{
			Atom		atom = CreateInstance(atomData);
			
			// Y is negated and Z is set to 0, so a sketch point (3, 2) becomes (3, -2, 0).
			atom.Position = new Point(atomData.Position.X, -atomData.Position.Y, 0.0);
			if(atomData is AbstractPropAtomBaseData)
			{
				AbstractPropAtomBaseData	abstractPropAtomBaseData = (AbstractPropAtomBaseData) atomData;

				atom.AtomMappingNumber	= abstractPropAtomBaseData.AtomAtomMappingNumber;
				atom.Charge				= abstractPropAtomBaseData.Charge;
				atom.ExactChange		= abstractPropAtomBaseData.ExactChange;
				atom.InvRetConfiguration= Convert(abstractPropAtomBaseData.InvRetConfig);
				atom.Isotope			= abstractPropAtomBaseData.Isotope;
				// Only the flag is carried over: NoImplicitH true gives -1, and false gives 0.
				atom.RequestedHydrogenCount= abstractPropAtomBaseData.NoImplicitH ? -1 : 0;
				atom.RadicalType		= Convert(abstractPropAtomBaseData.RadicalType);
				atom.RingBondCount		= (int) abstractPropAtomBaseData.RingBondCount;
				atom.QuerySubstitutionCount	= (int) abstractPropAtomBaseData.SubstitutionCount;
				atom.Unsaturated		= abstractPropAtomBaseData.Unsaturated;
				// The two special values swap: editor valence -1 becomes 0, editor valence 0
				// becomes -1, and any other value, such as 4, passes through unchanged.
				if(abstractPropAtomBaseData.Valence == -1) atom.Valence = 0;
				else if(abstractPropAtomBaseData.Valence == 0) atom.Valence = -1;
				else atom.Valence = abstractPropAtomBaseData.Valence;
			}
			// The casts in this and the following blocks assume CreateInstance produced the
			// matching subclass, that is, that AtomType agrees with the runtime type of atomData.
			if(atomData is PSEAtomData)
			{
				PSEAtomData pseAtomData = (PSEAtomData) atomData;
				PSEAtom		pseAtom = (PSEAtom) atom;

				pseAtom.PSEIndex = pseAtomData.Atom.PSEIndex;
			}
			if(atomData is NonPSEAtomData)
			{
				NonPSEAtomData	nonPSEAtomData = (NonPSEAtomData) atomData;
				NonPSEAtom		nonPSEAtom = (NonPSEAtom) atom;

				nonPSEAtom.Symbol = nonPSEAtomData.AtomSymbol;
			}
			if(atomData is AtomListData)
			{
				AtomListData		atomList = (AtomListData) atomData;
				AtomList			atomListAtom = (AtomList) atom;
				
				atomListAtom.NotList = atomList.AtomListType == AtomListTypes.NotList;
				// Members holds periodic table indexes, which are turned back into element symbols
				// for the MDL atom list.
				int[] members = atomList.Members.Members;
				foreach(int index in members)
				{
					atomListAtom.AddAtom(PSE.GetAtomSymbol(index));
				}
			}
			if(atomData is QueryAtomData)
			{
				QueryAtomData	queryAtomData = (QueryAtomData) atomData;
				QueryAtom		queryAtom = (QueryAtom) atom;

				queryAtom.Type = Convert(queryAtomData.QueryAtomType);
			}
			if(atomData is RGroupAtomData)
			{
				RGroupAtomData	rGroupAtomData = (RGroupAtomData) atomData;
				RGroupAtom		rGroupAtom = (RGroupAtom) atom;

				rGroupAtom.RGroupNum = rGroupAtomData.RGroupNumber;
			}
			return atom;
		}

		private static Atom	CreateInstance(AbstractAtomBaseData atomData)
		{
			// LonePair and StarAtom get no type-specific block in Export, so only the position and
			// any property fields are set for them. An AtomType not listed here yields null.
			switch(atomData.AtomType)
			{
				case AtomTypes.PSEAtom :	return new PSEAtom();
				case AtomTypes.NonPSEAtom:	return new NonPSEAtom();
				case AtomTypes.AtomList:	return new AtomList();
				case AtomTypes.QueryAtom:	return new QueryAtom();
				case AtomTypes.RGroup:		return new RGroupAtom();
				case AtomTypes.LonePair:	return new LonePairAtom();
				case AtomTypes.StarAtom:	return new StarAtom();
			}
			return null;
		}

		private static Atom.InvRetConfigs Convert(InvRetConfigs config)
		{
			switch(config)
			{
				case InvRetConfigs.None:		return Atom.InvRetConfigs.None;
				case InvRetConfigs.Inverted:	return Atom.InvRetConfigs.Inverted;
				case InvRetConfigs.Retained:	return Atom.InvRetConfigs.Retained;
			}
			return Atom.InvRetConfigs.None;
		}

		private static Atom.RadicalTypes Convert(RadicalTypes type)
		{
			switch(type)
			{
				case RadicalTypes.None:		return Atom.RadicalTypes.None;
				case RadicalTypes.Singlet:	return Atom.RadicalTypes.Singlet;
				case RadicalTypes.Doublet:	return Atom.RadicalTypes.Doublet;
				case RadicalTypes.Triplet:	return Atom.RadicalTypes.Triplet;
			}
			return Atom.RadicalTypes.None;
		}

		private static QueryAtom.Types Convert(QueryAtomTypes type)
		{
			switch(type)
			{
				case QueryAtomTypes.Halogens:	return QueryAtom.Types.Halogens;
				case QueryAtomTypes.Metals:		return QueryAtom.Types.Metals;
				case QueryAtomTypes.AnyButH:	return QueryAtom.Types.AnyButH;
				case QueryAtomTypes.AnyButHC:	return QueryAtom.Types.AnyButHC;
			}
			// Any other query type falls back to AnyButHC. The InvRetConfigs and RadicalTypes
			// converters fall back to None in the same way.
			return QueryAtom.Types.AnyButHC;
		}
	}
}
