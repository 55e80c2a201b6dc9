using System;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData
{
  public delegate void ObjectDataReferenceChangedEventHandler(object sender, ObjectDataReferenceChangedEventArgs e);

  /// <summary>
  /// Contains data for the ObjectDataReferenceChanged-Events
  /// </summary>
  public class ObjectDataReferenceChangedEventArgs : EventArgs
  {
    // references to the old and new objectdata objects
    private AbstractObjectData oldReference;
    private AbstractObjectData newReference;

    /// <summary>
    /// Internal, so only code in this assembly raises these events. Neither reference is checked
    /// for null; both are stored exactly as given.
    /// </summary>
    internal ObjectDataReferenceChangedEventArgs(AbstractObjectData oldReference, AbstractObjectData newReference)
    {
      this.oldReference = oldReference;
      this.newReference = newReference;
    }

    /// <summary>
    /// Gets a reference to the old data.
    /// </summary>
    public AbstractObjectData OldReference
    {
      get { return oldReference; }
    }

    /// <summary>
    /// Gets a reference to the new data.
    /// </summary>
    public AbstractObjectData NewReference
    {
      get { return newReference; }
    }
  }
}
