/*
 * Wraps an object container as an enumerable selection. The constructor wraps each contained
 * object in an ObjectDataItem and sorts those wrappers with a dependency-level comparer, so
 * enumeration yields the wrappers in that order. The container itself is kept for membership tests
 * and for handing out clones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Selections
{
  /// <summary>
  /// Description of Selection.
  /// </summary>
  public class Selection : IEnumerable
  {
    internal Selection(ObjectDataContainer selection)
    {
      if (selection == null)
      {
        throw new ArgumentNullException("Selection may not be null");
      }
      foreach (AbstractObjectData AObject in selection)
      {
        items.Add(new ObjectDataItem(AObject));
      }
      this.selection = selection;
      SortByDependency();
    }

    /// <summary>
    /// Returns true for an empty list or a completed sort, and false if the sort throws, so a
    /// failing comparer never escapes the constructor.
    /// </summary>
    private bool SortByDependency()
    {
      try
      {
        if (items.Count == 0)
        {
          return true;
        }
        // List.Sort is unstable, so items with equal dependency level can come out in any relative
        // order.
        items.Sort(0, items.Count, new ObjectDataItemDependencyLevelComparer());
        return true;
      }
      catch
      {
        return false;
      }
    }
    
    #region IEnumerable interface
    public IEnumerator GetEnumerator()
    {
      // Yields ObjectDataItem wrappers in sorted order, not the raw objects from the container.
      return items.GetEnumerator();
    }
    #endregion
    
    public ObjectDataContainer SelectionClone
    {
      get
      {
        // Callers get the result of Clone, so casting is required and the held container is not
        // handed out directly.
        return (ObjectDataContainer)(selection.Clone());
      }
    }

    public bool IsObjectInSelection(AbstractObjectData AObject)
    {
      if (AObject == null)
      {
        // A null argument returns false before Contains is reached.
        return false;
      }
      return selection.Contains(AObject);
    }

    private ObjectDataContainer selection;
    private List<ObjectDataItem> items = new List<ObjectDataItem>();
  }
}
