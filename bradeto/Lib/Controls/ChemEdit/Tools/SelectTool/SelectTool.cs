/*
 * Implements the selection tool of a chemical sketch editor. It keeps a container of selected
 * object data and draws a filled rectangle with scale, rotate, shear and center handles around it.
 * Mouse moves update three highlights: the object under the pointer, the object handle under it
 * and the fragment under it. Mouse down picks a gesture state from what lies under the pointer,
 * and drag and up are forwarded to that state until mouse up clears it. Arrow keys move the
 * selection through undoable transform actions, Delete removes it and Escape cancels. After every
 * sketch calculation the selection rectangle and handles are rebuilt, and SelectionChanged is
 * suppressed while a nesting counter is above zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using static bradeto.Lib.Controls.ChemEdit.Sketch;
using bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	/// <summary>
	/// Owns the current selection and its handles and exposes them to the rest of the editor
	/// through ISelectionProvidingTool.
	/// </summary>
	internal class SelectTool : AbstractHighlightingTool, ISelectionProvidingTool
	{
		// move distance in geo coordinates
		private static readonly float moveDistance = 22.5F;
		/// <summary>
		/// Gap in screen pixels between the selection rectangle and its handles; GetHandleDist
		/// converts it to geometry units, and the invalidate methods inflate their rectangles by
		/// it.
		/// </summary>
		private static readonly float handleDistPixel = 10;

		/// <summary>
		/// Gesture state created at mouse down and dropped at mouse up, so it is null between
		/// gestures and every forwarding call checks for null.
		/// </summary>
		private AbstractSelectToolState state;
		/// <summary>
		/// Chooses the handle set: scale handles, rotate/shear/center handles, or none while direct
		/// editing.
		/// </summary>
		private SelectionStates selectionState;
		/// <summary>
		/// Null means no selection; SelectionActive tests exactly this, and the create and destroy
		/// paths never leave an empty container from an empty input.
		/// </summary>
		private ObjectData.Containers.ObjectDataContainer selection;
		private Shapes.Rectangle selectionRectangle;
		/// <summary>
		/// Selected object whose handle is under the pointer, paired with handleHighlightIndex;
		/// null when no object handle is hovered.
		/// </summary>
		private ObjectData.AbstractObjectData handleHighlightObject;
		private int handleHighlightIndex;
		private bool moleculeSelectionBehaviour;
		private FragmentObject highlightedFragment;
		/// <summary>
		/// Nesting depth of blockers; FireSelectionChangedEvent raises the event only at zero, so
		/// every Add call must be matched by a Remove call.
		/// </summary>
		private int selectionChangedEventBlockerCount;
		/// <summary>
		/// Handles rebuilt by CalculateHandles; list order decides which handle GetAboveHandle
		/// returns when several overlap.
		/// </summary>
		private ArrayList handles = new ArrayList();

		#region Constructor

		/// <summary>
		/// Subscribes to static atom typing events so that a running atom typing session with a
		/// non-empty selection switches this tool into a direct edit state and resets it
		/// afterwards.
		/// </summary>
		public SelectTool(IEditor editor)
			: base(editor)
		{
			ToolData = new SelectToolData();
			AtomTypingTool.AtomTypingInitialized += AtomTypingTool_AtomTypingInitialized;
			AtomTypingTool.AtomTypingEnded += AtomTypingTool_AtomTypingEnded;
		}

		/// <summary>
		/// One instance serves both selection tools; the reported type follows
		/// MoleculeSelectionBehaviour.
		/// </summary>
		public override Tools ToolType =>
			!MoleculeSelectionBehaviour ? Tools.SelectTool : Tools.SelectMoleculeTool;

		protected AbstractSelectToolState State => state;

		#endregion

		#region Acitvate, deactivate

		public override void Activate()
		{
			base.Activate();
			// Restarts the blocker count so suppression left over from an earlier activation
			// cannot keep SelectionChanged silent.
			selectionChangedEventBlockerCount = 0;
			// Forces the fragment list to be rebuilt on first use, since the sketch may have
			// changed while the tool was inactive.
			sketchChanged = true;
			if (Sketch == null)
				return;
			AddSketchHandlers(Sketch);
		}

		public override void Deactivate()
		{
			// Unsubscribes, drops the selection and recalculates so the rectangle and handles
			// disappear from the view.
			if (Sketch != null)
				RemoveSketchHandlers(Sketch);
			CancelSelection();
			CalculateAndUpdate();
			base.Deactivate();
		}

		/// <summary>
		/// Sketch subscriptions move between sketches only while active, matching Activate and
		/// Deactivate, so an inactive tool holds none.
		/// </summary>
		public override void ActiveSketchChanged(Sketch oldSketch, Sketch newSketch)
		{
			base.ActiveSketchChanged(oldSketch, newSketch);
			if (IsActive)
			{
				if (oldSketch != null)
					RemoveSketchHandlers(oldSketch);
				if (newSketch != null)
					AddSketchHandlers(newSketch);
			}
		}

		private void AddSketchHandlers(Sketch sketch)
		{
			// Both handlers only set sketchChanged, so fragment recomputation is deferred until
			// Fragments is read.
			sketch.SketchChanged += SketchChanged;
			sketch.ConfigurationChanged += ConfigurationChanged;
			// so können Auswahl bzw. Auswahltool Objekte verwalten, damit sie ggf
			// während der Auswahl gelöscht werden können
			sketch.MainDataObjectContainer.ObjectDataReplaced +=
				MainDataObjectContainer_ObjectDataReplaced;
			sketch.MainDataObjectContainer.ObjectDataRemoved +=
				MainDataObjectContainer_ObjectDataRemoved;
		}

		private void RemoveSketchHandlers(Sketch sketch)
		{
			sketch.SketchChanged -= SketchChanged;
			sketch.ConfigurationChanged -= ConfigurationChanged;
			sketch.MainDataObjectContainer.ObjectDataReplaced -=
				MainDataObjectContainer_ObjectDataReplaced;
			sketch.MainDataObjectContainer.ObjectDataRemoved -=
				MainDataObjectContainer_ObjectDataRemoved;
		}

		#endregion

		#region Methoden für Mausaktionen

		/// <summary>
		/// Order matters: SetCursor reads Highlight and handleHighlightObject set by the calls
		/// before it, and CalculateAndUpdate repaints last.
		/// </summary>
		public override void MouseMove(MouseEventArgs e, PointF lp)
		{
			base.MouseMove(e,lp);
			SetHighlightedObject(lp);
			SetHighlightedHandle(lp);
			SetHighlightedFragment(lp);
			SetCursor(lp);
			CalculateAndUpdate();
		}

		/// <summary>
		/// The old state gets BeforeStateChange before DetermineState replaces it with a new
		/// gesture state for this press.
		/// </summary>
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown(e,lp);
			ResetCanceledFlag();

			if (state != null)
				state.BeforeStateChange();

			// Zustand zum Skalieren oder Rotieren festlegen
			DetermineState(lp);
			// im Zustand die entsprechenden Funktionen aufrufen
			state.MouseDown(e,lp);
		}

		public override void MouseDrag(MouseEventArgs e, PointF lp)
		{
			base.MouseDrag(e,lp);
			// Drags without a gesture state are ignored.
			if (state == null) return;
			state.MouseDrag(e,lp);
		}

		public override void MouseUp(MouseEventArgs e, PointF lp)
		{
			base.MouseUp(e,lp);
			state.MouseUp(e,lp);
			// Clearing the state ends forwarding of calculate and draw calls until the next press
			// chooses a new state.
			state = null;
		}

		public override void MouseLeave()
		{
			base.MouseLeave();
			// Removes the fragment highlight so it is not left drawn after the pointer leaves the
			// editor.
			ClearHighlightedFragment();
			CalculateAndUpdate();
		}

		/// <summary>
		/// Double clicks count only inside the selection rectangle; MouseDoubleClick then sends a
		/// tool event carrying a Selection built from the current container.
		/// </summary>
		public override bool AllowsDoubleClick(MouseEventArgs e, PointF lp) =>
			SelectionActive && AboveSelection(lp);

		public override void MouseDoubleClick(MouseEventArgs e, PointF lp)
		{
			base.MouseDoubleClick(e,lp);
			FireToolEvent(ToolEventTypes.DoubleClick, new Selections.Selection(selection));
		}

		#endregion

		#region Keyboard handling

		/// <summary>
		/// Walks the ActiveControl chain of container controls until a focused control is found;
		/// for example a form whose ActiveControl is a focused text box returns the text box, and a
		/// chain ending at an unfocused non-container returns null.
		/// </summary>
		private Control FindActiveControl(Control ParentControl)
		{
			if (ParentControl == null)
				return null;
			if (ParentControl.Focused)
				return ParentControl;
			if (ParentControl is ContainerControl)
				return FindActiveControl(((ContainerControl) ParentControl).ActiveControl);
			return null;
		}

		/// <summary>
		/// Keys are claimed only with a sketch; arrows are refused while atom typing is in edit
		/// mode so the typing gets them, Escape only when the running gesture can cancel, Delete
		/// only with a selection.
		/// </summary>
		public override bool WantsKey(Keys Key, Keys Modifiers)
		{
			if (base.WantsKey(Key, Modifiers))
				return true;
			if (Sketch == null)
				return false;
			switch (Key)
			{
				case Keys.Escape:
					return (state != null && state.CancelAvailable);
				case Keys.Left:
					return !AtomTypingTool.IsInEditMode;
				case Keys.Right:
					return !AtomTypingTool.IsInEditMode;
				case Keys.Up:
					return !AtomTypingTool.IsInEditMode;
				case Keys.Down:
					return !AtomTypingTool.IsInEditMode;
				case Keys.Delete:
					return (!AtomTypingTool.IsInEditMode && SelectionActive);
			}
			return false;
		}

		/// <summary>
		/// Ctrl must be the only modifier for pixel steps, since ModifierKeys is compared for
		/// equality; for example Right alone moves by 22.5 geometry units, while Ctrl+Right moves
		/// by one pixel converted to geometry.
		/// </summary>
		public override void KeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
					if (Control.ModifierKeys == Keys.Control)
						MovePixel(-1, 0);
					else
						MovePoint(-moveDistance, 0);
					break;
				case Keys.Right:
					if (Control.ModifierKeys == Keys.Control)
						MovePixel(1, 0);
					else
						MovePoint(moveDistance, 0);
					break;
				case Keys.Up:
					if (Control.ModifierKeys == Keys.Control)
						MovePixel(0, -1);
					else
						MovePoint(0, -moveDistance);
					break;
				case Keys.Down:
					if (Control.ModifierKeys == Keys.Control)
						MovePixel(0, 1);
					else
						MovePoint(0, moveDistance);
					break;
				// Escape with nothing to cancel stops here without reaching the base handler.
				case Keys.Escape:
					if (CancelAvailable)
					{
						CancelOperation();
						return;
					}
					break;
				case Keys.Delete:
					if (SelectionActive)
					{
						DeleteSelection();
						return;
					}
					// Delete without a selection is passed to the base handler.
					base.KeyDown(e);
					break;
				default:
					base.KeyDown(e);
					break;
			}
		}

		/// <summary>
		/// During a gesture the state decides; otherwise any existing selection can be cancelled by
		/// clearing it.
		/// </summary>
		public override bool CancelAvailable =>
			state != null ? state.CancelAvailable : SelectionActive;

		/// <summary>
		/// Cancels the running gesture through its state, or, when idle, clears the selection.
		/// </summary>
		public override void CancelOperation()
		{
			if (!CancelAvailable)return;
			base.CancelOperation();
			if (state != null)
				state.CancelOperation();
			else
			{
				CancelSelection();
				CalculateAndUpdate();
				// Wenn man die Auswahl hiermit aufhebt gilt die Auswahl in der Historie die zum die Auswahl ändernden Ereignis gehört
				// Muss so sein, da man sonst Auswahländerung abbrechen und Auswahl auf einem ungültigen Zustand bleibt.
				// (Wenn man den letzten SelectionManager->UndoableUserAction aber im CancelOperation() löscht, dann kann man hiermit auch eine
				// UndoableUserAction löschen.)
				ResetCanceledFlag();
			}
		}

		/// <summary>
		/// Untransforms both the origin and the offset point and takes the difference, so any
		/// translation in the view transform cancels out; if the view scales by 2, a pixel offset
		/// of (1,0) gives a geometry step of (0.5,0).
		/// </summary>
		private void MovePixel(int dx, int dy)
		{
			if (!SelectionActive)
				return;
			PointF geoOrigin = Editor.UnTransform(PointF.Null);
			PointF geoDest = Editor.UnTransform(new PointF(dx, dy));
			VectorF dp = geoDest - geoOrigin;
			MovePoint(dp.X, dp.Y);
		}

		/// <summary>
		/// Wraps a translation of the selection in an undoable action and shifts the rotation pivot
		/// by the same translation so it keeps its place relative to the selection.
		/// </summary>
		private void MovePoint(float dx, float dy)
		{
			if (!SelectionActive)
				return;
			TransformationF t = new TransformationF();
			t.Translate(dx, dy);
			// undo-redo Verwaltung
			Actions.IAction action =
				new Actions.TransformObjectDataEnumerationAction(Sketch, selection, t);
			// Reading CenterHandlePosition here may first compute the initial pivot when none has
			// been set.
			CenterHandlePosition = t.Transform(CenterHandlePosition);
			// Blocks SelectionChanged while the action changes each selected object, then fires a
			// single event after recalculation.
			AddSelectionChangedEventBlocker();
			PerformUndoableUserAction(action);
			RemoveSelectionChangedEventBlocker();
			CalculateAndUpdate();
			FireSelectionChangedEvent();
		}

		#endregion

		#region Auswahleditiermodus bestimmen

		/// <summary>
		/// A handle under the pointer wins and maps to its gesture state; otherwise the priority is
		/// highlighted fragment, hovered object handle, highlighted object, inside the selection
		/// rectangle, and finally empty space.
		/// </summary>
		private void DetermineState(PointF lp)
		{
			AbstractHandle h = GetAboveHandle(lp);
			if (h != null)
			{
				if (h is ScaleHandle)
					state = new ScaleSelectionState(this);

				else if (h is RotateHandle)
					state = new RotateSelectionState(this);

				else if (h is ShearHandle)
					state = new ShearSelectionState(this);

				else if (h is CenterHandle)
					state = new MoveRotateCenterState(this);
			}
			else // prefer atom overing
			{
				if (HighlightedFragment != null)
					state = new MakeFragmentSelectionState(this);

				else if (HandleHighlightObject != null)
					state = new MoveHandleOrDeselectObjectState(this);

				else if (Highlight != null)
					state = new SelectOrMoveObjectState(this);

				else if (AboveSelection(lp))
					state = new MoveSelectionOrChangeSelectionStateState(this);

				else
					state = new MakeSelectionState(this);
			}
		}

		/// <summary>
		/// Returns to scale handles and an object selecting state; it writes the field directly, so
		/// the pivot flag is not cleared as the SelectionState setter would do.
		/// </summary>
		internal void ResetState()
		{
			selectionState = SelectionStates.Scaling;
			state = new SelectOrMoveObjectState(this);
		}

		#endregion

		#region Eventhandling des Sketches

		/// <summary>
		/// A deleted object leaves the selection, and an emptied selection is destroyed so
		/// SelectionActive does not report an empty container; a handle highlight on it is dropped
		/// too.
		/// </summary>
		protected override void ObjectDataRemoved(object sender, ObjectData.Containers.ObjectDataEventArgs e)
		{
			base.ObjectDataRemoved(sender, e);
			// delete from Selection
			if (SelectionActive && selection.Contains(e.ObjectData))
			{
				selection.Remove(e.ObjectData);
				if (selection.IsEmpty)
					DestroySelection();
			}
			// delete Handle highlight object
			if (handleHighlightObject == e.ObjectData)
				handleHighlightObject = null;
		}

		/// <summary>
		/// Swaps the old reference for the new one in both the selection and the handle highlight
		/// so they follow the replacement.
		/// </summary>
		protected override void ObjectDataReplaced(object sender, ObjectData.Containers.ObjectDataReplacedEventArgs e)
		{
			base.ObjectDataReplaced(sender, e);
			if (SelectionActive && selection.Contains(e.OldReference))
				selection.Replace(e.OldReference, e.NewReference);
			if (handleHighlightObject == e.OldReference)
				handleHighlightObject = e.NewReference;
		}

		#endregion

		#region Eventhandler für die Selection

		/// <summary>
		/// Each selection container handler clears the cached SelectionWithoutFragments, keeps the
		/// ObjectDataChanged subscription in step with membership, and fires SelectionChanged
		/// subject to the blocker.
		/// </summary>
		private void SelectionObjectDataAdded(object sender, ObjectData.Containers.ObjectDataEventArgs e)
		{
			selectionWithoutFragments = null;
			e.ObjectData.ObjectDataChanged += SelectionObjectDataChanged;
			FireSelectionChangedEvent();
		}

		private void SelectionObjectDataRemoved(object sender, ObjectData.Containers.ObjectDataEventArgs e)
		{
			selectionWithoutFragments = null;
			e.ObjectData.ObjectDataChanged -= SelectionObjectDataChanged;
			FireSelectionChangedEvent();
		}

		private void SelectionObjectDataReplaced(object sender, ObjectData.Containers.ObjectDataReplacedEventArgs e)
		{
			selectionWithoutFragments = null;
			e.OldReference.ObjectDataChanged -= SelectionObjectDataChanged;
			e.NewReference.ObjectDataChanged += SelectionObjectDataChanged;
			FireSelectionChangedEvent();
		}

		/// <summary>
		/// Any change to a selected object also counts as a selection change.
		/// </summary>
		private void SelectionObjectDataChanged(object sender, ObjectData.ObjectDataChangedEventArgs e)
		{
			selectionWithoutFragments = null;
			FireSelectionChangedEvent();
		}

		#endregion

		#region Selection handling

		private PointF centerHandlePosition = PointF.Null;

		/// <summary>
		/// Dirty flag for the fragment list, set by sketch events and activation and cleared when
		/// Fragments rebuilds.
		/// </summary>
		private bool sketchChanged = true;
		private List<FragmentObject> fragments = new List<FragmentObject>();

		internal enum SelectionStates { Scaling, Rotating, DirectEditing };

		/// <summary>
		/// Changing the mode clears the pivot flag so the pivot is recomputed on next read;
		/// assigning the same mode keeps a pivot the user has moved.
		/// </summary>
		internal SelectionStates SelectionState
		{
			get { return selectionState; }
			set
			{
				if (value == selectionState) return;
				selectionState = value;
				centerHandlePositionSet = false;
			}
		}

		/// <summary>
		/// Null is ignored; otherwise the object becomes the whole new selection.
		/// </summary>
		internal void CreateSelectionSingleElement(ObjectData.AbstractObjectData firstObject)
		{
			if (firstObject == null)
				return;
			List<ObjectData.AbstractObjectData> list =
				new List<ObjectData.AbstractObjectData>();
			list.Add(firstObject);
			CreateSelection(list.ToArray());
		}

		/// <summary>
		/// Always destroys the old selection first, so an empty input ends with no selection at all
		/// rather than an empty container.
		/// </summary>
		internal void CreateSelection(IEnumerable objects)
		{
			if (selection != null)
				DestroySelection();

			// The enumerator only tests for emptiness; AddObjectsToSelection enumerates again from
			// the start, so the input must be enumerable twice.
			IEnumerator e = objects.GetEnumerator();
			if (!e.MoveNext())
				return; // Selection empty

			selection = new ObjectData.Containers.ObjectDataContainer();
			SelectionState = SelectionStates.Scaling;
			// Subscribed before objects are added, so each added member receives its
			// ObjectDataChanged subscription through SelectionObjectDataAdded.
			selection.ObjectDataAdded += SelectionObjectDataAdded;
			selection.ObjectDataRemoved += SelectionObjectDataRemoved;
			selection.ObjectDataReplaced += SelectionObjectDataReplaced;

			AddObjectsToSelection(objects);
		}

		/// <summary>
		/// Requires an existing selection; the blocker suppresses one event per added object, and
		/// finally restores the count and fires a single event even when a member fails its cast.
		/// </summary>
		internal void AddObjectsToSelection(IEnumerable objects)
		{
			AddSelectionChangedEventBlocker();
			try
			{
				foreach (ObjectData.AbstractObjectData aod in objects)
					AddObjectToSelection(aod);
			}
			finally
			{
				RemoveSelectionChangedEventBlocker();
				FireSelectionChangedEvent();
			}
		}

		/// <summary>
		/// Keeps fragments and their members together: adding fragment data also adds its atoms and
		/// bonds, and adding an atom or bond also adds the fragment that contains it, though not
		/// the fragment's other members.
		/// </summary>
		internal void AddObjectToSelection(ObjectData.AbstractObjectData aod)
		{
			// dann doppelte Anzeige von Handles (wenn addiertes Atom Handles besitzt)
			if (selection.Contains(aod)) return;
			selection.Add(aod);

			if (aod is ObjectData.Containers.FragmentData)
			{
				ObjectData.Containers.FragmentData fd = (ObjectData.Containers.FragmentData)aod;
				List<ObjectData.AbstractObjectData> FragmentObjects =
					fd.FragmentAtomsAndBonds;
				// Fragment data without a member list stays selected on its own.
				if (FragmentObjects == null) return;
				foreach (ObjectData.AbstractObjectData FragmentObject in FragmentObjects)
					if (!selection.Contains(FragmentObject))
						selection.Add(FragmentObject);
			}
			else //atom or bond might be part of a fragment
			{
				ObjectData.Containers.FragmentData Fragment =
					Sketch.MainDataObjectContainer.GetFragmentForObject(aod);
				if (Fragment != null && !selection.Contains(Fragment))
					selection.Add(Fragment);
			}
		}

		/// <summary>
		/// Only the object itself is removed; its fragment or fragment members stay selected.
		/// </summary>
		internal void RemoveObjectFromSelection(ObjectData.AbstractObjectData aod)
		{
			selection.Remove(aod);
		}

		/// <summary>
		/// Unsubscribes every member and the container before dropping the reference so the
		/// discarded objects no longer call back; events raised meanwhile are blocked and one event
		/// with no selection follows, while a null selection returns without any event.
		/// </summary>
		internal void DestroySelection()
		{
			if (selection == null) return;
			AddSelectionChangedEventBlocker();
			foreach (ObjectData.AbstractObjectData aod in selection)
				aod.ObjectDataChanged -= SelectionObjectDataChanged;
			selection.ObjectDataAdded -= SelectionObjectDataAdded;
			selection.ObjectDataRemoved -= SelectionObjectDataRemoved;
			selection.ObjectDataReplaced -= SelectionObjectDataReplaced;
			selection = null;
			RemoveSelectionChangedEventBlocker();
			FireSelectionChangedEvent();
		}

		/// <summary>
		/// Invalidates the old rectangle area before clearing so the painted selection is erased.
		/// </summary>
		private void CancelSelection()
		{
			InvalidateSelectionRectangle();
			DestroySelection();
		}

		internal Shapes.Rectangle SelectionRectangle =>
			selectionRectangle;

		/// <summary>
		/// Inflates a copy by the border width and by handleDistPixel so the border and the handles
		/// outside the rectangle are repainted too.
		/// </summary>
		private void InvalidateSelectionRectangle()
		{
			if (selectionRectangle != null)
			{
				// klonen, da invalidateRect sonst auch die Selektionsbox verändert
				Shapes.Rectangle r = (Shapes.Rectangle) selectionRectangle.Clone();
				r.Inflate(Editor.EditConfiguration.SelectionBorderWidth);
				r.Inflate(handleDistPixel);
				Editor.Invalidate(r);
			}
		}

		/// <summary>
		/// Invalidates the old area, then unions the bounding rectangles of the members' visual
		/// objects; a fragment visual counts only when all its atoms and bonds are selected, an
		/// empty union leaves no rectangle, and the result is grown by SelectionGap before the new
		/// area is invalidated.
		/// </summary>
		private void CalculateSelectionRectangle()
		{
			InvalidateSelectionRectangle();
			if (!SelectionActive)
			{
				selectionRectangle = null;
				return;
			}
			selectionRectangle = new Shapes.Rectangle();
			foreach (ObjectData.AbstractObjectData aod in selection)
			{
				Visualization.AbstractVisualObject vo =
					Sketch.GetVisualObjectOf(aod);
				if (vo != null)
				{
					bool includeObjectInSelectionRectangle = true;
					if (vo is Visualization.Fragments.Fragment)
						includeObjectInSelectionRectangle =
							FragmentIsFullySelected((ObjectData.Containers.FragmentData) aod);
					if (includeObjectInSelectionRectangle)
						selectionRectangle.UnionWith(vo.BoundingRectangle);
				}
			}
			if (selectionRectangle.IsEmpty)
			{
				selectionRectangle = null;
				return;
			}
			selectionRectangle.Inflate(Editor.EditConfiguration.SelectionGap);
			InvalidateSelectionRectangle();
		}

		/// <summary>
		/// Only atom and bond members are checked, other member types are ignored; a null fragment
		/// or member list yields false.
		/// </summary>
		private bool FragmentIsFullySelected(ObjectData.Containers.FragmentData Fragment)
		{
			if (Fragment == null)
				return false;
			List<ObjectData.AbstractObjectData> FragmentObjects =
				Fragment.FragmentAtomsAndBonds;

			if (FragmentObjects == null)
				return false;

			foreach (ObjectData.AbstractObjectData fragmentMember in FragmentObjects)
				if (fragmentMember.MainObjectType == ObjectData.MainObjectTypes.Atom ||
				    fragmentMember.MainObjectType == ObjectData.MainObjectTypes.Bond)
					if (!selection.Contains(fragmentMember))
						return false;
			return true;
		}

		/// <summary>
		/// Called from PreSketchDraw, so the fill lies under the sketch; it is limited to the clip
		/// rectangle when one is given.
		/// </summary>
		private void DrawSelection(Graphics g, Shapes.Rectangle clipRect)
		{
			if (selectionRectangle == null || selectionRectangle.IsEmpty)
				return;
			Shapes.Rectangle r = selectionRectangle;
			if (clipRect != null)
				r = r.Intersection(clipRect);
			g.FillRectangle(Editor.EditConfiguration.SelectionBrush, r.DrawingRectangleF);
		}

		private void DrawSelectionBorder(Graphics g)
		{
			if (selectionRectangle == null) return;
			Pen p = new Pen(Editor.EditConfiguration.SelectionBorderColor,
			                Editor.EditConfiguration.SelectionBorderWidth);
			g.DrawRectangle(p, selectionRectangle.X, selectionRectangle.Y,
			                selectionRectangle.Width, selectionRectangle.Height);
		}

		/// <summary>
		/// Draws a square of HandleWidth centered on each handle of every member; a width of 6 at
		/// (100,50) fills the rectangle (97,47,6,6).
		/// </summary>
		private void DrawObjectHandles(Graphics g)
		{
			RectangleF rh = new RectangleF();
			float w = Editor.EditConfiguration.HandleWidth;
			rh.Width = w;
			rh.Height = w;
			Brush b = Editor.EditConfiguration.HandleBrush;
			foreach (ObjectData.AbstractObjectData aod in selection)
				for (int i = 0; i < aod.HandleCount; i++)
				{
					PointF p = aod.GetHandlePosition(i);
					rh.X = p.X - 0.5F * w;
					rh.Y = p.Y - 0.5F * w;
					g.FillRectangle(b, rh);
				}
		}

		#endregion

		#region Handle eventhandling

		internal ArrayList Handles => handles;

		/// <summary>
		/// Invalidates old handle areas, rebuilds the list for the current mode and invalidates the
		/// new areas; without a selection or in direct editing the list stays empty.
		/// </summary>
		private void CalculateHandles()
		{
			// alte Handlepositionen invalidieren
			foreach (AbstractHandle h in handles)
				Editor.Invalidate(h.InvalidateRectangle);
			// Handles loeschen
			handles.Clear();

			if (!SelectionActive) return;
			switch (SelectionState)
			{
				case SelectionStates.Scaling:
					AddScaleHandles();
					break;
				case SelectionStates.Rotating:
					AddRotateHandles();
					break;
			}
			// neue Handlepositionen invalidieren
			foreach (AbstractHandle h in handles)
				Editor.Invalidate(h.InvalidateRectangle);
		}

		/// <summary>
		/// Eight handles on the corners and edge centers, each pushed outward by the handle
		/// distance; none are added without a rectangle or without a scalable member.
		/// </summary>
		private void AddScaleHandles()
		{
			if (selectionRectangle == null) return;
			if (!HasScalableObjectsInSelection())
				return;
			float d = GetHandleDist();
			handles.Add(new ScaleHandle(
				               selectionRectangle.TopLine.Center +
				               new VectorF(0F, -d),
				               Editor, ScaleHandle.Locations.North));
			handles.Add(new ScaleHandle(
				               selectionRectangle.UpperRight + new VectorF(d, -d),
				               Editor, ScaleHandle.Locations.NorthEast));
			handles.Add(new ScaleHandle(
				               selectionRectangle.RightLine.Center +
				               new VectorF(d, 0F),
				               Editor, ScaleHandle.Locations.East));
			handles.Add(new ScaleHandle(
				               selectionRectangle.LowerRight + new VectorF(d, d),
				               Editor, ScaleHandle.Locations.SouthEast));
			handles.Add(new ScaleHandle(
				               selectionRectangle.BottomLine.Center +
				               new VectorF(0F, d),
				               Editor, ScaleHandle.Locations.South));
			handles.Add(new ScaleHandle(
				               selectionRectangle.LowerLeft + new VectorF(-d, d),
				               Editor, ScaleHandle.Locations.SouthWest));
			handles.Add(new ScaleHandle(
				               selectionRectangle.LeftLine.Center + new VectorF(-d, 0F),
				               Editor, ScaleHandle.Locations.West));
			handles.Add(new ScaleHandle(
				               selectionRectangle.UpperLeft + new VectorF(-d, -d),
				               Editor, ScaleHandle.Locations.NorthWest));
		}

		/// <summary>
		/// Returns true at the first member that can be scaled; every other member clears the flag,
		/// so a non-empty selection with no scalable member returns false.
		/// </summary>
		private bool HasScalableObjectsInSelection()
		{
			if (selection == null || selection.IsEmpty)
				return false;
			bool allSelectionMembersAreNotScalable = true;
			foreach (ObjectData.AbstractObjectData objectInSelection in selection)
				if (objectInSelection.CanBeScaled)
					return true;
				else
					allSelectionMembersAreNotScalable = false;
			return allSelectionMembersAreNotScalable;
		}

		/// <summary>
		/// Rotate handles go on the corners, shear handles on the edge centers, and the center
		/// handle on the pivot, which is computed here on first use.
		/// </summary>
		private void AddRotateHandles()
		{
			if (selectionRectangle == null) return;
			float d = GetHandleDist();
			handles.Add(new RotateHandle(
				               selectionRectangle.UpperRight + new VectorF(d, -d),
				               Editor, RotateHandle.Locations.UpperRight));
			handles.Add(new RotateHandle(
				               selectionRectangle.LowerRight + new VectorF(d, d),
				               Editor, RotateHandle.Locations.LowerRight));
			handles.Add(new RotateHandle(
				               selectionRectangle.LowerLeft + new VectorF(-d, d),
				               Editor, RotateHandle.Locations.LowerLeft));
			handles.Add(new RotateHandle(
				               selectionRectangle.UpperLeft + new VectorF(-d, -d),
				               Editor, RotateHandle.Locations.UpperLeft));

			handles.Add(new ShearHandle(
				               selectionRectangle.TopLine.Center +
				               new VectorF(0F, -d),
				               Editor, ShearHandle.Locations.Top));
			handles.Add(new ShearHandle(
				               selectionRectangle.BottomLine.Center +
				               new VectorF(0F, d),
				               Editor, ShearHandle.Locations.Bottom));
			handles.Add(new ShearHandle(
				               selectionRectangle.LeftLine.Center +
				               new VectorF(-d, 0F),
				               Editor, ShearHandle.Locations.Left));
			handles.Add(new ShearHandle(
				               selectionRectangle.RightLine.Center +
				               new VectorF(d, 0F),
				               Editor, ShearHandle.Locations.Right));

			handles.Add(new CenterHandle(CenterHandlePosition, Editor));
		}

		/// <summary>
		/// Converts the pixel gap to geometry units along the x axis only; if one geometry unit
		/// spans 2 pixels, 10 pixels give 5 units.
		/// </summary>
		private float GetHandleDist()
		{
			PointF lpOrigin = Editor.UnTransform(new PointF(0, 0));
			return Editor.UnTransform(new PointF(handleDistPixel, 0)).X - lpOrigin.X;
		}

		/// <summary>
		/// When set, DrawHandles draws only the center handle.
		/// </summary>
		private bool blockHandleDrawing;

		internal bool BlockHandleDrawing
		{
			get { return blockHandleDrawing; }
			set { blockHandleDrawing = value; }
		}

		private void DrawHandles(Graphics g)
		{
			foreach (AbstractHandle h in handles)
				if (h is CenterHandle || !blockHandleDrawing)
					h.Draw(g);
		}

		/// <summary>
		/// Returns the first handle in list order under the point, or null.
		/// </summary>
		internal AbstractHandle GetAboveHandle(PointF p)
		{
			foreach (AbstractHandle h in handles)
				if (h.IsAbove(p))
					return h;
			return null;
		}

		#endregion

		#region Handle Kontrollzentrum

		private bool centerHandlePositionSet = false;

		// gets calculated before the first call in rotate mode
		internal PointF CenterHandlePosition
		{
			// Computes the pivot from the selection whenever the flag is clear; the setter marks
			// it set so a position chosen by the user persists until the mode changes.
			get
			{
				if (!centerHandlePositionSet)
				{
					centerHandlePosition = GetInitialCenterHandlePosition();

					PointF tl = Selection.TopLeftPosition;
					PointF br = Selection.BottomRightPosition;

					centerHandlePosition = GetInitialCenterHandlePosition();
					centerHandlePositionSet = true;
				}
				return centerHandlePosition;
			}
			set
			{
				centerHandlePosition = value;
				centerHandlePositionSet = true;
			}
		}

		/// <summary>
		/// First collects selected bonds with exactly one atom selected, and if there are none,
		/// bonds of selected atoms that lead out of the selection.
		/// </summary>
		private PointF GetInitialCenterHandlePosition()
		{
			ArrayList leavingBonds = new ArrayList();

			foreach (ObjectData.AbstractObjectData objectInSelection in Selection)
			{
				if (objectInSelection is ObjectData.Bonds.BondData bond &&
				    IsSelectionLeavingBond(bond))
					leavingBonds.Add(bond);
			}

			if (leavingBonds.Count == 0)
			{
				foreach (ObjectData.AbstractObjectData objectInSelection in Selection)
				{
					if (objectInSelection is ObjectData.Atoms.AbstractAtomBaseData
						    atom)
					{
						for (int bondOfAtomIndex = 0;
						     bondOfAtomIndex < atom.ConnectedBondCount;
						     bondOfAtomIndex++)
						{
							ObjectData.Bonds.BondData bond =
								atom.GetConnectedBond(bondOfAtomIndex);
							if (IsSelectionLeavingBond(bond))
								leavingBonds.Add(bond);
						}
					}
				}
			}

			// With exactly one leaving bond the pivot is the position of its atom outside the
			// selection.
			if (leavingBonds.Count == 1)
			{
				ObjectData.Bonds.BondData bond =
					(ObjectData.Bonds.BondData) leavingBonds[0];

				ObjectData.Atoms.AbstractAtomBaseData resultAtom = null;

				if (Selection.Contains(bond.FirstAtom))
					resultAtom = bond.SecondAtom;
				else
					resultAtom = bond.FirstAtom;

				return resultAtom.TopLeftPosition;
			}

			// Otherwise the pivot is the midpoint of the selection extent; corners (0,0) and
			// (40,20) give (20,10).
			PointF tl = Selection.TopLeftPosition;
			PointF br = Selection.BottomRightPosition;
			return new PointF(0.5F * (tl.X + br.X), 0.5F * (tl.Y + br.Y));
		}

		/// <summary>
		/// True when exactly one of the bond's two atoms is selected, i.e. the bond crosses the
		/// selection border.
		/// </summary>
		private bool IsSelectionLeavingBond(ObjectData.Bonds.BondData bond)
		{
			int count = 0;
			if (Selection.Contains(bond.FirstAtom))
				count++;
			if (Selection.Contains(bond.SecondAtom))
				count++;
			return count == 1;
		}

		#endregion

		#region ABAA-Implementierungen

		public override void PreSketchCalculate()
		{
			base.PreSketchCalculate();
			if (state != null) state.PreSketchCalculate();
		}

		/// <summary>
		/// The state recalculates first, then the rectangle, then the handles, which are positioned
		/// from that rectangle.
		/// </summary>
		public override void PostSketchCalculate()
		{
			base.PostSketchCalculate();
			if (state != null) state.PostSketchCalculate();
			CalculateSelectionRectangle();
			CalculateHandles();
		}

		internal void CalculateFragments()
		{
			if (Selection == null)
				return;
			CalculateFragments(Selection);
		}

		/// <summary>
		/// Recalculates the visual objects of the fragment data in the given container; fragments
		/// without a visual object are skipped.
		/// </summary>
		internal void CalculateFragments(ObjectData.Containers.ObjectDataContainer Selection)
		{
			if (Selection == null)
				return;
			foreach (ObjectData.Containers.FragmentData fragmentData in Selection.Fragments)
			{
				Visualization.AbstractVisualObject
					FragmentVisualObject = Sketch.GetVisualObjectOf(fragmentData);
				FragmentVisualObject?.Recalculate();
			}
		}

		public override void PreSketchDraw(Graphics drawGraphics, Shapes.Rectangle clipRectangle)
		{
			base.PreSketchDraw(drawGraphics,clipRectangle);
			if (SelectionActive) DrawSelection(drawGraphics,clipRectangle);
			if (state != null) state.PreSketchDraw(drawGraphics,clipRectangle);
		}

		/// <summary>
		/// Drawn after the sketch in this order: border, member additions, object handles, handle
		/// highlight frame, selection handles, fragment highlight, then the state's overlay on top.
		/// </summary>
		public override void PostSketchDraw(Graphics drawGraphics, Shapes.Rectangle clipRectangle)
		{
			base.PostSketchDraw(drawGraphics,clipRectangle);
			if (SelectionActive)
			{
				DrawSelectionBorder(drawGraphics);
				DrawSelectionAdditions();
				DrawObjectHandles(drawGraphics);
				DrawHandleHighlight(drawGraphics);
				DrawHandles(drawGraphics);
			}
			DrawHighlightedFragment(drawGraphics);
			if (state != null)
				state.PostSketchDraw(drawGraphics,clipRectangle);
		}

		/// <summary>
		/// Members without a visual object are skipped.
		/// </summary>
		private void DrawSelectionAdditions()
		{
			foreach (ObjectData.AbstractObjectData objectInSelection in Selection)
			{
				Visualization.AbstractVisualObject
					selectionMember = Sketch.GetVisualObjectOf(objectInSelection);
				selectionMember?.DrawSelectionAdditions();
			}
		}
		#endregion

		#region Highlighting objects

		/// <summary>
		/// No object highlight in fragment mode; otherwise the visual object within HighlightGap is
		/// highlighted unless it is already selected or a selection handle is under the pointer.
		/// </summary>
		private void SetHighlightedObject(PointF lp)
		{
			if (InFragmentMode)
			{
				Highlight = null;
				return;
			}
			Visualization.AbstractVisualObject vo
				= Sketch.MainVisualObjectContainer
					.GetAboveVisualObject(lp,
					                      Editor.EditConfiguration.HighlightGap);
			if (vo == null)
			{
				Highlight = null;
				return;
			}
			ObjectData.AbstractObjectData result = vo.ObjectData;
			if (SelectionActive && selection.Contains(result))
				result = null;
			if (GetAboveHandle(lp) != null)
				result = null;
			Highlight = result;
		}

		#endregion

		#region Handle highlighting

		internal ObjectData.AbstractObjectData HandleHighlightObject
		{
			get { return handleHighlightObject; }
			set { handleHighlightObject = value; }
		}

		internal int HandleHighlightIndex
		{
			get { return handleHighlightIndex; }
			set { handleHighlightIndex = value; }
		}

		/// <summary>
		/// Square of HandleWidth plus HandleGap centered on the handle; width 6 and gap 4 at
		/// (100,50) give (95,45,10,10).
		/// </summary>
		private RectangleF GetHandleHighlightRect(ObjectData.AbstractObjectData aod,
		                                          int index)
		{
			PointF p = aod.GetHandlePosition(index);
			float w = Editor.EditConfiguration.HandleWidth +
			          Editor.EditConfiguration.HandleGap;
			return new RectangleF(p.X - 0.5F * w, p.Y - 0.5F * w, w, w);
		}

		/// <summary>
		/// Searches only with a selection and no selection handle under the pointer; among member
		/// handles whose enlarged square contains the pointer the nearest one wins, and the first
		/// found wins a tie.
		/// </summary>
		private void SetHighlightedHandle(PointF lp)
		{
			ObjectData.AbstractObjectData oldObject = handleHighlightObject;
			ObjectData.AbstractObjectData aod = null;
			int index = 0;
			float minDist = float.MaxValue;
			System.Drawing.PointF p = lp.DrawingPoint;
			if (SelectionActive && GetAboveHandle(lp) == null)
			{
				foreach (ObjectData.AbstractObjectData aod0 in selection)
					for (int i = 0; i < aod0.HandleCount; i++)
						if (GetHandleHighlightRect(aod0, i).Contains(p))
						{
							float d = (lp - aod0.GetHandlePosition(i)).Length;
							if (d < minDist)
							{
								aod = aod0;
								index = i;
								minDist = d;
							}
						}
			}
			// Repaints only on change, invalidating the old highlight before switching and the new
			// one after.
			if (aod != oldObject || index != handleHighlightIndex)
			{
				InvalidateHandleHighlight();
				handleHighlightObject = aod;
				handleHighlightIndex = index;
				InvalidateHandleHighlight();
			}
		}

		private void InvalidateHandleHighlight()
		{
			if (handleHighlightObject != null)
			{
				RectangleF h = GetHandleHighlightRect(handleHighlightObject,
				                                      handleHighlightIndex);
				// Grows the area by 10 on each side so the highlight frame's pen is covered.
				h.Inflate(10, 10);
				Editor.Invalidate(new Shapes.Rectangle(h));
			}
		}

		private void DrawHandleHighlight(Graphics g)
		{
			if (handleHighlightObject != null)
			{
				RectangleF h = GetHandleHighlightRect(handleHighlightObject,
				                                      handleHighlightIndex);
				Pen p = new Pen(Editor.EditConfiguration.HandleBorderColor,
				                Editor.EditConfiguration.HandleBorderWidth);
				g.DrawRectangle(p, h.X, h.Y, h.Width, h.Height);
			}
		}

		#endregion

		#region Molecule seection

		public bool MoleculeSelectionBehaviour
		{
			get { return moleculeSelectionBehaviour; }
			set { moleculeSelectionBehaviour = value; }
		}

		/// <summary>
		/// Unlike the arrow keys, this tests Ctrl as a bit, so Ctrl held with other modifiers also
		/// counts.
		/// </summary>
		private bool InFragmentMode =>
			MoleculeSelectionBehaviour ||
			(Control.ModifierKeys & Keys.Control) == Keys.Control;

		private void SketchChanged(object sender, EventArgs e) =>
			sketchChanged = true;

		private void ConfigurationChanged(object sender, EventArgs e) =>
			sketchChanged = true;

		/// <summary>
		/// Rebuilds the fragment list: fragment data comes from the first atom's Fragment, else
		/// from the first bond through GetFragmentForObject, and is added into that container
		/// before wrapping it; containers with neither are skipped.
		/// </summary>
		private void GetFragments()
		{
			ObjectData.Containers.ObjectDataContainer[] fragmentObjects =
				Sketch.MainDataObjectContainer.FragmentObjects;
			fragments.Clear();
			foreach (ObjectData.Containers.ObjectDataContainer container in fragmentObjects)
			{
				ObjectData.Containers.FragmentData fragment = null;
				List<ObjectData.Atoms.AbstractAtomBaseData> containerAtoms =
					container.Atoms;
				if (containerAtoms.Count > 0)
					fragment = containerAtoms[0].Fragment;
				if (fragment == null)
				{
					List<ObjectData.Bonds.BondData> containerBonds =
						container.Bonds;
					if (containerBonds.Count > 0)
						fragment = container.GetFragmentForObject(containerBonds[0]);
				}
				if (fragment != null)
				{
					container.Add(fragment);
					fragments.Add(new FragmentObject(container, Sketch));
				}
			}
		}

		/// <summary>
		/// Rebuilds the list only when the dirty flag is set.
		/// </summary>
		private List<FragmentObject> Fragments
		{
			get
			{
				if (sketchChanged)
				{
					GetFragments();
					sketchChanged = false;
				}
				return fragments;
			}
		}

		/// <summary>
		/// Among fragments whose rectangle contains the point, skips those already fully selected
		/// and picks the one whose rectangle center is nearest; centers at distances 5 and 12 pick
		/// the first.
		/// </summary>
		private FragmentObject GetFragmentAt(PointF p)
		{
			FragmentObject fragment = null;
			float minDist = float.MaxValue;
			for (int i = 0; i < Fragments.Count; i++)
			{
				Shapes.Rectangle visualRectangle = Fragments[i].VisualRectangle;
				if (visualRectangle.Contains(p))
				{
					if (SelectionActive)
					{
						bool isCompletelySelected = true;
						foreach (
							ObjectData.AbstractObjectData objectInFragment in
								Fragments[i].Container)
						{
							if (!selection.Contains(objectInFragment))
							{
								isCompletelySelected = false;
								break;
							}
						}
						if (isCompletelySelected)
							continue;
					}
					float dist = (p - visualRectangle.Center).Length;
					if (dist < minDist)
					{
						fragment = Fragments[i];
						minDist = dist;
					}
				}
			}
			return fragment;
		}

		internal FragmentObject HighlightedFragment => highlightedFragment;

		private void InvalidateHighlightFragment()
		{
			if (highlightedFragment != null)
			{
				Shapes.Rectangle r = (Shapes.Rectangle)
					highlightedFragment.VisualRectangle.Clone();
				r.Inflate(handleDistPixel);
				Editor.Invalidate(r);
			}
		}

		/// <summary>
		/// Fragments are highlighted only in fragment mode and outside the selection rectangle; a
		/// change repaints the old and new areas.
		/// </summary>
		private void SetHighlightedFragment(PointF p)
		{
			FragmentObject newHighlightedFragment = null;
			if (InFragmentMode && !AboveSelection(p))
				newHighlightedFragment = GetFragmentAt(p);

			if (newHighlightedFragment != highlightedFragment)
			{
				InvalidateHighlightFragment();
				highlightedFragment = newHighlightedFragment;
				InvalidateHighlightFragment();
			}
		}

		internal void ClearHighlightedFragment()
		{
			if (highlightedFragment != null)
			{
				InvalidateHighlightFragment();
				highlightedFragment = null;
			}
		}

		/// <summary>
		/// Fills the grown fragment rectangle with SelectionColor at alpha 128, so the sketch stays
		/// visible underneath.
		/// </summary>
		private void DrawHighlightedFragment(Graphics g)
		{
			if (highlightedFragment != null)
			{
				Shapes.Rectangle b = (Shapes.Rectangle)
					highlightedFragment.VisualRectangle.Clone();
				b.Inflate(Editor.EditConfiguration.SelectionGap);
				Color color = Color.FromArgb(128,
				                             Editor.EditConfiguration.
				                                    SelectionColor);
				g.FillRectangle(new SolidBrush(color), b.DrawingRectangleF);
			}
		}

		#endregion

		#region Cursor handling

		/// <summary>
		/// Follows roughly the priority of DetermineState: a handle supplies its own cursor, and
		/// only the area inside the selection rectangle shows the move cursor.
		/// </summary>
		private void SetCursor(PointF lp)
		{
			AbstractHandle ah = GetAboveHandle(lp);
			if (ah != null)
				Editor.Cursor = ah.AboveCursor;

			else if (handleHighlightObject != null)
				Editor.Cursor = Cursors.Arrow;

			else if (Highlight != null)
				Editor.Cursor = Cursors.Arrow;

			else if (AboveSelection(lp))
				Editor.Cursor = Cursors.SizeAll;

			else
				Editor.Cursor = Cursors.Arrow;
		}

		#endregion

		#region Atom typing overrides

		/// <summary>
		/// Atoms supplied by the base take precedence; selected atoms are used only when the base
		/// supplied none.
		/// </summary>
		protected override void GetAtomsForAtomTyping(List<ObjectData.Atoms.AbstractAtomBaseData> AtomList)
		{
			base.GetAtomsForAtomTyping(AtomList);
			if (AtomList.Count > 0)
				return;
			if (selection == null || selection.IsEmpty)
				return;
			AtomList.AddRange(selection.Atoms);
		}

		/// <summary>
		/// Only a non-empty selection enters direct editing; the mode is written to the field, so
		/// the pivot flag stays as it was.
		/// </summary>
		private void AtomTypingTool_AtomTypingInitialized(object sender, EventArgs e)
		{
			if (selection != null && !selection.IsEmpty)
			{
				DirectEditState newState = new DirectEditState(this);
				if (state != null)
					state.BeforeStateChange();
				state = newState;
				selectionState = SelectionStates.DirectEditing;
			}
		}

		private void AtomTypingTool_AtomTypingEnded(object sender, AtomTypingTool.AtomTypingEndedEventArgs e)
		{
			ResetState();
		}

		#endregion

		#region Eventhandling von O3DO

		/// <summary>
		/// Mirrors the ObjectDataReplaced override for the main container, acting on the selection
		/// only.
		/// </summary>
		private void MainDataObjectContainer_ObjectDataReplaced(object sender, ObjectData.Containers.ObjectDataReplacedEventArgs e)
		{
			if (e == null)
				return;
			if (Selection != null && Selection.Contains(e.OldReference))
				Selection.Replace(e.OldReference, e.NewReference);
		}

		/// <summary>
		/// Unlike the ObjectDataRemoved override, this leaves an emptied selection in place instead
		/// of destroying it.
		/// </summary>
		private void MainDataObjectContainer_ObjectDataRemoved(object sender, ObjectData.Containers.ObjectDataEventArgs e)
		{
			if (e == null)
				return;
			if (Selection != null && Selection.Contains(e.ObjectData))
				Selection.Remove(e.ObjectData);
		}
		#endregion

		#region Propertys

		public bool SelectionActive => selection != null;

		public ObjectData.Containers.ObjectDataContainer Selection => selection;

		private ObjectData.Containers.ObjectDataContainer selectionWithoutFragments = null;

		/// <summary>
		/// Cached copy of the selection without fragment data, rebuilt after any selection handler
		/// clears it; null without a selection.
		/// </summary>
		public ObjectData.Containers.ObjectDataContainer SelectionWithoutFragments
		{
			get
			{
				if (Selection == null)
					return null;
				if (selectionWithoutFragments == null)
				{
					selectionWithoutFragments =
						new ObjectData.Containers.ObjectDataContainer();
					foreach (ObjectData.AbstractObjectData selectionMember in
						Selection)
					{
						if (!(selectionMember is ObjectData.Containers.FragmentData))
						{
							selectionWithoutFragments.Add(selectionMember);
						}
					}
				}
				return selectionWithoutFragments;
			}
		}

		#endregion

		#region Selection Management

		/// <summary>
		/// The action is built from the selection before it is destroyed, so removals made by the
		/// action find no selection to update; one event fires at the end.
		/// </summary>
		public void DeleteSelection()
		{
			if (SelectionActive)
			{
				Actions.IAction deleteAction =
					new Actions.DeleteObjectDataEnumerationAction(Sketch, selection);
				AddSelectionChangedEventBlocker();
				DestroySelection();
				PerformUndoableUserAction(deleteAction);
				CalculateAndUpdate();
				RemoveSelectionChangedEventBlocker();
				FireSelectionChangedEvent();
			}
		}

		public event Selections.SelectionChangedEventHandler SelectionChanged;

		public void AddSelectionChangedEventBlocker()
		{
			selectionChangedEventBlockerCount++;
		}

		public void RemoveSelectionChangedEventBlocker()
		{
			selectionChangedEventBlockerCount--;
		}

		/// <summary>
		/// Builds a new Selection wrapper on every call, or passes null when nothing is selected.
		/// </summary>
		internal void FireSelectionChangedEvent()
		{
			if (selectionChangedEventBlockerCount == 0)
			{
				Selections.Selection newSelection = null;
				if (SelectionActive)
					newSelection = new Selections.Selection(selection);
				Selections.SelectionChangedEventArgs args =
					new Selections.SelectionChangedEventArgs(newSelection);
				SelectionChanged?.Invoke(this,args);
			}
		}

		/// <summary>
		/// Tests against the rectangle already grown by SelectionGap.
		/// </summary>
		public bool AboveSelection(PointF lp) =>
			selectionRectangle != null && selectionRectangle.Contains(lp);

		/// <summary>
		/// Creates a new instance on every read; null when no object handle is hovered.
		/// </summary>
		public ObjectHandleData ObjectHandleData
		{
			get
			{
				if (handleHighlightObject == null)
					return null;
				return new ObjectHandleData(handleHighlightObject, handleHighlightIndex);
			}
		}

		#endregion

		#region Nested class for highlighting fragments

		/// <summary>
		/// Pairs a fragment container with a bounding rectangle computed once at construction; it
		/// stays fixed until Fragments rebuilds the list.
		/// </summary>
		internal class FragmentObject
		{
			private ObjectData.Containers.ObjectDataContainer container;
			private Sketch sketch;
			private Shapes.Rectangle visualRectangle;

			public FragmentObject(ObjectData.Containers.ObjectDataContainer container,
			                      Sketch sketch)
			{
				this.container = container;
				this.sketch = sketch;
				SetVisualRectangle();
			}

			private void SetVisualRectangle()
			{
				visualRectangle = new Shapes.Rectangle();
				foreach (ObjectData.AbstractObjectData containerMember in container)
				{
					Visualization.AbstractVisualObject vo =
						sketch.GetVisualObjectOf(containerMember);
					if (vo != null)
						visualRectangle.UnionWith(vo.BoundingRectangle);
				}
			}

			public ObjectData.Containers.ObjectDataContainer Container => container;

			public Shapes.Rectangle VisualRectangle => visualRectangle;
		}

		#endregion

		/// <summary>
		/// Forwards the notification to the running gesture state, if any.
		/// </summary>
		public override void EditorDeactivated()
		{
			base.EditorDeactivated();
			if (State != null) State.EditorDeactivated();
		}
	}
}
