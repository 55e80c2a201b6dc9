/*
 * Places a clone of the current template in the sketch without bonding it to existing atoms.
 * MouseDown records the press point and creates a fresh merge previewer; these must exist before
 * drag and up use them. Each drag step removes the previous preview placement and, once the
 * pointer has moved far enough, places a new copy rotated toward the pointer and recomputes merge
 * pairs. MouseUp removes the preview, places the final copy, merges overlapping atoms and hands
 * all actions to the editor together. Cancelling removes the preview and clears the merge
 * highlights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Utils;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Point = System.Drawing.Point;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool
{
  internal class AddUnconnectedTemplateToolState : AbstractTemplateToolState
  {
    internal AddUnconnectedTemplateToolState(TemplateTool templateTool) : base(templateTool) {}
    public override void MouseDown(MouseEventArgs e, PointF lp)
    {
      base.MouseDown(e, lp);
      // A new previewer over the sketch's main container is built for every press, so pairs from
      // an earlier gesture are not carried over.
      atomMergingPreviewer = new GlobalAtomMergingPreviewer(TemplateTool.Editor, TemplateTool.Sketch.MainDataObjectContainer, 2f);
      start = lp; // set the start for here
    }

    public override void MouseDrag(MouseEventArgs e, PointF lp)
    {
      base.MouseDrag(e, lp);
      if (OperationCanceled) return;
      // Runs before every placement, so successive drag steps replace the preview instead of
      // stacking copies.
      UndoLast();
      if (MovedFarEnough(new Point(e.X, e.Y)))
      {
        // The angle from the press point to the current pointer turns the template around the
        // press point.
        float rotation = GetRotation(start, lp);
        IEnumerable<IAction> enumAction = AddUnconnected(start, rotation, true);
        // The preview goes onto the undo list and lastUndoable is set, which lets the next step's
        // UndoLast remove it.
        TemplateTool.Editor.AddUndoActions(enumAction);
        atomMergingPreviewer.SetMergePairs();
        lastUndoable = true;
      }
      // Also runs when nothing was placed, so the view refreshes after the undo above.
      TemplateTool.CalculateAndUpdate();
    }

    public override void MouseUp(MouseEventArgs e, PointF lp)
    {
      base.MouseUp(e, lp);
      // A cancelled gesture only clears the flag; CancelOperation has already removed the preview.
      if (OperationCanceled)
      {
        ResetCanceledFlag();
        return;
      }
      UndoLast();
      // For a plain click the rotation stays 0 and no centroid correction is added, so the
      // template keeps its stored orientation at the press point.
      float rotation = 0;
      bool useRotation = false;
      if (MovedFarEnough(new Point(e.X, e.Y)))
      {
        rotation = GetRotation(start, lp);
        useRotation = true;
      }
      // The placement actions are pushed first and the merge actions on top; FlatUndoStack turns
      // the stack into the single sequence passed to the editor.
      Stack<IEnumerable<IAction>> unconnectedActions = new Stack<IEnumerable<IAction>>();
      unconnectedActions.Push(AddUnconnected(start, rotation, useRotation));
      atomMergingPreviewer.SetMergePairs();
      List<AtomMergePair> pairs = atomMergingPreviewer.AtomMergePairs;
      if (pairs.Count > 0)
      {
        IAction mergeAtomsAction = new MergeAtomsAction(TemplateTool.Sketch, pairs);
        unconnectedActions.Push(mergeAtomsAction.Do());
      }
      atomMergingPreviewer.Clear();
      TemplateTool.Editor.AddUndoActions(TemplateTool.FlatUndoStack(unconnectedActions));
      TemplateTool.Editor.FireUserActionPerformedEvent();
      TemplateTool.CalculateAndUpdate();
      TemplateTool.FireToolEvent(ToolEventTypes.TemplateAdded, null);
    }

    /// <summary>
    /// Works on a clone so the tool's template stays unchanged. The anchor is the first hot-spot
    /// atom, else the top-left atom. The transform moves the anchor to the origin, rotates, then
    /// moves it to p. With the anchor at (10,5), p = (100,50) and rotation 0, the shifts (-10,-5)
    /// and (+100,+50) land the anchor exactly on p.
    /// </summary>
    internal IEnumerable<IAction> AddUnconnected(PointF p, float rotation, bool useCentroidRotation)
    {
      ObjectDataContainer placedTemplate = (ObjectDataContainer)TemplateTool.TemplateToolData.Template.Clone();
      AbstractAtomBaseData[] ha = placedTemplate.HotSpotAtoms;
      AbstractAtomBaseData origin = ha.Length > 0 ? ha[0] : placedTemplate.TopLeftAtom;
      TransformationF tf = new TransformationF();
      if (origin != null)
      {
        if (useCentroidRotation)
        {
          rotation += AdditionalCentroidRotation(placedTemplate, origin);
        }
        // this is not to pass a valid PointF, but to work around the typing system of C#, which does not allow using X and Y on "this"
        tf.Translate(PointF.Null - origin.Position);
        tf.Rotate(rotation);
        tf.Translate(p - PointF.Null);
      }
      else if (placedTemplate.ProvidesPositions)
      {// translate by the difference of the click point and the "top left" point of the placed molecule
        // With no anchor atom, the top-left position is moved onto p and no rotation is applied.
        tf.Translate(p - placedTemplate.TopLeftPosition);
      }
      placedTemplate.Transform(tf);
      // Hot spots are dropped only after they have served as the anchor, so the placed copy
      // carries none.
      placedTemplate.RemoveHotSpots();
      IAction action = new AddObjectDataEnumerationAction(TemplateTool.Sketch, placedTemplate);
      // Do performs the insertion and returns the actions that undo or merging builds on.
      return action.Do();
    }

    public override void PostSketchDraw(System.Drawing.Graphics g, Shapes.Rectangle clipRectangle)
    {
      base.PostSketchDraw(g, clipRectangle);
      atomMergingPreviewer.DrawMergeSplines(g);
    }

    private PointF start;
    private GlobalAtomMergingPreviewer atomMergingPreviewer;

    public override bool CancelAvailable
    {
      get
      {
        // Cancel is offered until a cancel has happened; MouseUp clears that state.
        return !OperationCanceled;
      }
    }
    
    public override void CancelOperation()
    {
      base.CancelOperation();
      UndoLast();
      atomMergingPreviewer.Clear();
      TemplateTool.CalculateAndUpdate();
    }
  }
}
