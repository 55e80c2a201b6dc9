using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

using bradeto.Lib.Controls.ChemEdit.Highlights;

using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.AtomTypingTool;

using bradeto.Lib.Controls.ChemEdit.Shapes;

using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools {
  /// <summary>
  /// Abstract implementation of a tool which highlights its current data object.
  /// </summary>
  internal abstract class AbstractHighlightingTool : AbstractListeningTool, IHighlightProvidingTool {
    
    /// <summary>
    /// Current data object.
    /// </summary>
    private AbstractObjectData highlightedObjectData = null;
    /// <summary>
    /// Secondary data object (for two object highlightings).
    /// </summary>
    private AbstractObjectData highlightedObjectData2 = null;

    /// <summary>
    /// Current highlight of the current object.
    /// </summary>
    private AbstractHighlight highlight = null;
    /// <summary>
    /// Current highlight of the secondary object.
    /// </summary>
    private AbstractHighlight highlight2 = null;


    /// <summary>
    /// Reference to the atom typing tool instance.
    /// </summary>    
    private AtomTypingTool.AtomTypingTool atomTypingTool = null;
    

    /// <summary>
    /// Creates an <see cref="AbstractHighlightingTool"/> instance.
    /// </summary>
    /// <param name="editor">Reference to the parent <see cref="Editor"/>.</param>
    protected AbstractHighlightingTool(IEditor editor)
      : base(editor) {

      // The constructor needs a non-null editor. Deactivate, ActiveSketchChanged and the key
      // handlers use atomTypingTool without checking for null.
      CreateAtomTypingTool(editor); // atom setting window may not be created lazy, since we may have to destroy it when VisualObjects are removed      
    }


    private void CreateAtomTypingTool(IEditor editor) {
      if (editor == null)
        throw new System.ArgumentNullException("Parent editor may not be null");

      atomTypingTool = new AtomTypingTool.AtomTypingTool(editor);
      // This is the sketch at construction time. ActiveSketchChanged keeps it in step afterwards.
      atomTypingTool.Sketch = Sketch;
      // The typing tool asks this tool which atoms to type; see GetAtomsForAtomTyping.
      atomTypingTool.GetAtomsForTyping += new GetAtomsForTypingEventHandler(atomTypingTool_GetAtomsForTyping);
    }

    private void ConfigurationChanged(object sender, EventArgs e) {
      atomTypingTool.ApplySettings();
    }


    #region Activate / Deactivate

    /// <summary>
    /// Activates the tool (if not already active).
    /// </summary>
    public override void Activate() {
      base.Activate();
      // The configuration subscription is made only if a sketch exists when the tool is activated.
      if (Sketch != null)
        Sketch.ConfigurationChanged += new EventHandler(ConfigurationChanged);
    }

    /// <summary>
    /// Deactivates the tool (if not already inactive).
    /// </summary>
    public override void Deactivate() {
      Highlight = null; // have to adjust (invalidate) highlight since it is hot (opengl)!!!
      Highlight2 = null; // have to adjust (invalidate) highlight since it is hot (opengl)!!!
      // This clears the list and recalculates at once, so the old permanent highlight areas are
      // invalidated and repainted away.
      RemoveAllPermanentHighlights();
      atomTypingTool.Deactivate();

      base.Deactivate();
    }

    public override void ActiveSketchChanged(Sketch oldSketch, Sketch newSketch) {
      Highlight = null; // have to adjust (invalidate) highlight since it is hot (opengl)!!!
      Highlight2 = null; // have to adjust (invalidate) highlight since it is hot (opengl)!!!
      // The permanent highlights refer to objects of the old sketch, so they are dropped before
      // the listeners are moved.
      RemoveAllPermanentHighlights();
      atomTypingTool.Sketch = Sketch;
      base.ActiveSketchChanged(oldSketch, newSketch);
    }
    #endregion

    #region Mouse Events

    /// <summary>
    /// Handles the mouse leave event.
    /// </summary>
    public override void MouseLeave() {
      Highlight = null; // reset highlight
      Highlight2 = null; // reset highlight
      CalculateAndUpdate(); // have to redraw since the last highlight has to disappear and we don't get a mouse enter event afterwards
      base.MouseLeave();
    }

    #endregion

    #region Temporary Highlight Handling

    /// <summary>
    /// Current data object.
    /// </summary>
    public AbstractObjectData Highlight {
      get {
        return highlightedObjectData;
      }
      // This only stores the object. The drawn highlight changes only at the next
      // CalculateTemporaryHighlight, which runs from PostSketchCalculate.
      set {
        highlightedObjectData = value;
      }
    }

    /// <summary>
    /// Secondary data object (for two object highlightings).
    /// </summary>
    public AbstractObjectData Highlight2 {
      get {
        return highlightedObjectData2;
      }
      set {
        highlightedObjectData2 = value;
      }
    }


    /// <summary>
    /// Calculates the temporary highlight data based on the current edit position.
    /// </summary>
    private void CalculateTemporaryHighlight() {
      // The old area is invalidated first so it is repainted even if the object moved or
      // disappeared.
      if (highlight != null) {
        Editor.Invalidate(highlight.InvalidateRectangle);
      }
      AbstractVisualObject visualObject = null;
      if (highlightedObjectData != null) {
        visualObject = Sketch.GetVisualObjectOf(highlightedObjectData);
        if (visualObject != null) {
          IEdgeShaped hs = visualObject.HighlightShape;
          // The shape is widened by HighlightGap so the outline sits around the object instead of
          // on it.
          hs.Inflate(Editor.EditConfiguration.HighlightGap);
          highlight = new StandardHighlight(Editor, hs);
          Editor.Invalidate(highlight.InvalidateRectangle);
        }
      }
      // There is no highlight when no object is set or the object has no visual object in the
      // sketch.
      if (visualObject == null) {
        highlight = null; // remove highlight
      }

      if (highlight2 != null) {
        Editor.Invalidate(highlight2.InvalidateRectangle);
      }
      // Reset so the check below reflects only the secondary object.
      visualObject = null;
      if (highlightedObjectData2 != null) {
        visualObject = Sketch.GetVisualObjectOf(highlightedObjectData2);
        if (visualObject != null) {
          IEdgeShaped hs = visualObject.HighlightShape;
          hs.Inflate(Editor.EditConfiguration.HighlightGap);
          highlight2 = new StandardHighlight(Editor, hs);
          Editor.Invalidate(highlight2.InvalidateRectangle);
        }
      }
      if (visualObject == null) {
        highlight2 = null; // remove highlight
      }
    }

    /// <summary>
    /// Draws the highlight (if the provided graphics is not <c>null</c>).
    /// </summary>
    /// <param name="g">Reference to a <see cref="Graphics"/> object.</param>
    private void DrawTemporaryHighlight(Graphics g) {
      if (highlight != null) {
        highlight.Draw(g);
      }
      if (highlight2 != null) {
        highlight2.Draw(g);
      }
    }

    #endregion

    #region Permanent Highlight Handling

    /// <summary>
    /// Objects requested for permanent highlighting. They hold no duplicates, and
    /// permanentHighlights is rebuilt from them.
    /// </summary>
    private List<AbstractObjectData> permanentHighlightedObjectData = new List<AbstractObjectData>();

    private List<AbstractHighlight> permanentHighlights = new List<AbstractHighlight>();

    /// <summary>
    /// Add a permanent highlight to the specified <see cref="AbstractObjectData"/> instance.
    /// </summary>
    /// <param name="objectData">Reference to an <see cref="AbstractObjectData"/> object.</param>
    protected internal void AddPermanentHighlight(AbstractObjectData objectData) {
      // Adding does not recalculate. The highlight appears at the next PostSketchCalculate.
      if (!permanentHighlightedObjectData.Contains(objectData)) {
        permanentHighlightedObjectData.Add(objectData);
      }
    }

    /// <summary>
    /// Removes a permanent highlight from the specified <see cref="AbstractObjectData"/> instance.
    /// </summary>
    /// <param name="objectData">Reference to an <see cref="AbstractObjectData"/> object.</param>
    protected internal void RemovePermanentHighlight(AbstractObjectData objectData) {
      // Removing an absent object does nothing. The display updates at the next recalculation.
      permanentHighlightedObjectData.Remove(objectData);
    }

    /// <summary>
    /// Removes all permanent highlights.
    /// </summary>
    protected internal void RemoveAllPermanentHighlights() {
      permanentHighlightedObjectData.Clear();
      CalculatePermanentHighlights();
    }


    /// <summary>
    /// List of permanent highlights.
    /// </summary>
    public List<AbstractHighlight> PermanentHighlights {
      // Returns the live list. It is cleared and refilled in place on every recalculation.
      get {
        return permanentHighlights;
      }
    }


    /// <summary>
    /// Calculates the permanent highlights.
    /// </summary>    
    private void CalculatePermanentHighlights() {
      // Every entry must be a StandardHighlight, because this loop casts to it. Overrides of
      // CreateHighlightInstance must keep that.
      foreach (StandardHighlight hl in permanentHighlights) {
        Editor.Invalidate(hl.InvalidateRectangle);
      }
      permanentHighlights.Clear();

      AbstractVisualObject visualObject;
      IEdgeShaped hs;
      AbstractHighlight newHl;

      // An object without a visual object stays requested but gets no highlight this round.
      foreach (AbstractObjectData objectData in permanentHighlightedObjectData) {
        visualObject = Sketch.GetVisualObjectOf(objectData);
        if (visualObject != null) {
          hs = visualObject.HighlightShape;
          hs.Inflate(Editor.EditConfiguration.HighlightGap);
          newHl = CreateHighlightInstance(objectData, hs);
          // An override may return null to suppress a highlight.
          if (newHl != null) {
            Editor.Invalidate(newHl.InvalidateRectangle);
            permanentHighlights.Add(newHl);
          }
        }
      }
    }



    /// <summary>
    /// Creates a new instance of an <see cref="AbstractHighlight"/> object based on the object data.
    /// </summary>
    /// <param name="ObjectData">Reference to an object data instance.</param>
    /// <param name="HighlightShape">Shape of the highlight.</param>
    /// <returns>
    /// A <see cref="AbstractHighlight"/> instance or <c>null</c> if the object data is <c>null</c>.
    /// </returns>
    protected virtual AbstractHighlight CreateHighlightInstance(AbstractObjectData ObjectData, IEdgeShaped HighlightShape) {
      if (ObjectData == null)
        return null;

      return new StandardHighlight(Editor, HighlightShape, ObjectData);
    }

    /// <summary>
    /// Draws the permanent highlights to the supplied graphics.
    /// </summary>
    /// <param name="g">The supplied graphics.</param>
    protected virtual void DrawPermanentHighlights(Graphics g) {
      foreach (AbstractHighlight hl in permanentHighlights) {
        hl.Draw(g);
      }
    }
    #endregion

    #region PostSketchCalculate / Draw
    /// <summary>
    /// Moves any highlight for the given operation.
    /// </summary>
    public override void PostSketchCalculate() {
      // The base calculation runs first, then the temporary highlights, then the permanent ones.
      base.PostSketchCalculate();
      CalculateTemporaryHighlight();
      CalculatePermanentHighlights();
    }

    /// <summary>
    /// Renders the post sketch visual representation.
    /// </summary>
    public override void PostSketchDraw(Graphics drawGraphics, Shapes.Rectangle clipRectangle) {
      // Permanent highlights are drawn after the temporary ones, so they paint over them.
      base.PostSketchDraw(drawGraphics, clipRectangle);
      DrawTemporaryHighlight(drawGraphics);
      DrawPermanentHighlights(drawGraphics);
    }
    #endregion    

    #region Listen to ObjectDataContainer

    /// <summary>
    /// Enables the tool to listen to the ObjectDataList of the active sketch.
    /// </summary>
    /// <param name="sender">Reference to the <see cref="ObjectDataContainer"/> object.</param>
    /// <param name="e">Event specific data.</param>    
    protected override void ObjectDataRemoved(object sender, ObjectDataEventArgs e) {
      base.ObjectDataRemoved(sender, e);
      // This clears references to removed objects, so Delete and atom typing never act on them.
      if (Highlight == e.ObjectData)
        Highlight = null;
      if (Highlight2 == e.ObjectData)
        Highlight2 = null;

      permanentHighlightedObjectData.Remove(e.ObjectData);
    }

    /// <summary>
    /// Enables the tool to listen to the ObjectDataList of the active sketch.
    /// </summary>
    /// <param name="sender">Reference to the <see cref="ObjectDataContainer"/> object.</param>
    /// <param name="e">Event specific data.</param>    
    protected override void ObjectDataReplaced(object sender, ObjectDataReplacedEventArgs e) {
      base.ObjectDataReplaced(sender, e);
      if (Highlight == e.OldReference)
        Highlight = e.NewReference;
      if (Highlight2 == e.OldReference)
        Highlight2 = e.NewReference;
      // The new reference goes to the end of the list, so list order can change.
      if (permanentHighlightedObjectData.Contains(e.OldReference)) {
        permanentHighlightedObjectData.Remove(e.OldReference);
        permanentHighlightedObjectData.Add(e.NewReference);
      }
    }
    #endregion

    #region Keyboard Handling    
    /// <summary>
    /// Determines whether the key is wanted or not.
    /// </summary>
    /// <param name="Key">The key to check.</param>    
    /// <param name="Modifiers">The modifier keys.</param>    
    public override bool WantsKey(Keys Key, Keys Modifiers) {
      if (base.WantsKey(Key, Modifiers))
        return true;

      if (Sketch == null)
        return false;

      switch (Key) {
      case Keys.Delete:
        // Delete is claimed only for a primary highlight, and not while the typing tool is
        // editing. A lone secondary highlight does not claim it.
        return (Highlight != null) && !AtomTypingTool.IsInEditMode;
      default:
        if (AtomTypingTool.WantsKey(Key, Modifiers))
          return true;
        break;
      }
      return false;
    }

    /// <summary>
    /// Processes a key down event.
    /// </summary>
    /// <param name="e">KeyEventArgs.</param>
    public override void KeyDown(KeyEventArgs e) {
      base.KeyDown(e);

      switch (e.KeyCode) {
      case Keys.Delete:
        Delete();
        break;
      }
      // The typing tool sees every key, Delete included.
      AtomTypingTool.KeyDown(e);
    }

    /// <summary>
    /// Each highlighted object is deleted in its own undoable action. The highlight is cleared
    /// before the action runs.
    /// </summary>
    private void Delete() {
      if (Sketch == null) {
        return;
      }

      if (Highlight != null) {
        IAction operation = new DeleteObjectDataAction(Sketch, Highlight);
        Highlight = null;
        PerformUndoableUserAction(operation);
        CalculateAndUpdate();
      }
      // If the first deletion raised a removal event for this object, ObjectDataRemoved has
      // already cleared it, and this step is skipped.
      if (Highlight2 != null) {
        IAction operation = new DeleteObjectDataAction(Sketch, Highlight2);
        Highlight2 = null;
        PerformUndoableUserAction(operation);
        CalculateAndUpdate();
      }
    }
    #endregion

    internal AtomTypingTool.AtomTypingTool AtomTypingTool {
      get {
        return atomTypingTool;
      }
    }

    private void atomTypingTool_GetAtomsForTyping(object sender, GetAtomsForTypingEventArgs e) {
      GetAtomsForAtomTyping(e.AtomsForTyping);
      e.Handled = true;
    }

    /// <summary>
    /// Only the primary highlight is added if it is an atom. The secondary is added only when the
    /// list is still empty, including a list passed in non-empty.
    /// </summary>
    protected virtual void GetAtomsForAtomTyping(List<AbstractAtomBaseData> AtomList) {
      if (AtomList == null)
        throw new ArgumentNullException("Atom list may not be null");

      if ((Highlight != null) && (Highlight is AbstractAtomBaseData)) {
        AtomList.Add((AbstractAtomBaseData)Highlight);
      }
      if ((AtomList.Count == 0) && (Highlight2 != null) && (Highlight2 is AbstractAtomBaseData)) {
        AtomList.Add((AbstractAtomBaseData)Highlight2);
      }
    }
  }
}
