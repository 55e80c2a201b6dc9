/*
 * Groups the fragments of one reactant or product together with its associated plus sign, and
 * derives a molecular formula from them. Add keeps only fragments that have atoms, sorts them and
 * records the container in Brackets, whose atom and fragment counts later scale the formula.
 * GetFormula rebuilds a container from the kept fragments and asks GetFormulaForFragment for each
 * fragment's string and multiplier. It then merges identical fragment strings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
  class Structure : IEnumerable
  {

    #region Construction

    internal Structure ()
    {
    }

    internal Structure (ObjectDataContainer Container)
    {
      Add (Container, null);
    }

    internal Structure (ObjectDataContainer Container, PlusData Plus)
    {
      Add (Container, Plus);
    }

    #endregion

    #region Adding & Removing

    internal void Add (ObjectDataContainer Container, PlusData Plus)
    {
      if (Container == null)
      {
        throw new ArgumentNullException ("Container may not be null");
      }

      // Fragments are created on demand when the container has none yet.
      if (Container.Fragments.Count == 0)
      {
        Container.InitializeFragments ();
      }

      // The plus is stored before the reaction check, and a later Add replaces it.
      _StructurePlus = Plus;

      if (Container.IsReaction)
      {
        throw new Exception ("Reaction not allowed");
      }

      List<AbstractAtomBaseData> L;
      foreach (FragmentData FD in Container.Fragments)
      {
        L = FD.FragmentAtoms;
        // Fragments with a null or empty atom list are left out, so they never reach formulas or
        // Contains.
        if ((L != null) && (L.Count > 0))
        {
          _List.Add (FD);
        }
      }

      FragmentDataComparer FDC = new FragmentDataComparer ();
      // The whole list is re-sorted after each Add, so fragments from several containers are
      // ordered together by the comparer.
      _List.Sort (FDC);

      _Brackets.Add (Container);
    }

    #endregion

    #region IEnumerable implementation

    public IEnumerator GetEnumerator ()
    {
      return _List.GetEnumerator ();
    }

    #endregion

    #region Defered logic

    /// <summary>
    /// Builds a fresh container on each access, holding the kept fragments with their atoms and
    /// bonds.
    /// </summary>
    public ObjectDataContainer Container
    {
      get
      {
        ObjectDataContainer Container = new ObjectDataContainer ();
        foreach (FragmentData FD in _List)
        {
          Container.Add (FD);
          foreach (AbstractAtomBaseData ABD in FD.FragmentAtoms)
          {
            Container.Add (ABD);
          }
          foreach (BondData BD in FD.FragmentBonds)
          {
            Container.Add (BD);
          }
        }
        return Container;
      }
    }

    public Brackets Brackets
    {
      get
      {
        return _Brackets;
      }
    }

    public PlusData Plus
    {
      get
      {
        return _StructurePlus;
      }
    }

    /// <summary>
    /// Only atoms and bonds can match; any other object type returns false.
    /// </summary>
    public bool Contains (AbstractObjectData Item)
    {
      if (Item == null) { return false; }
      foreach (FragmentData FD in _List)
      {
        switch (Item.MainObjectType)
        {
          case MainObjectTypes.Atom:
            if (FD.FragmentAtoms.Contains ((AbstractAtomBaseData)Item)) { return true; }
            break;
          case MainObjectTypes.Bond:
            if (FD.FragmentBonds.Contains ((BondData)Item)) { return true; }
            break;
        }
      }
      return false;
    }

    #endregion

    #region Formula

    private const string NONPSE_FLAG = "ZZZ";

    /// <summary>
    /// Identical fragment formulas are merged and their counts summed. The merged entries are then
    /// joined with *, and a count above 1 is written in front. Example: two separate fragments that
    /// each give H2O with count 1 yield 2H2O.
    /// </summary>
    public string GetFormula ()
    {
      string Formula = string.Empty;
      Dictionary<string, int> FormulaMap = new Dictionary<string, int> ();

      int FragmentCount;
      string FormulaElement;
      foreach (FragmentData FD in Container.Fragments)
      {
        FragmentCount = 1;
        FormulaElement = GetFormulaForFragment (FD, out FragmentCount);
        if (!string.IsNullOrEmpty (FormulaElement))
        {
          if (FormulaMap.ContainsKey (FormulaElement))
          {
            FormulaMap[FormulaElement] = FormulaMap[FormulaElement] + FragmentCount;
          }
          else
          {
            FormulaMap.Add (FormulaElement, FragmentCount);
          }
        }
      }

      int n;
      foreach (string s in FormulaMap.Keys)
      {
        if (!string.IsNullOrEmpty (Formula))
        {
          Formula += "*";
        }
        n = FormulaMap[s];
        if (n > 1)
        {
          Formula += n.ToString ();
        }
        Formula += s;
      }
      return Formula;
    }

    private string GetFormulaForFragment (FragmentData Fragment, out int FragmentCount)
    {
      FragmentCount = 1;

      if (Fragment.FragmentAtoms.Count == 0)
      {
        return string.Empty;
      }

      string Formula = string.Empty;
      SortedDictionary<string, int> AtomMap = new SortedDictionary<string, int> ();
      // H, D and T are seeded at zero so the hydrogen sums below can add to them without key
      // checks.
      AtomMap.Add ("H", 0);
      AtomMap.Add ("D", 0);
      AtomMap.Add ("T", 0);

      // The fragment multiplier comes from the brackets enclosing the first atom.
      FragmentCount = _Brackets.GetAtomFragmentCount (Fragment.FragmentAtoms[0]);

      string AtomSymbol;
      int HydrogenTotal;
      int LocalHydrogenTotal;
      int LocalDeuteriumTotal;
      int LocalTritiumTotal;
      int AtomCount;

      foreach (AbstractAtomBaseData ABD in Fragment.FragmentAtoms)
      {
        AtomSymbol = string.Empty;
        HydrogenTotal = 0;
        LocalHydrogenTotal = 0;
        LocalDeuteriumTotal = 0;
        LocalTritiumTotal = 0;

        if (ABD is PSEAtomData)
        {
          PSEAtomData PAD = (PSEAtomData)ABD;
          AtomSymbol = PAD.Atom.AtomSymbol;
          HydrogenTotal = PAD.HydrogenCount;
          LocalHydrogenTotal = PAD.LocalHydrogenCount.LocalHydrogenCount;
          LocalDeuteriumTotal = PAD.LocalHydrogenCount.LocalDeuteriumCount;
          LocalTritiumTotal = PAD.LocalHydrogenCount.LocalTritiumCount;
        }
        else if (ABD is NonPSEAtomData)
        {
          NonPSEAtomData NPSEAD = (NonPSEAtomData)ABD;
          AtomSymbol = NPSEAD.AtomSymbol;
          // Non-element symbols count only when PSE marks them as special. The flag prefix keeps
          // them apart from element keys and is stripped on output.
          if (PSE.IsSpecialSymbol (AtomSymbol))
          {
            AtomSymbol = NONPSE_FLAG + AtomSymbol;
          }
          else
          {
            continue;
          }
        }
        else
        {
          // Atoms of any other kind, such as lone pairs, are left out of the formula.
          continue;
        }

        // Bracket repetition multiplies both the atom itself and each of its hydrogen counts.
        AtomCount = _Brackets.GetAtomCount (ABD);

        HydrogenTotal = HydrogenTotal * AtomCount;
        LocalHydrogenTotal = LocalHydrogenTotal * AtomCount;
        LocalDeuteriumTotal = LocalDeuteriumTotal * AtomCount;
        LocalTritiumTotal = LocalTritiumTotal * AtomCount;

        if (AtomMap.ContainsKey (AtomSymbol))
        {
          AtomMap[AtomSymbol] = AtomMap[AtomSymbol] + AtomCount;
        }
        else
        {
          AtomMap.Add (AtomSymbol, AtomCount);
        }

        // Deuterium and tritium are taken out of the total hydrogen count, and the larger of the
        // remainder and the local hydrogen count is added as H. Example: HydrogenCount 3 with one
        // local D adds 2 H and 1 D.
        HydrogenTotal -= (LocalDeuteriumTotal + LocalTritiumTotal);
        LocalHydrogenTotal = Math.Max (LocalHydrogenTotal, HydrogenTotal);
        AtomMap["H"] = AtomMap["H"] + LocalHydrogenTotal;
        AtomMap["D"] = AtomMap["D"] + LocalDeuteriumTotal;
        AtomMap["T"] = AtomMap["T"] + LocalTritiumTotal;
      }

      // C, H, D and T come first in that order; the remaining symbols follow in the sorted
      // dictionary's key order.
      Formula += GetFormulaMoleculeSpecialAtom ("C", AtomMap);
      Formula += GetFormulaMoleculeSpecialAtom ("H", AtomMap);
      Formula += GetFormulaMoleculeSpecialAtom ("D", AtomMap);
      Formula += GetFormulaMoleculeSpecialAtom ("T", AtomMap);

      foreach (string s in AtomMap.Keys)
      {
        if (!s.Equals ("C")
        && !s.Equals ("H")
        && !s.Equals ("D")
        && !s.Equals ("T"))
        {
          Formula += GetFormulaMoleculeSpecialAtom (s, AtomMap);
        }
      }
      return Formula;
    }

    /// <summary>
    /// Writes the symbol followed by its count when the count exceeds 1, and writes nothing when
    /// the symbol is missing or its count is 0 or less. Example: C with 6 gives C6, and O with 1
    /// gives O.
    /// </summary>
    private string GetFormulaMoleculeSpecialAtom (string AtomSymbol, SortedDictionary<string, int> AtomMap)
    {
      if (string.IsNullOrEmpty (AtomSymbol) || (AtomMap == null))
      {
        return string.Empty;
      }
      if (!AtomMap.ContainsKey (AtomSymbol))
      {
        return string.Empty;
      }
      int Number = -1;
      if (!AtomMap.TryGetValue (AtomSymbol, out Number))
      {
        return string.Empty;
      }
      if (Number <= 0)
      {
        return string.Empty;
      }
      string Symbol = string.Empty;
      if (Number > 0)
      {
        Symbol += AtomSymbol;
        if (Number > 1)
        {
          Symbol += Number.ToString ();
        }
      }
      // Only a leading flag is removed, which restores the plain non-element symbol.
      if (Symbol.IndexOf (NONPSE_FLAG) == 0)
      {
        Symbol = Symbol.Remove (0, NONPSE_FLAG.Length);
      }
      return Symbol;
    }

    #endregion

    #region Fields

    private List<FragmentData> _List = new List<FragmentData> ();

    /// <summary>
    /// Records each added container; its counts supply the multipliers used by the formula methods.
    /// </summary>
    private Brackets _Brackets = new Brackets ();

    private PlusData _StructurePlus = null;

    #endregion

  }
}
