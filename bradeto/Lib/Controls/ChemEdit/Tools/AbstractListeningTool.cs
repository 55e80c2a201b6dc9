using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

using bradeto.Lib.Controls.ChemEdit.Highlights;

using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.AtomTypingTool;

using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools {
  /// <summary>
  /// Abstract implementation of a tool which listens to the object data container of the active sketch.
  /// </summary>
  internal abstract class AbstractListeningTool : AbstractTool {

    /// <summary>
    /// Creates an <see cref="AbstractListeningTool"/> instance.
    /// </summary>
    /// <param name="editor">Reference to the parent <see cref="Editor"/>.</param>
    protected AbstractListeningTool(IEditor editor)
      : base(editor) {
    }

    /// <summary>
    /// This method is called whenever the <code>Editor.ActiveSketch</code> property changed.
    /// </summary>    
    public override void ActiveSketchChanged(Sketch oldSketch, Sketch newSketch) {
      // The base runs first, then the listeners follow the sketch change.
      base.ActiveSketchChanged(oldSketch, newSketch);

      // An inactive tool is not registered. It registers on the current sketch when it is
      // activated.
      if (IsActive) {
        UnregisterAsListener(oldSketch);
        RegisterAsListener(newSketch);
      }
    }

    #region Activation / Deactivation

    /// <summary>
    /// Activates the tool (if not already active).
    /// </summary>
    public override void Activate() {
      base.Activate();
      // Registration happens after base activation. Deactivate undoes it in reverse order.
      RegisterAsListener(Sketch);
    }

    /// <summary>
    /// Deactivates the tool (if not already inactive).
    /// </summary>
    public override void Deactivate() {
      // Unregister before base deactivation, mirroring Activate.
      UnregisterAsListener(Sketch);
      base.Deactivate();
    }

    /// <summary>
    /// Registers the tool as a listener on the <see cref="ObjectDataContainer"/> of the <paramref name="sketch"/>.
    /// </summary>
    /// <param name="sketch">Reference to a <see cref="Sketch"/> instance.</param>
    private void RegisterAsListener(Sketch sketch) {
      // With no sketch, nothing is registered. The matching unregister is a no-op too.
      if (sketch == null)
        return;

      // Each call adds another subscription. Registering twice without unregistering delivers
      // every event twice.
      sketch.MainDataObjectContainer.ObjectDataAdded += new ObjectDataAddedEventHandler(ObjectDataAdded);
      sketch.MainDataObjectContainer.ObjectDataRemoved += new ObjectDataRemovedEventHandler(ObjectDataRemoved);
      sketch.MainDataObjectContainer.ObjectDataReplaced += new ObjectDataReplacedEventHandler(ObjectDataReplaced);
    }

    /// <summary>
    /// Unregisters the tool as a listener on the <see cref="ObjectDataContainer"/> of the <paramref name="sketch"/>.
    /// </summary>
    /// <param name="sketch">Reference to a <see cref="Sketch"/> instance.</param>
    private void UnregisterAsListener(Sketch sketch) {
      if (sketch == null)
        return;

      // A new delegate removes the earlier one because delegates compare equal by target and
      // method. Removing one that is not subscribed does nothing.
      sketch.MainDataObjectContainer.ObjectDataAdded -= new ObjectDataAddedEventHandler(ObjectDataAdded);
      sketch.MainDataObjectContainer.ObjectDataRemoved -= new ObjectDataRemovedEventHandler(ObjectDataRemoved);
      sketch.MainDataObjectContainer.ObjectDataReplaced -= new ObjectDataReplacedEventHandler(ObjectDataReplaced);
    }

    #endregion

    #region Listen to ObjectDataContainer

    /// <summary>
    /// Virtual method that is capable of handling new object data in the active sketch.
    /// </summary>
    /// <remarks>
    /// Enables subclasses to listen to the ObjectDataList of the active sketch.
    /// </remarks>
    /// <param name="sender">Reference to the <see cref="ObjectDataContainer"/> object.</param>
    /// <param name="e">Event specific data.</param>
    protected virtual void ObjectDataAdded(object sender, ObjectDataEventArgs e) {
    }

    /// <summary>
    /// Virtual method that is capable of handling the removal of object data in the active sketch.
    /// </summary>
    /// <remarks>
    /// Enables subclasses to listen to the ObjectDataList of the active sketch.
    /// </remarks>
    /// <param name="sender">Reference to the <see cref="ObjectDataContainer"/> object.</param>
    /// <param name="e">Event specific data.</param>    
    protected virtual void ObjectDataRemoved(object sender, ObjectDataEventArgs e) {
    }

    /// <summary>
    /// Virtual method that is capable of handling the replacement of object data in the active sketch.
    /// </summary>
    /// <remarks>
    /// Enables subclasses to listen to the ObjectDataList of the active sketch.
    /// </remarks>
    /// <param name="sender">Reference to the <see cref="ObjectDataContainer"/> object.</param>
    /// <param name="e">Event specific data.</param>    
    protected virtual void ObjectDataReplaced(object sender, ObjectDataReplacedEventArgs e) {
    }

    #endregion
  }
}
