/*
 * Holds the reactions found in drawings and answers which reaction an atom or bond belongs to and
 * what role it plays there. Add validates a container and builds one Reaction from it. The lookup
 * methods search the list in insertion order and take the first reaction that contains the item.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
  class Reactions : IEnumerable
  {
    /// <summary>
    /// Reaction component role
    /// </summary>
    public enum Roles
    {
      /// <summary>
      /// Role unknown
      /// </summary>
      Unknown,
      /// <summary>
      /// Reactant
      /// </summary>
      Reactant,
      /// <summary>
      /// Product
      /// </summary>
      Product
    }

    #region Construction

    internal Reactions ()
    {
    }

    internal Reactions (ObjectDataContainer Container)
    {
      Add (Container);
    }

    #endregion

    #region Adding & Removing

    /// <summary>
    /// These checks fail before any Reaction is built, so a rejected container adds nothing to the
    /// list.
    /// </summary>
    internal void Add (ObjectDataContainer Container)
    {
      if (Container == null)
      {
        throw new ArgumentNullException ("Container may not be null");
      }

      if (!Container.IsReaction)
      {
        throw new InvalidReactionException ("INVRXN", "Chemistry is not a valid reaction");
      }

      Reaction R = new Reaction (Container);
      _List.Add (R);
    }

    #endregion

    #region Defered logic

    public bool Contains (AbstractObjectData Item)
    {
      foreach (Reaction R in _List)
      {
        if (R.Contains (Item))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns false when either item lies in no reaction; otherwise it compares the two
    /// first-matching reactions by reference.
    /// </summary>
    public bool IsInSameReaction (AbstractObjectData Item1, AbstractObjectData Item2)
    {
      Reaction R1 = FindReaction (Item1);
      if (R1 == null) { return false; }
      Reaction R2 = FindReaction (Item2);
      if (R2 == null) { return false; }
      return (R1 == R2);
    }

    public Reaction FindReaction (AbstractObjectData Item)
    {
      foreach (Reaction R in _List)
      {
        if (R.Contains (Item))
        {
          return R;
        }
      }
      return null;
    }

    /// <summary>
    /// Unknown covers both items outside every reaction and items that a reaction holds in neither
    /// of its lists.
    /// </summary>
    public Roles FindRole (AbstractObjectData Item)
    {
      Reaction R = FindReaction (Item);
      if (R == null)
      {
        return Roles.Unknown;
      }
      return R.FindRole (Item);
    }

    public Reaction this[int Index]
    {
      get
      {
        // Out-of-range indices return null instead of throwing.
        if ((Index < 0) || (Index >= _List.Count))
        {
          return null;
        }
        return _List[Index];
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

    private List<Reaction> _List = new List<Reaction> ();

    #endregion

  }
}
