/*
 * Builds an editor ObjectDataContainer from a ConTable, skipping atoms, bonds and S-groups that
 * the table's RemoveInfo marks as deleted. Import stores the table and configuration in static
 * fields, which the private steps read. It then runs the steps in a fixed order: atoms, bonds,
 * brackets, extensions, fragment initialization and finally the chiral flag. The order matters
 * because the extension step looks up atoms and bonds already imported, by their connection-table
 * IDs, through the shared ConTableImportInfo. Each Import call overwrites the static fields, so
 * the steps always work on the table of the latest call.
 */
using System.Collections;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Math.Math3D;

using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.SGroups;
using bradeto.Lib.Classes.Chem.Data.Extensions;
using bradeto.Lib.Classes.Chem.Data.MultipleGroupRemovement;


using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import
{
	internal sealed class ConTableImport
	{
		private static ConTable _ConTable;
		private static SketchConfiguration _Configuration;

		private ConTableImport()
		{
		}
		public static ObjectDataContainer Import(ConTable conTable, SketchConfiguration configuration)
		{
			_ConTable = conTable;
			_Configuration = configuration;
			// RemoveInfo is derived from the table itself and decides which atoms, bonds and
			// S-groups the loops below skip.
			RemoveInfo removeInfo = RemoveInfo.GetRemoveInfo(_ConTable);
			
			ConTableImportInfo importInfo = new ConTableImportInfo(removeInfo);
			ImportAtoms(importInfo);
			ImportBonds(importInfo);
			ImportBrackets(importInfo);
			ImportExtensions(importInfo);
			
			// Fragments are initialized only after every atom, bond, extended bond and metal bond
			// has been added, and before the chiral flag is added.
			importInfo.Container.InitializeFragments();

			ImportExtendedInformation(importInfo);

			return importInfo.Container;
		}

		private static void ImportAtoms(ConTableImportInfo importInfo)
		{
			ICollection atomIDs = _ConTable.AtomIDs;

			foreach (int atomId in atomIDs)
			{
				if (!importInfo.RemoveInfo.IsAtomDeleted(atomId))
				{
					AtomImport.Import(_ConTable.GetAtom(atomId), importInfo);
				}
			}
		}
		private static void ImportBonds(ConTableImportInfo importInfo)
		{
			ICollection bondIDs = _ConTable.BondIDs;

			foreach (int bondId in bondIDs)
			{
				if (!importInfo.RemoveInfo.IsBondDeleted(bondId))
				{
					BondImport.Import(_ConTable.GetBond(bondId), importInfo);
				}
			}
		}
		private static void ImportBrackets(ConTableImportInfo importInfo)
		{
			ICollection sGroupIDs = _ConTable.SGroupIDs;	

			foreach(int sGroupId in sGroupIDs)
			{
				if (!importInfo.RemoveInfo.IsSGroupDeleted(sGroupId))
				{
					SGroup sGroup = _ConTable.GetSGroup(sGroupId);
				
					// S-groups that are not bracketed produce no editor object here.
					if (sGroup is BracketedSGroup)
					{
						BracketImport.Import((BracketedSGroup)sGroup, importInfo);
					}
				}
			}
		}
		/// <summary>
		/// Entries in the extended bond list may be null; null entries are skipped.
		/// </summary>
		private static void ImportExtensions(ConTableImportInfo importInfo)
		{
			// Extended bonds had to be added later, after the bonds.
            for (int i = 0; i < _ConTable.ExtBondCount; ++i)
            {
                ExtBond extBond = _ConTable.GetExtBond(i);
                if (extBond != null)
                {
                    BondData bondData;

                    // A virtual bond has no bond of its own in the table, so a new bond is created
                    // between the two atoms looked up by ID. Otherwise, the already imported bond
                    // with BondId is retyped in place.
                    if (extBond.VirtualBonding)
                    {
                        AbstractAtomBaseData firstAtomData = importInfo.GetAtomDataWithConTableID(extBond.AtomFirstId);
                        AbstractAtomBaseData secondAtomData = importInfo.GetAtomDataWithConTableID(extBond.AtomSecondId);

                        bondData = new BondData();
                        bondData.SetAtoms(firstAtomData, secondAtomData, false);
                        BondImport.AssignExtBondType(bondData, extBond.ExtbondType);

                        importInfo.Container.Add(bondData);
                    }
                    else
                    {
                        bondData = importInfo.GetBondDataWithConTableID(extBond.BondId);

                        BondImport.AssignExtBondType(bondData, extBond.ExtbondType);
                    }
                }
            }

            // The MetalBond information had to be added later, after the Bonds.
            for (int i = 0; i < _ConTable.ExtDelocalizedCount; ++i)
            {
                ExtDelocalized extDelocalized = _ConTable.GetExtDelocalized(i);

                if (extDelocalized != null)
                {
                    // A metal bond joins one link atom to a list of linked atoms. An empty list
                    // throws ImportException, which aborts the whole Import before any container
                    // is returned.
                    MetalBondData metalBondData = new MetalBondData();
                    metalBondData.LinkAtom = importInfo.GetAtomDataWithConTableID(extDelocalized.LinkAtomId);
                    System.Collections.Generic.List<AbstractAtomBaseData> linkedAtoms = new System.Collections.Generic.List<AbstractAtomBaseData>();
                    foreach (int id in extDelocalized.LinkedAtomIds)
                    {
                        linkedAtoms.Add(importInfo.GetAtomDataWithConTableID(id));
                    }
                    if (linkedAtoms.Count == 0)
                        throw new ImportException(ImportReasons.RequiredDataMissing);
                    metalBondData.SetContainedAtoms(linkedAtoms);

                    importInfo.Container.Add(metalBondData);
                }
            }
		}

		private static void ImportExtendedInformation(ConTableImportInfo importInfo)
		{
			// At most one ChiralFlagData is added, with no position set here.
			if (_ConTable.Chiral)
			{
				ChiralFlagData chiralFlag = new ChiralFlagData();

				importInfo.Container.Add(chiralFlag);
			}
		}
	}
}
