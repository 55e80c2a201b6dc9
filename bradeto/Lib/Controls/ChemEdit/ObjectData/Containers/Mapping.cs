/*
 * Immutable pair linking one reactant atom to the product atom that carries the same atom-atom
 * mapping number; Mappings creates these while walking a reaction.
 */
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
  class Mapping
  {
    internal Mapping (AbstractPropAtomBaseData ReactantAtom, AbstractPropAtomBaseData ProductAtom)
    {
      _ReactantAtom = ReactantAtom;
      _ProductAtom = ProductAtom;
    }

    internal AbstractPropAtomBaseData ReactantAtom
    {
      get
      {
        return _ReactantAtom;
      }
    }

    internal AbstractPropAtomBaseData ProductAtom
    {
      get
      {
        return _ProductAtom;
      }
    }


    private AbstractPropAtomBaseData _ReactantAtom;
    private AbstractPropAtomBaseData _ProductAtom;

  }
}
