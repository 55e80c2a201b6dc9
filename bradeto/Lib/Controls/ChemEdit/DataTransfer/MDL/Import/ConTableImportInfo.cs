/*
 * Collects the objects created during an MDL table import into one container, and remembers each
 * object under its table number so that later records can refer back to atoms, bonds and brackets
 * by that number. Each Add method puts the object into the container and into the matching lookup
 * table in one step. Each Get method throws an ImportException with a reason specific to the
 * object kind when the number was never added. The RemoveInfo given to the constructor is only
 * stored and handed back.
 */
using System.Collections;

using bradeto.Lib.Classes.Chem.Data.MultipleGroupRemovement;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import
{
  internal class ConTableImportInfo
  {

    private ObjectDataContainer container = new ObjectDataContainer();

    /// <summary>
    /// Each table maps a table number to the object created for it; an object is only found in the
    /// table for its own kind.
    /// </summary>
    private Hashtable atomIDObjectDataMapping = new Hashtable();
    private Hashtable bondIDObjectDataMapping = new Hashtable();
    /// <summary>
    /// Brackets are keyed here by their bracket-group numbers.
    /// </summary>
    private Hashtable sgroupIDObjectDataMapping = new Hashtable();

    private RemoveInfo removeInfo;

    public ConTableImportInfo(RemoveInfo removeInfo)
    {
      this.removeInfo = removeInfo;
    }

    public RemoveInfo RemoveInfo
    {
      get
      {
        return removeInfo;
      }
    }

    public ObjectDataContainer Container
    {
      get
      {
        return container;
      }
    }

    public void AddAtom(AbstractAtomBaseData atomData, int conTableID)
    {
      container.Add(atomData);
      // Hashtable.Add throws ArgumentException on a number that is already present. By then the
      // atom has already been added to the container, so a duplicate number leaves the container
      // holding an object that cannot be looked up. The same holds for AddBond and AddBracket.
      atomIDObjectDataMapping.Add(conTableID, atomData);
    }

    public AbstractAtomBaseData GetAtomDataWithConTableID(int id)
    {
      if (!atomIDObjectDataMapping.ContainsKey(id))
      {
        // A reference to an unknown atom number stops the import with a reason that names the
        // missing kind, rather than returning null.
        throw new ImportException(ImportReasons.AtomMissing);
      }
      return (AbstractAtomBaseData)atomIDObjectDataMapping[id];
    }

    public void AddBond(BondData bondData, int conTableID)
    {
      container.Add(bondData);
      bondIDObjectDataMapping.Add(conTableID, bondData);
    }

    public BondData GetBondDataWithConTableID(int id)
    {
      if (!bondIDObjectDataMapping.ContainsKey(id))
      {
        throw new ImportException(ImportReasons.BondMissing);
      }
      return (BondData)bondIDObjectDataMapping[id];
    }

    public void AddBracket(AbstractBracketData bracketData, int conTableID)
    {
      container.Add(bracketData);
      sgroupIDObjectDataMapping.Add(conTableID, bracketData);
    }

    public AbstractBracketData GetBracketDataWithConTableID(int id)
    {
      if (!sgroupIDObjectDataMapping.ContainsKey(id))
      {
        throw new ImportException(ImportReasons.BracketMissing);
      }
      return (AbstractBracketData)sgroupIDObjectDataMapping[id];
    }
  }
}
