using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Actions;

using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{

	/// <summary>
	/// Abstract base class for all tools. 
	/// </summary>
	internal abstract class AbstractTool : ITool
	{

		#region data members

		/// <summary>
		/// Assigned once in the constructor and never checked for null; every editor call below
		/// dereferences it.
		/// </summary>
		private IEditor editor;
		private bool isActive = false;
		private bool operationCanceled = false;
		private bool dragging = false;
		private Sketch sketch;
		private ToolData toolData;

		#endregion
		
		#region related to construction, initialization, eye-tool

		/// <summary>
		/// Return the type of the tool.
		/// </summary>
		[Browsable(false)]
		public abstract Tools ToolType 
		{
			get;
		}

		/// <summary>
		/// Create an instance of a <see cref="AbstractTool"/>. 
		/// </summary>
		/// <param name="editor">The parent editor</param>
		protected AbstractTool(IEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>
		/// the parent editor
		/// </summary>
		public IEditor Editor 
		{
			get {return editor;}
		}

		/// <summary>
		/// Determines if this tool is active.
		/// </summary>
		public bool IsActive 
		{
			get {return isActive;}
		}
		
		/// <summary>
		/// The tool was activated.
		/// </summary>
		public virtual void Activate() 
		{
			isActive = true;
		}

		/// <summary>
		/// The tool was deactivated.
		/// </summary>
		public virtual void Deactivate() 
		{
			isActive = false;
		}

		/// <summary>
		/// The editor was deactivated, but the tool is still active.
		/// </summary>
		public virtual void EditorDeactivated()
		{

		}
		
		/// <summary>
		/// The focus was lost but the tool is still active.
		/// </summary>
		public virtual void FocusLost()
		{

		}
		
		/// <summary>
		/// The focus was regained. The tool is still active.
		/// </summary>
		public virtual void FocusGained()
		{

		}


		#endregion

		#region cancel stuff

		/// <summary>
		/// Determines if a cancel can be performed.
		/// </summary>
		public virtual bool CancelAvailable 
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Determines if this operation was cancelled.
		/// </summary>
		public bool OperationCanceled 
		{
			get {return operationCanceled;}
		}
		
		/// <summary>
		/// Cancel the current operation.
		/// </summary>
		public virtual void CancelOperation()
		{
			// The base CancelAvailable is false, so this method does nothing unless a subclass
			// overrides CancelAvailable to return true.
			if (!CancelAvailable) return;
			// Stays true until ResetCanceledFlag is called; nothing in this class clears it on its
			// own.
			operationCanceled = true;
			editor.FireToolEvent(new ToolEventEventArgs(this.ToolType, ToolEventTypes.Cancelled, null));
		}

		/// <summary>
		/// Reset the CanceledFlag. This is used to return the tools to their non-cancle state.
		/// </summary>
		public virtual void ResetCanceledFlag()
		{
			operationCanceled = false;
		}
		
		#endregion

		#region event handling

		protected bool Dragging {get {return dragging;}}
		
		/// <summary>
		/// Handles the MouseDown-Event. Do not take the e.X, e.Y values, use the logical coordinates instead.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual void MouseDown(MouseEventArgs e, PointF lp)
		{
			// Only MouseUp clears this flag again, so an override of MouseDown or MouseUp that
			// skips the base call leaves undo/redo modified events blocked.
			Editor.BlockUndoRedoModifiedEvents = true;
			dragging = true;
		}

		/// <summary>
		/// Handles the MouseDrag-Event (MouseDown + MouseMove). Do not take the e.X, e.Y values, use the logical
		/// coordinates instead.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual void MouseDrag(MouseEventArgs e, PointF lp)
		{
		} 

		/// <summary>
		/// Handles the MouseUp-Event. Do not take the e.X, e.Y values, use the logical coordinates instead.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual void MouseUp(MouseEventArgs e, PointF lp)
		{
			Editor.BlockUndoRedoModifiedEvents = false;
			dragging = false;
		}


		/// <summary>
		/// Determines if this tool allows a double click event.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual bool AllowsDoubleClick(MouseEventArgs e, PointF lp) 
		{
			return false;
		}
		
		/// <summary>
		/// Handles the MouseDoubleClick-Event. Do not take the e.X, e.Y values, use the logical coordinates instead.
		/// </summary>
		/// <param name="e">Mouse event information</param>
		/// <param name="lp">The logical position</param>
		public virtual void MouseDoubleClick(MouseEventArgs e, PointF lp)
		{
		}
		
		/// <summary>
		/// Handles the MouseMove-Event (if there is no mouse button pressed). Do not take the e.X, e.Y values,
		/// use the logical coordinates instead.
		/// </summary>
		/// <param name="e">info about the mouse state</param>
		/// <param name="lp">the logical position</param>
		public virtual void MouseMove(MouseEventArgs e, PointF lp)
		{
		}

		/// <summary>
		/// Handles the MouseEnter-Event.
		/// </summary>
		public virtual void MouseEnter()
		{
		}

		/// <summary>
		/// Handles the MouseLeave-Event.
		/// </summary>
		public virtual void MouseLeave()
		{
		}

		/// <summary>
		/// Performs an ehint triggered tool specific action.
		/// </summary>
		/// <param name="hint">An ehint specific object</param>
		public virtual void PerformAction(object hint)
		{
		}


		#region key events

		/// <summary>
		/// Determines if this tool own a key.
		/// </summary>
		/// <param name="Key">The key</param>
		/// <param name="Modifiers">The modifiers</param>
		public virtual bool WantsKey(Keys Key, Keys Modifiers) 
		{
			return false;
		}

		/// <summary>
		/// Handles the KeyPressed-Event.
		/// </summary>
		/// <param name="e">The key event arguments.</param>
		public virtual void KeyPressed(KeyPressEventArgs e)
		{
		}
		
		/// <summary>
		/// Handles the KeyDowned-Event.
		/// </summary>
		/// <param name="e">The key event arguments.</param>
		public virtual void KeyDown(KeyEventArgs e)
		{
			// Escape is the only key handled here; other keys do nothing unless a subclass
			// overrides this method.
			if (e.KeyCode == Keys.Escape)
				if (CancelAvailable)
					CancelOperation();
		}

		/// <summary>
		/// Handles the KeyUp-Event.
		/// </summary>
		/// <param name="e">The key event arguments.</param>
		public virtual void KeyUp(KeyEventArgs e)
		{
		}
		#endregion

		#endregion		
	 
		#region sketch

		/// <summary>
		/// Access to the current active sketch.
		/// </summary>
		public Sketch Sketch 
		{
			get {return sketch;}
			set 
			{
				// Assigning the sketch already set does not call ActiveSketchChanged; assigning
				// null does call it, with null as the new sketch.
				if (value == sketch) return;
				Sketch old = sketch;
				Sketch newval = value;
				// The field is updated before the hook runs, so ActiveSketchChanged already sees
				// the new value through Sketch.
				sketch = value;
				ActiveSketchChanged(old, newval);
			}
		}

		/// <summary>
		/// Called when the active sketch changed.
		/// </summary>
		public virtual void ActiveSketchChanged(Sketch oldSketch, Sketch newSketch)
		{
		}

		#endregion sketch

		#region Tool data

		/// <summary>
		/// Sets or gets the current tool data.
		/// </summary>
		public ToolData ToolData 
		{
			get {return toolData;}
			set {toolData = value;} 
		}

		#endregion Tool data

		#region before and after sketch calculations

		/// <summary>
		/// The sketch will be calculated. You may take care about undrawn temporary data.
		/// </summary>
		public virtual void PreSketchCalculate()
		{
			
		}
		
		/// <summary>
		/// The sketch has been calculated. You may take care about undrawn temporary data.
		/// </summary>
		public virtual void PostSketchCalculate()
		{
		}

		#endregion before and after sketch calculations

		#region before and after sketch drawings

		/// <summary>
		/// The sketch will be drawn. You may take care about undrawn temporary data.
		/// </summary>
		public virtual void PreSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
		}

		/// <summary>
		/// The sketch has been drawn. You may take care about undrawn temporary data.
		/// </summary>
		public virtual void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
		}

		#endregion before and after sketch drawings
		
		#region modifications of the sketch data

		/// <summary>
		/// Perform a undoable action.
		/// </summary>
		/// <param name="action">The action performend in response to the click</param>
		internal void PerformUndoableUserAction(IAction action)
		{
			// A null action is ignored, and no user action event is fired.
			if (action == null) return;
			PerformUndoableAction(action);
			Editor.FireUserActionPerformedEvent();
		}

		/// <summary>
		/// Perform a undoable action.
		/// </summary>
		/// <param name="action">The action which should be performed in response to the click</param>
		internal void PerformUndoableAction(IAction action)
		{
			if (action == null) return;
			// Do performs the action and returns the actions that reverse it; those are handed to
			// the editor as one undo batch.
			IEnumerable<IAction> undoAction = action.Do();
			Editor.AddUndoActions(undoAction);
		}
		
		/// <summary>
		/// Perform a undoable action in response to the mouse click.
		/// </summary>
		/// <param name="actions">The actions to perform</param>
		internal void PerformUndoableActions(IEnumerable<IAction> actions)
		{
			if (actions == null) return;
			// Pushing onto a stack reverses the order: for actions A, B, C done in that order, the
			// undo list gets C's undo actions, then B's, then A's. Within each Do result the order
			// is kept.
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();
			// If a Do call throws, the actions already done stay done and nothing is added to the
			// undo list.
			foreach (IAction action in actions)
				undoStack.Push(action.Do());

			List<IAction> undoList = new List<IAction>();
			while (undoStack.Count > 0)
			{
				IEnumerable<IAction> undo = undoStack.Pop();
				foreach (IAction undoAction in undo)
					undoList.Add(undoAction);				
			}
			Editor.AddUndoActions(undoList);
		}


		/// <summary>
		/// Merges the undo actions into a single list.
		/// </summary>
		/// <param name="undoStack">The undo action stack</param>
		internal IEnumerable<IAction> FlatUndoStack(Stack<IEnumerable<IAction>> undoStack)
		{
			// Pops the stack until it is empty, so the caller's stack is consumed. It uses the
			// same last-pushed-first order as PerformUndoableActions. A null stack returns null,
			// not an empty list.
			if (undoStack == null) return null;
			List<IAction> undoList = new List<IAction>();
			while (undoStack.Count > 0)
			{
				IEnumerable<IAction> undo = undoStack.Pop();
				foreach (IAction undoAction in undo)
					undoList.Add(undoAction);				
			}
			return undoList;
		}

		/// <summary>
		/// Calculates the visual representation of the sketch.
		/// </summary>
		internal void Calculate()
		{
			// With no sketch, the Pre/Post hooks are not called either.
			if (this.Sketch != null) 
			{
				PreSketchCalculate();
				this.Sketch.Calculate(Editor.CalcGraphics);
				PostSketchCalculate();
			}
		}
		
		/// <summary>
		/// Updates the editor.
		/// </summary>
		internal void UpdateEditor()
		{
			Editor.Update();
		}
		
		/// <summary>
		/// Calculates the sketch and updates the editor.
		/// </summary>
		internal void CalculateAndUpdate()
		{
			// The editor is updated even when there is no sketch to calculate.
			if (this.Sketch != null) 
			{
				PreSketchCalculate();
				this.Sketch.Calculate(Editor.CalcGraphics);
				PostSketchCalculate();
			}
			Editor.Update();
		}

		#endregion modifications of the sketch data
		
		#region firing tool events

		/// <summary>
		/// Notify those interested in editor events.
		/// </summary>
		public virtual void FireToolEvent(ToolEventTypes type, object hint)
		{
			// The event always carries this tool's ToolType.
			Editor.FireToolEvent(new ToolEventEventArgs(this.ToolType, type, hint));
		}
		
		#endregion firing tool events

	}
}
