/*
 * Builds the list of reactant-to-product atom pairs for a reaction by matching atom-atom mapping
 * numbers. Add walks every atom of every reactant fragment, reads its mapping number and searches
 * the products for the first atom with the same number. Each hit becomes one Mapping. Atoms that
 * are not property atoms, or whose number is 0, produce no pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
  class Mappings
  {

    #region Construction

    internal Mappings ()
    {
    }

    internal Mappings (Reaction Reaction)
    {
      Add (Reaction);
    }

    #endregion

    #region Adding

    /// <summary>
    /// Atoms that are not property atoms cannot carry a mapping number, so they report 0, the value
    /// treated as unmapped.
    /// </summary>
    private int MapNumber (AbstractAtomBaseData Object)
    {
      if (!(Object is AbstractPropAtomBaseData))
      {
        return 0;
      }
      return (Object as AbstractPropAtomBaseData).AtomAtomMappingNumber;
    }

    /// <summary>
    /// Returns the first match in product, fragment and atom order; later product atoms with the
    /// same number are ignored.
    /// </summary>
    private AbstractPropAtomBaseData FindProduct (Reaction Reaction, int MapNo)
    {
      foreach (Structure S in Reaction.Products)
      {
        foreach (FragmentData FD in S)
        {
          foreach (AbstractAtomBaseData ABD in FD.FragmentAtoms)
          {
            int N = MapNumber (ABD);
            if (N == MapNo)
            {
              return (AbstractPropAtomBaseData)ABD;
            }
          }
        }
      }
      return null;
    }

    private AbstractPropAtomBaseData FindProduct (Reaction Reaction, AbstractAtomBaseData ReactantItem)
    {
      int MapNo = MapNumber (ReactantItem);
      // Skipping 0 keeps an unmapped reactant atom from pairing with the first unmapped product
      // atom.
      if (MapNo == 0) { return null; }
      return FindProduct (Reaction, MapNo);
    }

    internal void Add (Reaction Reaction)
    {
      foreach (Structure S in Reaction.Reactants)
      {
        foreach (FragmentData FD in S)
        {
          foreach (AbstractAtomBaseData ABD in FD.FragmentAtoms)
          {
            AbstractPropAtomBaseData PAD = FindProduct (Reaction, ABD);
            if (PAD != null)
            {
              // The cast holds because a nonzero map number is only returned for property atoms.
              // Example: a reactant atom numbered 3 and a product atom numbered 3 give one pair.
              AbstractPropAtomBaseData RPAD = (AbstractPropAtomBaseData)ABD;
              Mapping M = new Mapping (RPAD, PAD);
              _List.Add (M);
            }
          }
        }
      }
    }

    #endregion

    #region Defered properties

    internal int Count
    {
      get
      {
        return _List.Count;
      }
    }

    #endregion

    #region IEnumerable implementation

    public IEnumerator GetEnumerator ()
    {
      return _List.GetEnumerator ();
    }

    #endregion

    #region Fields

    private List<Mapping> _List = new List<Mapping> ();

    #endregion

  }
}
