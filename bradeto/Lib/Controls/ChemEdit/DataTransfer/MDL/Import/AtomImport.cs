/*
 * Converts one atom read from an MDL connection table into the editor's atom data and registers it
 * with the import info under the atom's ID. A switch on the atom type creates the matching empty
 * data object. A chain of independent type checks then copies the properties shared by
 * property-bearing atoms and the fields of each specific kind. Enum values go through private
 * Convert overloads, which map unknown values to a default.
 */
using System;
using System.Collections;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Math.Math2D;
using ObjectData = bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import
{
	internal sealed class AtomImport
	{
		// methods --------------------

		private AtomImport ()
		{
		}

		// public
		public static void Import (Atom atom, ConTableImportInfo importInfo)
		{
			// The atom type must be one of the cases in CreateInstance; for any other type it
			// returns null and the Position assignment below throws.
			ObjectData.Atoms.AbstractAtomBaseData atomBaseData = CreateInstance (atom);
			// The Y coordinate is negated when copied, so a source point (1.5, 2.0) becomes (1.5,
			// -2.0) in the editor.
			atomBaseData.Position = new PointF ((float)(atom.Position.X), -(float)(atom.Position.Y));
			if (atomBaseData is ObjectData.Atoms.AbstractPropAtomBaseData)
			{
				ObjectData.Atoms.AbstractPropAtomBaseData atomData = ((ObjectData.Atoms.AbstractPropAtomBaseData)atomBaseData);
				atomData.AtomAtomMappingNumber = atom.AtomMappingNumber;
				atomData.Charge = atom.Charge;
				atomData.ExactChange = atom.ExactChange;
				atomData.InvRetConfig = Convert (atom.InvRetConfiguration);
				atomData.Isotope = atom.Isotope;
				// Only a requested hydrogen count of -1 sets NoImplicitH; any other value,
				// including 0, leaves it false.
				atomData.NoImplicitH = atom.RequestedHydrogenCount == -1;
				atomData.RadicalType = Convert(atom.RadicalType);
				// Both casts keep the numeric value, so the editor's RingBondCounts and
				// SubstitutionCounts must share the source's numbering.
				atomData.RingBondCount = (ObjectData.Atoms.RingBondCounts)atom.RingBondCount;
				atomData.SubstitutionCount = (ObjectData.Atoms.SubstitutionCounts)atom.QuerySubstitutionCount;
				atomData.Unsaturated = atom.Unsaturated;
				// Valence 0 and -1 swap meaning between the two models: 0 becomes -1, -1 becomes
				// 0, and any other value, such as 4, is copied unchanged.
				if (atom.Valence == 0)
				{
					atomData.Valence = -1;
				}
				else if (atom.Valence == -1)
				{
					atomData.Valence = 0;
				}
				else
				{
					atomData.Valence = atom.Valence;
				}
			}
			// These are separate ifs and each runs only for its concrete data type; casting atom
			// to the matching source class relies on CreateInstance having chosen the data type
			// from atom.AtomType.
			if (atomBaseData is ObjectData.Atoms.PSEAtomData)
			{
				ObjectData.Atoms.PSEAtomData atomData = ((ObjectData.Atoms.PSEAtomData)atomBaseData);
				PSEAtom pseAtom = (PSEAtom)atom;
				atomData.Atom = new ObjectData.Atoms.PSEAtomData.PSEAtom (pseAtom.PSEIndex);
			}
			if (atomBaseData is ObjectData.Atoms.NonPSEAtomData)
			{
				ObjectData.Atoms.NonPSEAtomData atomData = ((ObjectData.Atoms.NonPSEAtomData)atomBaseData);
				NonPSEAtom nonPSEAtom = (NonPSEAtom)atom;
				atomData.AtomSymbol = nonPSEAtom.Symbol;
			}
			if (atomBaseData is ObjectData.Atoms.AtomListData)
			{
				ObjectData.Atoms.AtomListData atomData = ((ObjectData.Atoms.AtomListData)atomBaseData);
				AtomList atomList = (AtomList)atom;
				atomData.AtomListType = atomList.NotList ? ObjectData.Atoms.AtomListTypes.NotList : ObjectData.Atoms.AtomListTypes.NormalList;
				ArrayList members = new ArrayList ();
				// Each entry is looked up in PSE and dropped unless its index is positive, so the
				// members can be fewer than the list entries: three entries with one unknown give
				// two members.
				for (int n = 0 ; n < atomList.Count ; n++)
				{
					int index = PSE.GetPSEIndex (atomList[n]);
					if (index > 0)
					{
						members.Add (index);
					}
				}
				// The ArrayList holds boxed ints; CopyTo unboxes them into the typed array the
				// AtomListMembers constructor takes.
				int[] array = new int[members.Count];
				members.CopyTo (array);
				atomData.Members = new ObjectData.Atoms.AtomListData.AtomListMembers (array);
			}
			if (atomBaseData is ObjectData.Atoms.QueryAtomData)
			{
				ObjectData.Atoms.QueryAtomData atomData = ((ObjectData.Atoms.QueryAtomData)atomBaseData);
				QueryAtom queryAtom = (QueryAtom)atom;
				atomData.QueryAtomType = Convert (queryAtom.Type);
			}
			if (atomBaseData is ObjectData.Atoms.RGroupAtomData)
			{
				ObjectData.Atoms.RGroupAtomData atomData = ((ObjectData.Atoms.RGroupAtomData)atomBaseData);
				RGroupAtom rGroupAtom = (RGroupAtom)atom;
				atomData.RGroupNumber = rGroupAtom.RGroupNum;
			}
			// Registration comes after every field is set and is keyed by the source atom's ID.
			importInfo.AddAtom (atomBaseData, atom.ID);
		}

		// private
		private static ObjectData.Atoms.AbstractAtomBaseData CreateInstance (Atom atom)
		{
			// Maps each handled source atom type to a new, empty data object; any other type
			// yields null.
			switch(atom.AtomType)
			{
				case Atom.AtomTypes.PSEAtom:
					return new ObjectData.Atoms.PSEAtomData ();
				case Atom.AtomTypes.NonPSEAtom:
					return new ObjectData.Atoms.NonPSEAtomData ();
				case Atom.AtomTypes.AtomList:
					return new ObjectData.Atoms.AtomListData ();
				case Atom.AtomTypes.QueryAtom:
					return new ObjectData.Atoms.QueryAtomData ();
				case Atom.AtomTypes.RGroupAtom:
					return new ObjectData.Atoms.RGroupAtomData ();
				case Atom.AtomTypes.LonePairAtom:
					return new ObjectData.Atoms.LonePairAtomData ();
				case Atom.AtomTypes.StarAtom:
					return new ObjectData.Atoms.StarAtomData ();
				default:
					return null;
			}
		}

		/// <summary>
		/// Maps the three named configurations one to one; any other value becomes None.
		/// </summary>
		private static ObjectData.Atoms.InvRetConfigs Convert (Atom.InvRetConfigs config)
		{
			switch(config)
			{
				case Atom.InvRetConfigs.None:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.None;
				case Atom.InvRetConfigs.Inverted:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.Inverted;
				case Atom.InvRetConfigs.Retained:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.Retained;
				default:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.None;   
			}
		}

		/// <summary>
		/// Maps the four named radical types one to one; any unrecognised value becomes None.
		/// </summary>
		private static ObjectData.Atoms.RadicalTypes Convert (Atom.RadicalTypes type)
		{
			switch(type)
			{
				case Atom.RadicalTypes.None:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.None;
				case Atom.RadicalTypes.Singlet:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.Singlet;
				case Atom.RadicalTypes.Doublet:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.Doublet;
				case Atom.RadicalTypes.Triplet:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.Triplet;
				default:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RadicalTypes.None;
			}
		}

		/// <summary>
		/// Halogens, Metals and AnyButH map to their counterparts; AnyButHC and every other value
		/// map to AnyButHC.
		/// </summary>
		private static ObjectData.Atoms.QueryAtomTypes Convert (QueryAtom.Types type)
		{
			switch(type)
			{
				case QueryAtom.Types.Halogens:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomTypes.Halogens;
				case QueryAtom.Types.Metals:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomTypes.Metals;
				case QueryAtom.Types.AnyButH:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomTypes.AnyButH;
				case QueryAtom.Types.AnyButHC:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomTypes.AnyButHC;
				default:
					return bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomTypes.AnyButHC;
			}
		}
	}
}
