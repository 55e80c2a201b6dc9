/*
 * Ordered list of Structure objects that make up one side of a reaction. Insert puts a new
 * structure at the front and Add puts one at the end. Both wrap a container and its plus in a new
 * Structure and reject null or reaction containers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
  class Structures : IEnumerable
  {

    #region Construction

    internal Structures ()
    {
    }

    internal Structures (ObjectDataContainer Container)
    {
      Add (Container, null);
    }

    internal Structures (ObjectDataContainer Container, PlusData Plus)
    {
      Add (Container, Plus);
    }

    #endregion

    #region Adding & Removing

    internal void Insert (ObjectDataContainer Container)
    {
      Insert (Container, null);
    }

    /// <summary>
    /// Reaction building inserts reactant structures here one at a time, so the first one created
    /// ends up last in the list.
    /// </summary>
    internal void Insert (ObjectDataContainer Container, PlusData Plus)
    {
      if (Container == null)
      {
        throw new ArgumentNullException ("Container may not be null");
      }

      if (Container.IsReaction)
      {
        throw new Exception ("Reaction not allowed");
      }

      Structure S = new Structure (Container, Plus);
      _List.Insert (0, S);
    }

    internal void Add (ObjectDataContainer Container)
    {
      Add (Container, null);
    }

    internal void Add (ObjectDataContainer Container, PlusData Plus)
    {
      if (Container == null)
      {
        throw new ArgumentNullException ("Container may not be null");
      }

      if (Container.IsReaction)
      {
        throw new Exception ("Reaction not allowed");
      }

      Structure S = new Structure (Container, Plus);
      _List.Add (S);
    }

    #endregion

    #region Defered logic

    /// <summary>
    /// True when any structure holds the item as one of its atoms or bonds.
    /// </summary>
    public bool Contains (AbstractObjectData Item)
    {
      foreach (Structure S in _List)
      {
        if (S.Contains (Item))
        {
          return true;
        }
      }
      return false;
    }

    #endregion

    #region IEnumerable implementation

    public IEnumerator GetEnumerator ()
    {
      return _List.GetEnumerator ();
    }

    #endregion

    #region Fields

    private List<Structure> _List = new List<Structure> ();

    #endregion

  }
}
