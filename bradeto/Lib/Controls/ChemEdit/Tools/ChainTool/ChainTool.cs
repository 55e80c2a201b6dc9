using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using Math2D = bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.Bonds;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.Storing;

using bradeto.Lib.Classes.Chem.Data;

using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools.ChainTool
{
	/// <summary>
	/// The chain tool
	/// </summary>
	/// <remarks>The chain tool creates a chain of standard atoms.
	/// </remarks>
	/// <altmember cref="ArrowTool"/>
	internal class ChainTool : AbstractHighlightingTool
	{
		/// <summary>
		/// Chain origin in logical coordinates. It is the highlighted atom's position, or the
		/// mouse-down point when no atom was hit. CreateChain and GetNumberOfBondsToCreate measure
		/// from here.
		/// </summary>
		private Math2D.PointF start = Math2D.PointF.Null;
		private AbstractAtomBaseData connectAtom = null;
		private ObjectDataContainer addedAtoms = new ObjectDataContainer();
		/// <summary>
		/// True while the undo stack holds the preview chain from the last drag. The next drag or a
		/// cancel undoes it; MouseUp clears the flag so the finished chain stays.
		/// </summary>
		private bool undoNecessary = false;
		/// <summary>
		/// Zero means no chain is shown. PostSketchCalculate then draws no count label, and
		/// lastAtom and baseAngle may be stale.
		/// </summary>
		private int bondCount = 0;
		private AbstractAtomBaseData lastAtom = null;
		private float baseAngle;
		private PrecalcedText ptAtomCount = null;
		private SelectionAtomMergingPreviewer atomMergePreviewer = null;

		/// <summary>
		/// Constructs a chain tool object
		/// </summary>
		/// <param name="editor">the editor reference</param>
		public ChainTool(IEditor editor): base(editor)
		{
			this.ToolData = new ChainToolData();
		}


		/// <summary>
		/// Gets the chain tool type identifier
		/// </summary>
		/// <value></value>
		public override Tools ToolType
		{
			get
			{
				return Tools.ChainTool;
			}
		}
    
		/// <summary>
		/// Gets the tool's tool data
		/// </summary>
		/// <value></value>
		private ChainToolData ChainToolData
		{
			get
			{
				return (ChainToolData)this.ToolData;
			}
		}

		/// <summary>
		/// Gets/whether or not cancelling is allowed.
		/// </summary>
		/// <value></value>
		public override bool CancelAvailable
		{
			get
			{
				// Cancelling is only possible during a drag, and only once per drag. The flag is
				// reset on the next MouseDown.
				return this.Dragging && !this.OperationCanceled;
			}
		}

		/// <summary>
		/// Cancels the chain drawing operation
		/// </summary>
		/// <remarks>The last added atoms and undoable actions are removed
		/// and the drawing is finished.
		/// </remarks>
		/// <seealso cref="Tools.ChainTool"/>
		public override void CancelOperation()
		{
			if (!this.CancelAvailable) 
				return;

			base.CancelOperation();

			// Removes the preview chain so the sketch returns to its state before the drag.
			if (this.undoNecessary) 
			{
				this.Editor.Undo();
				this.undoNecessary = false;
			}

			this.bondCount = 0;
			// Invalidate while the old label still exists so its area is repainted. Only then is
			// the label dropped.
			this.InvalidateText();
			this.ptAtomCount = null;
			if (this.atomMergePreviewer != null) this.atomMergePreviewer.Clear();
			this.atomMergePreviewer = null;
			this.CalculateAndUpdate();
		}
    

		/// <summary>
		/// Processes mouse move event
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> of the mouse move</param>
		/// <param name="lp">logical position where the mouse move event occured</param>
		/// <remarks>Sets the highlighted atom and updates the view
		/// </remarks>
		public override void MouseMove(MouseEventArgs e, Math2D.PointF lp)
		{
			base.MouseMove (e, lp);

			this.SetHighlightedAtom(lp);
			this.CalculateAndUpdate();
		}
    
		/// <summary>
		/// Processes mouse down event
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> of the mouse down</param>
		/// <param name="lp">logical position where the mouse down event occured</param>
		/// <remarks>Initializes the chain tool
		/// <para>
		/// OperationCanceled is reset to false
		/// </para>
		/// </remarks>
		public override void MouseDown(MouseEventArgs e, Math2D.PointF lp)
		{
			base.MouseDown(e, lp);

			if (this.Highlight != null) 
			{
				// SetHighlightedAtom only ever assigns atom data or null, so this cast holds for
				// highlights set by this tool.
				this.connectAtom = (AbstractAtomBaseData)this.Highlight;
				this.start = this.connectAtom.Position;
			}
			else 
			{
				this.start = lp;
				this.connectAtom = null;
			}

			this.addedAtoms.Clear();
			this.atomMergePreviewer = new SelectionAtomMergingPreviewer(this.Editor, 
				this.Sketch.MainDataObjectContainer, this.addedAtoms, 2.0f);

			// Without this reset, a cancel from the previous gesture would make MouseDrag and
			// MouseUp ignore this one.
			this.ResetCanceledFlag();			
		}
    

		/// <summary>
		/// Processes mouse drag event
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> of the mouse drag</param>
		/// <param name="lp">logical position where the mouse drag event occured</param>
		/// <remarks>Recalculates the chain.
		/// <para>
		/// Remove any chain atom that was added before (there will be always an undo necessary)
		/// </para>
		/// </remarks>
		public override void MouseDrag(MouseEventArgs e, Math2D.PointF lp)
		{
			base.MouseDrag (e, lp);
			// After a cancel, the remaining drag events of this gesture must not rebuild the
			// chain.
			if (this.OperationCanceled) return;

			// Each drag rebuilds the whole chain. The previous preview is undone first so the undo
			// stack holds only one chain.
			if (this.undoNecessary) 
			{
				this.Editor.Undo();
				this.undoNecessary = false;
			}

			this.CreateChain(lp);
			
			if (this.atomMergePreviewer != null) 
			{
				this.atomMergePreviewer.SetMergePairs();
			}

			this.CalculateAndUpdate();
		}

		/// <summary>
		/// Processes mouse up event
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> of the mouse up</param>
		/// <param name="lp">logical position where the mouse up event occured</param>
		/// <remarks>Calls <see cref="CalculateAndUpdate"/> and fires a user action
		/// performed event.
		/// </remarks>
		public override void MouseUp(MouseEventArgs e, Math2D.PointF lp)
		{
			base.MouseUp (e, lp);
			if (this.OperationCanceled) return;
			
			// The chain built by the last drag is now final. Clearing the flag keeps a later
			// cancel or drag from undoing it.
			this.undoNecessary = false;
			this.bondCount = 0;

			if (this.atomMergePreviewer != null) 
			{
				this.atomMergePreviewer.SetMergePairs();
				List<AtomMergePair> mergePairs = this.atomMergePreviewer.AtomMergePairs;
				if (mergePairs.Count > 0) 
				{
					// Chain atoms are swapped into the merged-away role so existing atoms keep
					// their identity and position.
					this.PrepareAtomMergingPairs(mergePairs);
					IAction mAction = new MergeAtomsAction(this.Sketch, mergePairs);
					IEnumerable<IAction> allActions = mAction.Do();
					// Merging as part of the last undo entry makes chain creation and merging undo
					// as one step.
					this.Editor.CombineWithLastUndoActions(allActions);
				}

				this.atomMergePreviewer.Clear();
			}

			this.atomMergePreviewer = null;

			this.CalculateAndUpdate();
			this.Editor.FireUserActionPerformedEvent();
		}


		/// <summary>
		/// Create chain of atoms
		/// </summary>
		/// <param name="end">mouse position. Used to calculate direction and length of the chain</param>
		/// <remarks>Create a chain of atoms.
		/// </remarks>
		private void CreateChain(Math2D.PointF end)
		{
			this.bondCount = this.GetNumberOfBondsToCreate(end);
			// Too short a drag creates nothing. The previous preview was already undone, so no
			// chain remains and undoNecessary stays false.
			if (this.bondCount == 0) return;

			this.baseAngle = this.GetRoundedAngle(this.start, end);

			Stack<IEnumerable<IAction>> actionStack = new Stack<IEnumerable<IAction>>();
			this.addedAtoms.Clear();

			AbstractAtomBaseData prevAtom = this.connectAtom;
			if (prevAtom == null) 
			{
				// With no atom to connect to, the chain starts with a fresh atom at start. That
				// makes atom count = bonds + 1.
				AbstractAtomBaseData atom = (AbstractAtomBaseData)this.ChainToolData.StandardAtomData.Clone();
				atom.Position = start;
				IAction addAtomAction = new AddObjectDataAction(this.Sketch, atom);
				actionStack.Push(addAtomAction.Do());
				prevAtom = atom;
				this.addedAtoms.Add(atom);
			}

			bool pos = true;
			for (int i = 0;i<this.bondCount;i++) 
			{
				Math2D.PointF prevPos = prevAtom.Position;
				// Bonds alternate -30° and +30° around the chain axis, giving a zigzag with 120°
				// between neighbouring bonds.
				float angle = pos ? this.baseAngle - 30.0f : this.baseAngle + 30.0f;
				VectorF newBondVector = VectorF.AngleVectorE0(MathRoutines.Deg2Rad(angle));
				newBondVector = newBondVector.LengthVector(this.ChainToolData.StandardBondLength);

				Math2D.PointF newPos = prevPos + newBondVector;
				AbstractAtomBaseData nextAtom = (AbstractAtomBaseData)this.ChainToolData.StandardAtomData.Clone();
				nextAtom.Position = newPos;
				IAction addAtomAction = new AddObjectDataAction(this.Sketch, nextAtom);
				actionStack.Push(addAtomAction.Do());
				this.addedAtoms.Add(nextAtom);

				BondData bond = (BondData)this.ChainToolData.StandardBondData.Clone();
				IAction addBondAction = new AddBondDataAction(this.Sketch, bond, prevAtom, nextAtom);
				actionStack.Push(addBondAction.Do());

				prevAtom = nextAtom;
				pos = !pos;
			}
			
			// A Stack enumerates the last pushed entry first, so the undo entries come out in
			// reverse creation order.
			this.Editor.AddUndoActions(FlatUndoStack(actionStack));

			this.undoNecessary = true;
			this.lastAtom = prevAtom;
		}

		/// <summary>
		/// Gets the number of bonds to create
		/// </summary>
		/// <param name="end">end position of the chain</param>
		/// <returns> the number of bonds</returns>
		/// <remarks>Calculates the number of bonds by the chain drawing gesture.
		/// </remarks>
		private int GetNumberOfBondsToCreate(Math2D.PointF end)
		{
			LineF chainVector = new LineF(this.start, end);
			// Use this length calculation to overcome problems with special lengths of standard bonds.
			float bondLength = this.ChainToolData.StandardBondLength * (float)System.Math.Cos(MathRoutines.Deg2Rad(30.0));
			return (int)System.Math.Round(chainVector.Length / bondLength);
		}

		/// <summary>
		/// Gets the rounded angle of the chain
		/// </summary>
		/// <param name="p1">start position of the chain</param>
		/// <param name="p2">end position of the chain</param>
		/// <returns>The rounded angle</returns>
		/// <remarks>The angle is rounded to a multiple of 15 degrees.
		/// </remarks>
		private float GetRoundedAngle(Math2D.PointF p1, Math2D.PointF p2)
		{
			LineF chainLine = new LineF(p1, p2);

			try 
			{
				// A zero-length line has no direction. The exception is caught and 0° is used.
				float angle = MathRoutines.Rad2Deg(chainLine.V.AngleToE0);
				angle /= 15.0f;
				// Math.Round rounds halves to even. For example, 37° gives 2.47, which rounds to
				// 2, so 30°. 22.5° gives 1.5, which rounds to 2, so 30°. 7.5° gives 0.5, which
				// rounds to 0, so 0°.
				angle = (float)System.Math.Round(angle);
				angle *= 15.0f;

				return angle;
			}
			catch (NullVectorException) 
			{
				return 0;
			}
		}

		/// <summary>
		/// Called when the sketch recalculate process has finished
		/// </summary>
		/// <remarks>Recalculates the atom count text at the end of the chain
		/// </remarks>
		public override void PostSketchCalculate()
		{
			base.PostSketchCalculate ();
			if (this.OperationCanceled) return;

			this.InvalidateText();

			// init even the atom count text because on invalidation the original text must be
			// invalidated!
			this.ptAtomCount = null;
			if (this.bondCount == 0) return;
			
			int atomCount = this.bondCount;
			// A chain started on free space also counts its first atom.
			if (this.connectAtom == null) atomCount++;

			VectorF chainVector = VectorF.AngleVectorE0(MathRoutines.Deg2Rad(this.baseAngle));
			RayF chainRay = new RayF(this.lastAtom.Position, chainVector);

			AbstractAtom visualAtom = (AbstractAtom)this.Sketch.GetVisualObjectOf(this.lastAtom);
			if (visualAtom == null) return;
			IEdgeShaped shape = visualAtom.BoundingShape;
			// Preset to the atom centre so the label still has an anchor if the ray misses the
			// shape.
			Math2D.PointF intersection = this.lastAtom.Position;
			shape.RayIntersects(chainRay, ref intersection);

			// Moves the label LabelGap beyond the atom's outline along the chain direction.
			chainVector = chainVector.LengthVector(this.Editor.EditConfiguration.LabelGap);
			intersection = intersection + chainVector;

			this.ptAtomCount = new PrecalcedText();
			this.ptAtomCount.Set(this.Editor.CalcGraphics, this.Editor.EditConfiguration.LabelFont,
				intersection.X, intersection.Y, atomCount.ToString(), 
				this.GetLabelXAlignment(this.baseAngle), this.GetLabelYAlignment(this.baseAngle), false, false);

			// Invalidates the new label's area. The earlier call only covered the old label.
			this.InvalidateText();
		}


		/// <summary>
		/// Invalidates the atom count text
		/// </summary>
		/// <remarks>For optimized drawing
		/// The canvas is invalidated by the enlarged bounding rectangle of the text
		/// <para>
		/// The rectangle is inflated by 10
		/// </para>
		/// </remarks>
		private void InvalidateText()
		{
			if (this.ptAtomCount == null) return;
			Rectangle invRect = new Rectangle(this.ptAtomCount.BoundingRectangleF);
			invRect.Inflate(10f);
			this.Editor.Invalidate(invRect);
		}


		/// <summary>
		/// Draws the atom count text
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <remarks>Directly paints the atom count text
		/// </remarks>
		private void DrawAtomCountText(Graphics g)
		{
			if (this.ptAtomCount != null) 
				this.ptAtomCount.Draw(g, this.Editor.EditConfiguration.LabelFont, this.Editor.EditConfiguration.LabelBrush);
		}


		/// <summary>
		/// Gets the text x alignment by angle
		/// </summary>
		/// <param name="angle">the bond angle</param>
		/// <returns>the text x alignment</returns>
		/// <remarks>For better text positioning
		/// </remarks>
		private XAlignments GetLabelXAlignment(float angle)
		{
			// Rightward chains put the text after the end, leftward ones before it, and vertical
			// ones centre it above or below.
			if (angle >= 315 || angle < 45) return XAlignments.Left;
			if (angle >= 45 && angle < 135) return XAlignments.Center;
			if (angle >= 135 && angle < 225) return XAlignments.Right;
			if (angle >= 225 && angle < 315) return XAlignments.Center;

			return XAlignments.Center;
		}

		/// <summary>
		/// Gets the text y alignment by angle
		/// </summary>
		/// <param name="angle">the bond angle</param>
		/// <returns>the text y alignment</returns>
		/// <remarks>For better text positioning
		/// </remarks>
		private YAlignments GetLabelYAlignment(float angle)
		{
			if (angle >= 315 || angle < 45) return YAlignments.Center;
			if (angle >= 45 && angle < 135) return YAlignments.Top;
			if (angle >= 135 && angle < 225) return YAlignments.Center;
			if (angle >= 225 && angle < 315) return YAlignments.Bottom;

			return YAlignments.Center;
		}



		/// <summary>
		/// Sets highlighted atom
		/// </summary>
		/// <param name="p">position to check for highlighted atom</param>
		/// <remarks>Checks object above at the passed position. If it is an atom
		/// it sets the highlight to the atom
		/// </remarks>
		private void SetHighlightedAtom(Math2D.PointF p)
		{
			AbstractVisualObject vo = this.Sketch.MainVisualObjectContainer.GetAboveVisualObject(p, this.Editor.EditConfiguration.HighlightGap);
			if (vo == null || !(vo.ObjectData is AbstractAtomBaseData)) 
			{
				this.Highlight = null;
				return;
			}

			this.Highlight = vo.ObjectData;
		}

		/// <summary>
		/// Draws the atom merging information
		/// </summary>
		/// <param name="g">the Graphics object</param>
		/// <remarks>For atom merging feedback
		/// </remarks>
		private void DrawAtomMergingPreview(Graphics g)
		{
			if (this.atomMergePreviewer != null) 
			{
				this.atomMergePreviewer.DrawMergeSplines(g);
			}
		}


		/// <summary>
		/// Prepares the atom merging pairs
		/// </summary>
		/// <param name="pairs">the pairs</param>
		/// <remarks>Atoms added by the chain are never kept; such pairs get their atoms swapped.
		/// <para>
		/// Additionally the target atom positions of all atoms are preset.
		/// </para>
		/// </remarks>
		private void PrepareAtomMergingPairs(List<AtomMergePair> pairs)
		{
			if (pairs == null) return;
			foreach (AtomMergePair pair in pairs) 
			{
				// Chain atoms must be the ones merged away. Keeping them would drop the existing
				// atoms the chain was dragged onto.
				if (this.addedAtoms.Contains(pair.KeepAtom)) 
				{
					pair.SwapAtoms();
				}

				// Both atoms of a pair end up at the kept atom's current position.
				pair.TargetPosition = pair.KeepAtom.Position;
			}
		}



		/// <summary>
		/// Called when the sketch drawing has finished
		/// </summary>
		/// <param name="drawGraphics">the Graphics object to draw to</param>
		/// <param name="clipRectangle">the current clip rectangle</param>
		/// <remarks>Draws the atom count text and the atom merging preview
		/// </remarks>
		public override void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
			base.PostSketchDraw (drawGraphics, clipRectangle);

			this.DrawAtomCountText(drawGraphics);
			this.DrawAtomMergingPreview(drawGraphics);
		}

		/// <summary>
		/// Called by the editor when it got deactivated
		/// </summary>
		/// <remarks>cancels this tool on the editor's deactivation event
		/// </remarks>
		public override void EditorDeactivated()
		{
			base.EditorDeactivated ();

			// Ends an open drag so no preview chain is left on the undo stack.
			if (this.CancelAvailable) this.CancelOperation();
		}

	}
}
