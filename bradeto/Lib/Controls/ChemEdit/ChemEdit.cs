/*
 * Couples a Sketch to a scrolling, zooming paint surface. Mouse, key and focus events are turned
 * into sketch coordinates and handed to the one active tool, which edits the sketch. Edits started
 * from outside the tools go through PerformUserAction: it runs IAction objects, stores the undo
 * actions they return as one step in the UndoHandler, recalculates and raises UserActionPerformed.
 * Painting draws the page frame, the tool's underlay, the sketch and the tool's overlay, while the
 * sketch's Calculated and Invalidated events set the scroll area and the repaint regions. Import,
 * export, clipboard and metafile calls mostly hand on to a Sketch, either the edited one or a
 * temporary one built from host data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Clipboard;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.DataTransfer;
using bradeto.Lib.Controls.ChemEdit.ContextMenu;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.Selections;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Utils;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit
{
	/// <summary>
	/// ScalePercent applies the new scale only when Accept on these arguments is still true after
	/// every handler has run.
	/// </summary>
	public delegate void ScalePercentChangedEventHandler(object sender, ScalePercentChangedEventArgs e);
	public delegate void ViewModeChangedEventHandler(ChemEdit.ViewModes ViewMode);
	/// <summary>
	/// Returning false makes CleanChemistry leave the sketch untouched; on true the cleaned string
	/// replaces the sketch as an undoable step.
	/// </summary>
	public delegate bool CleanChemistryEventHandler(string DirtyChemistry, out string CleanedChemistry);

	/// <summary>
	/// The editor control: it shows a sketch on a scrolling, zooming page and edits it with the
	/// active tool; undo and redo, the clipboard, import, export and printing hand on to
	/// <see cref="Sketch"/>, <see cref="UndoHandler"/>, the tools and the actions.
	/// Sketch coordinates are points, the page unit of the control.
	/// </summary>
	public class ChemEdit : ScrollingPaintBox
	{
		/// <summary>
		/// Normal bounds the scroll area by the content alone; the other modes also take in the
		/// page rectangle and draw its frame, and choosing PageWidth also fits the page width to
		/// the view.
		/// </summary>
		public enum ViewModes { Normal, Layout, PageWidth }
		public enum FlipAction { FlipHorizontal, FlipVertical }

		/// <summary>
		/// Serves as the default paste location and as the margin added to the right and below the
		/// content in UpdateBoundingBox, FitContent and FitWidth.
		/// </summary>
		internal static readonly PointF STANDARDPASTELOCATION = new PointF(50f, 50f);
		/// <summary>
		/// 72 points per inch over 25.4 mm per inch gives about 2.835, so 210 mm is about 595.3
		/// points.
		/// </summary>
		const float POINTS_PER_MM = 72f / 25.4f;

		Sketch sketch;
		UndoHandler undoHandler = new UndoHandler();
		EditConfiguration editConfiguration = new EditConfiguration();
		ChemEditIEditorImplementation editor;
		ITool activeTool;
		ViewModes viewMode = ViewModes.Normal;
		/// <summary>
		/// Created once from the control with point units, so calculations measure in the same unit
		/// the painting uses; it is disposed in Dispose.
		/// </summary>
		Graphics calcGraphics;
		/// <summary>
		/// True from a left button press that is not a handled double click until the left button
		/// is released; it makes mouse moves go to MouseDrag instead of MouseMove.
		/// </summary>
		bool dragging = false;
		/// <summary>
		/// Nesting counter: SelectionChanged fires only while it is zero, so each Start must be
		/// matched by an End.
		/// </summary>
		int selectionChangedEventBlocking = 0;
		bool embedded = false;

		public ChemEdit()
		{
			this.PageUnit = GraphicsUnit.Point;
			this.calcGraphics = this.CreateGraphics();
			this.calcGraphics.PageUnit = GraphicsUnit.Point;
			this.editor = new ChemEditIEditorImplementation(this);
			this.sketch = new Sketch(new SketchConfiguration());
			this.sketch.Invalidated += new InvalidatedEventHandler(sketch_Invalidated);
			this.sketch.Calculated += new SketchCalculatedEventHandler(sketch_Calculated);
			// The undo handler's events are passed on with this control as sender.
			this.undoHandler.UndoAvailableChanged += delegate(object sender, EventArgs e) { OnEvent(UndoAvailableChanged); };
			this.undoHandler.RedoAvailableChanged += delegate(object sender, EventArgs e) { OnEvent(RedoAvailableChanged); };
			this.undoHandler.ModifiedChanged += delegate(object sender, EventArgs e) { OnEvent(ModifiedChanged); };
			// activeTool is still null here, so the setter skips Deactivate; every handler that
			// calls activeTool depends on this having run.
			this.ActiveTool = Tools.Tools.SelectTool;
			// The handlers are attached above first, so if this raises Calculated the bounding box
			// is already set.
			this.sketch.CalculateAll(this.calcGraphics);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.calcGraphics.Dispose();
			base.Dispose(disposing);
		}

		#region events

		public event EventHandler ActiveToolChanged;
		public event EventHandler ModifiedChanged;
		public event EventHandler UndoAvailableChanged;
		public event EventHandler RedoAvailableChanged;
		public event EventHandler UserActionPerformed;
		public event ScalePercentChangedEventHandler ScalePercentChanged;
		public event SelectionChangedEventHandler SelectionChanged;
		public event ToolEventHandler ToolEvent;
		public event ToolActionHintEventHandler ActionHintChanged;
		public event ShowMessageEvent ShowMessage;
		public event ViewModeChangedEventHandler OnViewModeChanged;
		public event ContextMenuRequestEventHandler ContextMenuRequest;

		void OnEvent(EventHandler handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		internal void FireUserActionPerformedEvent()
		{
			OnEvent(UserActionPerformed);
		}

		internal void FireToolEvent(ToolEventEventArgs e)
		{
			if (ToolEvent != null)
				ToolEvent(this, e);
		}

		internal void StartSelectionChangedEventBlocking()
		{
			selectionChangedEventBlocking++;
		}

		/// <summary>
		/// The event is raised only once the counter is back at zero: after Start, Start, End(true)
		/// nothing fires, and the next End(true) fires it.
		/// </summary>
		internal void EndSelectionChangedEventBlocking(bool fire)
		{
			selectionChangedEventBlocking--;
			if (fire)
				OnSelectionChanged();
		}

		/// <summary>
		/// Passes a Selection built from the active tool's selection, or null when the tool
		/// provides none or has none active.
		/// </summary>
		void OnSelectionChanged()
		{
			if (selectionChangedEventBlocking == 0 && SelectionChanged != null)
				SelectionChanged(this, new SelectionChangedEventArgs(SelectionContainer == null ? null : new Selection(SelectionContainer)));
		}

		#endregion events

		#region configurations and coordinates

		internal Graphics CalcGraphics
		{
			get { return calcGraphics; }
		}

		public EditConfiguration EditConfiguration
		{
			get { return editConfiguration; }
			set { editConfiguration = value; }
		}

		public SketchConfiguration SketchConfiguration
		{
			get { return sketch.Configuration; }
			set
			{
				sketch.Configuration = value;
				Recalculate();
			}
		}

		internal UndoHandler UndoHandler
		{
			get { return undoHandler; }
		}

		/// <summary>
		/// Maps sketch points to device pixels through the paint box's scale and scroll.
		/// </summary>
		internal PointF Transform(PointF sketchPoint)
		{
			return new PointF(ToDevicePoint(sketchPoint.DrawingPoint));
		}

		internal VectorF Transform(VectorF sketchVector)
		{
			// Transforming the vector and the origin and taking the difference cancels any offset
			// ToDevicePoint adds, so only the scaling acts on the vector.
			return Transform(new PointF(sketchVector.X, sketchVector.Y)) - Transform(new PointF(0, 0));
		}

		internal PointF UnTransform(PointF devicePoint)
		{
			return new PointF(ToLogicalPoint(devicePoint.DrawingPoint));
		}

		internal VectorF UnTransform(VectorF deviceVector)
		{
			return UnTransform(new PointF(deviceVector.X, deviceVector.Y)) - UnTransform(new PointF(0, 0));
		}

		/// <summary>
		/// Turns mouse coordinates in pixels into sketch points.
		/// </summary>
		public PointF UnTransform(int x, int y)
		{
			return UnTransform(new PointF(x, y));
		}

		/// <summary>
		/// The corners are rounded outwards and widened by one pixel on each side. For corners
		/// (10.4, 20.7) and (30.2, 40.1): left 9, top 19, width 31 - 9 + 2 = 24, height 41 - 19 + 2
		/// = 24.
		/// </summary>
		internal void AddInvalidationRectangle(Rectangle rect)
		{
			PointF ul = Transform(rect.UpperLeft);
			PointF lr = Transform(rect.LowerRight);
			int left = (int)Math.Floor(ul.X) - 1;
			int top = (int)Math.Floor(ul.Y) - 1;
			this.Invalidate(new System.Drawing.Rectangle(left, top, (int)Math.Ceiling(lr.X) - left + 2, (int)Math.Ceiling(lr.Y) - top + 2));
		}

		void sketch_Invalidated(object sender, InvalidatedEventArgs e)
		{
			AddInvalidationRectangle(e.Rectangle);
		}

		void sketch_Calculated(object sender, SketchCalculatedEventArgs e)
		{
			UpdateBoundingBox();
		}

		#endregion configurations and coordinates

		#region page and view

		/// <summary>
		/// Page size in millimetres; the setters recompute the scroll area, which only the page
		/// view modes use.
		/// </summary>
		float pageWidthMM = 210f;
		float pageHeightMM = 297f;

		public float PageWidthMM
		{
			get { return pageWidthMM; }
			set { pageWidthMM = value; UpdateBoundingBox(); }
		}

		public float PageHeightMM
		{
			get { return pageHeightMM; }
			set { pageHeightMM = value; UpdateBoundingBox(); }
		}

		public System.Drawing.PointF HardMarginTopLeftMM { get; set; }
		public System.Drawing.PointF HardMarginBottomRightMM { get; set; }
		public System.Drawing.PointF PageMarginTopLeftMM { get; set; }
		public System.Drawing.PointF PageMarginBottomRightMM { get; set; }

		/// <summary>The page in points.</summary>
		RectangleF PageRectangle
		{
			// 210 × 297 mm gives about 595.3 × 841.9 points.
			get { return new RectangleF(0, 0, pageWidthMM * POINTS_PER_MM, pageHeightMM * POINTS_PER_MM); }
		}

		/// <summary>The part of the page inside the margins, in points.</summary>
		RectangleF PrintableRectangle
		{
			get
			{
				// Each side takes the larger of the page margin and the hard margin; right and
				// bottom are distances from the right and bottom edges.
				float left = Math.Max(PageMarginTopLeftMM.X, HardMarginTopLeftMM.X) * POINTS_PER_MM;
				float top = Math.Max(PageMarginTopLeftMM.Y, HardMarginTopLeftMM.Y) * POINTS_PER_MM;
				float right = Math.Max(PageMarginBottomRightMM.X, HardMarginBottomRightMM.X) * POINTS_PER_MM;
				float bottom = Math.Max(PageMarginBottomRightMM.Y, HardMarginBottomRightMM.Y) * POINTS_PER_MM;
				RectangleF page = PageRectangle;
				// With 20 mm margins left and right on a 210 mm page: 56.7 points each, so the
				// width is 595.3 - 56.7 - 56.7 = 481.9 points.
				return new RectangleF(left, top, page.Width - left - right, page.Height - top - bottom);
			}
		}

		public ViewModes ViewMode
		{
			get { return viewMode; }
			set
			{
				// Setting the same mode does nothing; otherwise the scroll area is updated before
				// a page width fit so the fit works on the new area.
				if (viewMode == value)
					return;
				viewMode = value;
				UpdateBoundingBox();
				if (viewMode == ViewModes.PageWidth)
					ViewPageWidth();
				this.Invalidate();
				if (OnViewModeChanged != null)
					OnViewModeChanged(viewMode);
			}
		}

		public float ScalePercent
		{
			get { return this.ScaleFactor * 100f; }
			// The event is raised even for a value that is then ignored; a value of zero or less
			// never changes the scale, and 150 gives a ScaleFactor of 1.5.
			set
			{
				ScalePercentChangedEventArgs e = new ScalePercentChangedEventArgs(value);
				if (ScalePercentChanged != null)
					ScalePercentChanged(this, e);
				if (e.Accept && value > 0)
					this.ScaleFactor = value / 100f;
			}
		}

		/// <summary>
		/// The scroll area always starts at the origin. With content ending at right 300 and bottom
		/// 200 it becomes 350 × 250; an empty sketch in Normal mode gives an empty box.
		/// </summary>
		void UpdateBoundingBox()
		{
			RectangleF box = new RectangleF(0, 0, 0, 0);
			if (!IsEmpty)
			{
				RectangleF content = sketch.BoundingRectangle;
				box = RectangleF.Union(box, new RectangleF(0, 0, content.Right + STANDARDPASTELOCATION.X, content.Bottom + STANDARDPASTELOCATION.Y));
			}
			if (viewMode != ViewModes.Normal)
				box = RectangleF.Union(box, PageRectangle);
			this.BoundingBox = box;
		}

		/// <summary>Sets the scale so that a width and height in points fill the view (a height of
		/// float.MaxValue / 2 leaves the height free: the width fills the view).</summary>
		void FitView(float width, float height)
		{
			// A zero or negative size would give an infinite or negative factor, so such sizes
			// leave the scale unchanged.
			if (width <= 0 || height <= 0)
				return;
			// twice: a scroll bar that the first fit brings or takes changes the view
			for (int pass = 0; pass < 2; pass++)
			{
				RectangleF visible = this.VisibleBox;
				// With a bounded height the smaller of the two ratios is used so both dimensions
				// fit. For example a visible width of 400 for a wanted width of 800 gives 0.5 and
				// halves the scale; on the second pass the factor is near 1 unless a scroll bar
				// changed the view.
				float factor = visible.Width / width;
				if (height < float.MaxValue / 2)
					factor = Math.Min(factor, visible.Height / height);
				// Goes through ScalePercent, so ScalePercentChanged handlers can refuse each pass.
				this.ScalePercent = this.ScalePercent * factor;
			}
			// Every fitted area starts at the origin, so the view scrolls back there.
			this.ScrollTo(new System.Drawing.PointF(0, 0));
		}

		/// <summary>
		/// Uses the same extent as UpdateBoundingBox, so the whole scroll area fits the view.
		/// </summary>
		public void FitContent()
		{
			RectangleF content = sketch.BoundingRectangle;
			FitView(content.Right + STANDARDPASTELOCATION.X, content.Bottom + STANDARDPASTELOCATION.Y);
		}

		public void FitWidth()
		{
			RectangleF content = sketch.BoundingRectangle;
			FitView(content.Right + STANDARDPASTELOCATION.X, float.MaxValue / 2);
		}

		public void ViewPageWidth()
		{
			FitView(PageRectangle.Width, float.MaxValue / 2);
		}

		public void ViewWholePage()
		{
			FitView(PageRectangle.Width, PageRectangle.Height);
		}

		public bool FitsOnPaper()
		{
			// An empty sketch counts as fitting.
			return IsEmpty || PrintableRectangle.Contains(sketch.BoundingRectangle);
		}

		/// <summary>Scales and moves the whole sketch into the printable part of the page (undoable).</summary>
		public void FitToPaper()
		{
			if (FitsOnPaper())
				return;
			// a transformation scales the positions only: the labels' margins around them keep their size
			RectangleF drawn = sketch.BoundingRectangle;
			RectangleF content = sketch.MainDataObjectContainer.BoundingRectangle;
			RectangleF paper = PrintableRectangle;
			// The paper is shrunk by how far the drawn labels reach beyond the object positions on
			// each side, so the labels still fit once the positions are scaled.
			paper = RectangleF.FromLTRB(paper.Left + content.Left - drawn.Left, paper.Top + content.Top - drawn.Top,
				paper.Right - (drawn.Right - content.Right), paper.Bottom - (drawn.Bottom - content.Bottom));
			// Capped at 1, so the sketch is only ever shrunk: content 1000 points wide on 500
			// points of paper gives 0.5.
			float factor = Math.Min(1f, Math.Min(paper.Width / content.Width, paper.Height / content.Height));
			TransformationF t = new TransformationF();
			t.Translate(-content.X, -content.Y);
			t.Scale(factor, factor);
			t.Translate(paper.X, paper.Y);
			// The content list is copied before the action changes the objects.
			PerformUserAction(new TransformObjectDataEnumerationAction(sketch, new List<AbstractObjectData>(sketch.MainDataObjectContainer), t));
		}

		public void Print(PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			// Point units make sketch coordinates land on paper at the same size as on screen.
			g.PageUnit = GraphicsUnit.Point;
			g.SmoothingMode = SmoothingMode.HighQuality;
			sketch.Print(g);
		}

		#endregion page and view

		#region display

		protected override void LogicalPaint(Graphics g, RectangleF clipRectangle)
		{
			g.Clear(this.BackColor);
			g.SmoothingMode = SmoothingMode.HighQuality;
			// Outside Normal mode the page is framed; a pen of width 0 in GDI+ draws the thinnest
			// line at every scale.
			if (viewMode != ViewModes.Normal)
			{
				RectangleF page = PageRectangle;
				using (Pen pen = new Pen(Color.Gray, 0))
					g.DrawRectangle(pen, page.X, page.Y, page.Width, page.Height);
			}
			Rectangle clip = new Rectangle(clipRectangle);
			// The tool draws under the sketch first and over it after, so its marks can sit behind
			// and in front of the objects.
			activeTool.PreSketchDraw(g, clip);
			sketch.Draw(g, clipRectangle);
			activeTool.PostSketchDraw(g, clip);
		}

		/// <summary>Calculates the whole sketch anew and repaints it.</summary>
		public void Recalculate()
		{
			// Calculates every object anew, unlike CalculateAndRefresh, which calculates
			// incrementally between the tool's calculation hooks.
			sketch.CalculateAll(calcGraphics);
			UpdateBoundingBox();
			this.Refresh();
		}

		void CalculateAndRefresh()
		{
			activeTool.PreSketchCalculate();
			sketch.Calculate(calcGraphics);
			activeTool.PostSketchCalculate();
			// Refresh repaints at once, so the new state is on screen before events fire.
			this.Refresh();
		}

		#endregion display

		#region tools

		public Tools.Tools ActiveTool
		{
			get { return activeTool.ToolType; }
			set
			{
				if (activeTool != null)
				{
					// Choosing the tool type already active does nothing.
					if (activeTool.ToolType == value)
						return;
					activeTool.Deactivate();
				}
				// The old tool is deactivated before the new one is created.
				ITool tool = ToolFactory.CreateTool(value, editor);
				if (tool == null)
					return;
				// One SelectTool class serves both SelectTool and SelectMoleculeTool; this flag
				// tells them apart.
				if (tool is Tools.SelectTool.SelectTool)
					((Tools.SelectTool.SelectTool)tool).MoleculeSelectionBehaviour = value == Tools.Tools.SelectMoleculeTool;
				// ChargeDecreaseTool gives a step of -1, every other charge tool type +1.
				if (tool is Tools.ChargeTool.ChargeTool)
					((Tools.ChargeTool.ChargeTool)tool).ChargeStep = value == Tools.Tools.ChargeDecreaseTool ? -1 : 1;
				if (tool is ISelectionProvidingTool)
					((ISelectionProvidingTool)tool).SelectionChanged += delegate(object sender, SelectionChangedEventArgs e) { OnSelectionChanged(); };
				if (tool is IActionHintProvidingTool)
					((IActionHintProvidingTool)tool).OnActionHint += delegate(object sender, ToolActionHintEventArgs e)
					{
						if (ActionHintChanged != null)
							ActionHintChanged(this, e);
					};
				activeTool = tool;
				// The tool gets the sketch before Activate runs.
				tool.Sketch = sketch;
				tool.Activate();
				this.Invalidate();
				OnEvent(ActiveToolChanged);
				// Tells the host the new tool's selection, which is null for tools that provide
				// none.
				OnSelectionChanged();
			}
		}

		public ToolData ActiveToolData
		{
			get { return activeTool.ToolData; }
			set { activeTool.ToolData = value; }
		}

		public void PerformToolAction(object hint)
		{
			activeTool.PerformAction(hint);
		}

		/// <summary>
		/// Only tools derived from AbstractTool can claim keys; IsInputKey uses this so keys such
		/// as arrows reach OnKeyDown.
		/// </summary>
		public bool WantsKey(Keys key, Keys modifiers)
		{
			AbstractTool tool = activeTool as AbstractTool;
			return tool != null && tool.WantsKey(key, modifiers);
		}

		public void NotifyApplicationDeactivated()
		{
			activeTool.EditorDeactivated();
		}

		/// <summary>While the host shows a context menu, the click that closes it does not edit.</summary>
		public bool ShowingContextMenu { get; set; }

		/// <summary>Whether a host embeds the editor (kept for the host).</summary>
		public void SetEmbedded(bool embedded)
		{
			this.embedded = embedded;
		}

		ObjectDataContainer SelectionContainer
		{
			get
			{
				ISelectionProvidingTool tool = activeTool as ISelectionProvidingTool;
				// Null when the tool provides no selection or none is active; copy, cut, delete
				// and flip depend on this.
				return tool != null && tool.SelectionActive ? tool.Selection : null;
			}
		}

		#endregion tools

		#region mouse and keys

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The tool gets the position in sketch coordinates.
			if (dragging)
				activeTool.MouseDrag(e, UnTransform(e.X, e.Y));
			else
				activeTool.MouseMove(e, UnTransform(e.X, e.Y));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Focus first, so key events come here even when the click is ignored.
			this.Focus();
			// The click that closes a host context menu only clears the flag.
			if (ShowingContextMenu)
			{
				ShowingContextMenu = false;
				return;
			}
			if (e.Button != MouseButtons.Left)
				return;
			PointF p = UnTransform(e.X, e.Y);
			// A double click the tool does not accept is handled as a new press that starts a
			// drag.
			if (e.Clicks == 2 && activeTool.AllowsDoubleClick(e, p))
			{
				dragging = false;
				activeTool.MouseDoubleClick(e, p);
			}
			else
			{
				dragging = true;
				activeTool.MouseDown(e, p);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// A left release reaches the tool only when the press started a drag here; a right
			// release asks the host for a context menu.
			if (e.Button == MouseButtons.Left && dragging)
			{
				dragging = false;
				activeTool.MouseUp(e, UnTransform(e.X, e.Y));
			}
			else if (e.Button == MouseButtons.Right && ContextMenuRequest != null)
			{
				ContextMenuRequest(this, new ContextMenuRequestEventArgs(this, e.Location, GetContextMenuRequest(UnTransform(e.X, e.Y))));
			}
		}

		/// <summary>
		/// A selection under the point wins, then a highlighted object, then the menu of the
		/// control itself.
		/// </summary>
		AbstractContextMenuRequest GetContextMenuRequest(PointF p)
		{
			ISelectionProvidingTool selectionTool = activeTool as ISelectionProvidingTool;
			if (selectionTool != null && selectionTool.SelectionActive && selectionTool.AboveSelection(p))
				return new ObjectDataListContextMenuRequest();
			IHighlightProvidingTool highlightTool = activeTool as IHighlightProvidingTool;
			if (highlightTool != null && highlightTool.Highlight != null)
				return new ObjectDataContextMenuRequest(highlightTool.Highlight);
			return new ControlContextMenuRequest();
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			activeTool.MouseEnter();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			activeTool.MouseLeave();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			activeTool.FocusGained();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// The tool is not told when focus only moves into a child of the control.
			if (!this.ContainsFocus)	// not when it moves into the tool's own box (text, atom typing)
				activeTool.FocusLost();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// The key and its modifiers are split before the tool is asked.
			return WantsKey(keyData & Keys.KeyCode, keyData & Keys.Modifiers) || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			activeTool.KeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			activeTool.KeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			activeTool.KeyPressed(e);
		}

		#endregion mouse and keys

		#region undo and redo

		public bool Modified
		{
			get { return undoHandler.Modified; }
		}

		public void ResetModifiedFlag()
		{
			undoHandler.ResetModifiedFlag();
		}

		public bool UndoAvailable
		{
			get { return undoHandler.UndoAvailable; }
		}

		public bool RedoAvailable
		{
			get { return undoHandler.RedoAvailable; }
		}

		public void Undo()
		{
			// The tool's running operation is cancelled before the sketch changes under it.
			activeTool.CancelOperation();
			undoHandler.Undo();
			CalculateAndRefresh();
			FireUserActionPerformedEvent();
		}

		public void Redo()
		{
			activeTool.CancelOperation();
			undoHandler.Redo();
			CalculateAndRefresh();
			FireUserActionPerformedEvent();
		}

		/// <summary>Does actions in turn, keeps their undo actions as one step, recalculates and tells the host.</summary>
		void PerformUserAction(params IAction[] actions)
		{
			// Each action's undo actions are pushed in the order the actions run, and the stack is
			// flattened into one undo step.
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();
			foreach (IAction action in actions)
				undoStack.Push(action.Do());
			undoHandler.AddUndoActions(AbstractAction.FlatUndoStack(undoStack));
			CalculateAndRefresh();
			FireUserActionPerformedEvent();
		}

		#endregion undo and redo

		#region edit

		public bool IsEmpty
		{
			get { return sketch.MainDataObjectContainer.IsEmpty; }
		}

		public bool IsReaction()
		{
			return sketch.IsReaction();
		}

		public bool CopyAvailable
		{
			get { return SelectionContainer != null && !SelectionContainer.IsEmpty; }
		}

		public bool CutAvailable
		{
			get { return CopyAvailable; }
		}

		public bool DeleteAvailable
		{
			get { return CopyAvailable; }
		}

		public bool PasteAvailable
		{
			get { return Clipboard.Clipboard.ClipboardPastable; }
		}

		public bool PasteECSKAvailable
		{
			get { return jalviMexSketch.ContainedInClipboard; }
		}

		public void Copy()
		{
			// Copies the selection with the sketch configuration; does nothing without a non-empty
			// selection.
			if (CopyAvailable)
				Clipboard.Clipboard.Copy(SelectionContainer, SketchConfiguration);
		}

		public void Cut()
		{
			if (!CutAvailable)
				return;
			// Copy runs before Delete, which removes the selection.
			Copy();
			Delete();
		}

		public void Delete()
		{
			if (DeleteAvailable)
			{
				((ISelectionProvidingTool)activeTool).DeleteSelection();
				CalculateAndRefresh();
				FireUserActionPerformedEvent();
			}
		}

		public void Paste()
		{
			Paste(STANDARDPASTELOCATION);
		}

		public void Paste(PointF location)
		{
			// When nothing pastable is on the clipboard the container is null and nothing happens.
			ObjectDataContainer container = Clipboard.Clipboard.Paste(location);
			if (container != null)
				PerformUserAction(new AddObjectDataEnumerationAction(sketch, container));
		}

		public void PasteContainer(ObjectDataContainer container, PointF location)
		{
			// The clone keeps the caller's container out of the sketch.
			ObjectDataContainer pasteContainer = (ObjectDataContainer)container.Clone();
			if (pasteContainer.ProvidesPositions)
			{
				TransformationF t = new TransformationF();
				// Moves the top left corner onto the location: a corner at (10, 20) pasted at (50,
				// 50) shifts everything by (40, 30).
				t.Translate(location - pasteContainer.TopLeftPosition);
				pasteContainer.Transform(t);
			}
			PerformUserAction(new AddObjectDataEnumerationAction(sketch, pasteContainer));
		}

		/// <summary>Selects every object, with the select tool.</summary>
		public void SelectAll()
		{
			// Switches to the select tool first; the selection is then replaced by every object.
			if (activeTool.ToolType != Tools.Tools.SelectTool)
				ActiveTool = Tools.Tools.SelectTool;
			((Tools.SelectTool.SelectTool)activeTool).CreateSelection(sketch.MainDataObjectContainer);
			this.Invalidate();
		}

		public void Clear()
		{
			// Not undoable: the sketch and the whole undo and redo history are dropped.
			activeTool.CancelOperation();
			sketch.Clear();
			undoHandler.ClearUndoAndRedoStack();
			Recalculate();
			FireUserActionPerformedEvent();
		}

		/// <summary>Sets the fragments and reaction elements side by side (undoable).</summary>
		public void Align()
		{
			PerformUserAction(new AlignAction(sketch, sketch.MainDataObjectContainer));
		}

		/// <summary>Mirrors the selection (or, without one, the whole sketch) about its centre (undoable).</summary>
		public void Flip(FlipAction flipAction)
		{
			// With a selection, the select tool's selection without fragments is flipped;
			// otherwise the whole sketch.
			ObjectDataContainer container = SelectionContainer != null ? ((Tools.SelectTool.SelectTool)activeTool).SelectionWithoutFragments : sketch.MainDataObjectContainer;
			if (container.IsEmpty)
				return;
			PointF center = container.Centroid;
			TransformationF t = new TransformationF();
			// Mirrors about the centroid: with centre x 100, a point at x 130 becomes -30 relative
			// to the centre, then 30, then 70.
			t.Translate(-center.X, -center.Y);
			if (flipAction == FlipAction.FlipHorizontal)
				t.Scale(-1, 1);
			else
				t.Scale(1, -1);
			t.Translate(center.X, center.Y);
			PerformUserAction(new TransformObjectDataEnumerationAction(sketch, new List<AbstractObjectData>(container), t));
		}

		public bool AddChiralFlagAvailable
		{
			get
			{
				ObjectDataContainer container = sketch.MainDataObjectContainer;
				// Only for a sketch with atoms, no chiral flag yet, and no reaction.
				return container.Atoms.Count > 0 && container.ChiralFlags.Count == 0 && !container.IsReaction;
			}
		}

		/// <summary>Adds the chiral flag to a structure, next to its first fragment (undoable).</summary>
		public void AddChiralFlag()
		{
			if (!AddChiralFlagAvailable)
				return;
			ChiralFlagData chiralFlag = new ChiralFlagData();
			// Placed beside the fragment of the first atom.
			ChiralFlagLayouter.SetChiralFlagInitialPosition(SketchConfiguration.FragmentConfiguration, chiralFlag,
				sketch.GetVisualObjectOf(sketch.MainDataObjectContainer.Atoms[0].Fragment));
			PerformUserAction(new AddObjectDataAction(sketch, chiralFlag));
		}

		/// <summary>Removes every atom-atom mapping number (undoable).</summary>
		public void ClearMapping()
		{
			List<IAction> actions = new List<IAction>();
			foreach (AbstractAtomBaseData atom in sketch.MainDataObjectContainer.Atoms)
			{
				AbstractPropAtomBaseData propAtom = atom as AbstractPropAtomBaseData;
				// Only atoms derived from AbstractPropAtomBaseData have mapping numbers, and 0
				// means none; all resets are one undo step, and with none set no step is added.
				if (propAtom != null && propAtom.AtomAtomMappingNumber != 0)
					actions.Add(new AlterMappingNumberAction(sketch, propAtom, 0));
			}
			if (actions.Count > 0)
				PerformUserAction(actions.ToArray());
		}

		/// <summary>Shows the mapping of the reaction, with the mapping tool.</summary>
		public void ShowCurrentMapping()
		{
			ActiveTool = Tools.Tools.MappingTool;
			((Tools.MappingTool.MappingTool)activeTool).ShowMappingInfo();
		}

		public Selection GetAllObjects()
		{
			return sketch.GetAllObjects();
		}

		public ObjectDataContainer GetMainDataObjectContainerCopy()
		{
			return sketch.GetMainDataObjectContainerCopy();
		}

		/// <summary>
		/// Puts the changes of a property dialog into the sketch (undoable). The changed copy now
		/// being part of the sketch, a selection holding it is told anew, with copies of its own.
		/// </summary>
		public void ApplyChanges(ObjectDataItem item)
		{
			// An unchanged item adds no undo step.
			if (!item.Changed)
				return;
			PerformUserAction(new AlterObjectDataAction(sketch, item.OriginalObjectData, item.ObjectData));
			OnSelectionChanged();
		}

		/// <summary>
		/// Puts the changes made to a selection's items into the sketch as one undoable step, keeping
		/// the atom-atom mapping numbers consistent; a number refused is told through ShowMessage.
		/// </summary>
		public void ApplyChanges(Selection selection)
		{
			PerformUserAction(new AlterSelectionObjectDataAction(sketch, selection, OnShowMessage));
			OnSelectionChanged();
		}

		void OnShowMessage(object sender, string message)
		{
			if (ShowMessage != null)
				ShowMessage(this, message);
		}

		public void CopyObjectDataItem(ObjectDataItem item)
		{
			ObjectDataContainer container = new ObjectDataContainer();
			// The original object, the one in the sketch, goes to the clipboard.
			container.Add(item.OriginalObjectData);
			Clipboard.Clipboard.Copy(container, SketchConfiguration);
		}

		public void CutObjectDataItem(ObjectDataItem item)
		{
			CopyObjectDataItem(item);
			DeleteObjectDataItem(item);
		}

		public void DeleteObjectDataItem(ObjectDataItem item)
		{
			PerformUserAction(new DeleteObjectDataAction(sketch, item.OriginalObjectData));
		}

		#endregion edit

		#region import and export

		/// <summary>Replaces the sketch by the chemistry of a string; undoable or as a new document.</summary>
		public void ImportString(string data, ImportableFormats format, bool undoable)
		{
			// The string is read into a separate sketch before anything in the current one
			// changes.
			Sketch imported = new Sketch(SketchConfiguration);
			imported.OpenString(data, format);
			activeTool.CancelOperation();
			if (undoable)
			{
				// Deleting everything and adding the import form one undo step; the list is a
				// snapshot of the contents taken before the deletion changes the container.
				PerformUserAction(new DeleteObjectDataEnumerationAction(sketch, new List<AbstractObjectData>(sketch.MainDataObjectContainer)),
					new AddObjectDataEnumerationAction(sketch, imported.MainDataObjectContainer));
				return;
			}
			// Without undo the history is dropped and the modified flag reset, so the import acts
			// like a newly opened document.
			sketch.Clear();
			undoHandler.ClearUndoAndRedoStack();
			sketch.MainDataObjectContainer.AddContainerContents(imported.MainDataObjectContainer);
			undoHandler.ResetModifiedFlag();
			Recalculate();
			FireUserActionPerformedEvent();
		}

		/// <summary>Adds the chemistry of a string at a location.</summary>
		public void ImportString(string data, ImportableFormats format, bool undoable, PointF location)
		{
			Sketch imported = new Sketch(SketchConfiguration);
			imported.OpenString(data, format);
			// The undoable path clones and moves the import through PasteContainer; the other adds
			// it directly with no undo step and no UserActionPerformed event.
			if (undoable)
				PasteContainer(imported.MainDataObjectContainer, location);
			else
			{
				sketch.PasteContainer(imported.MainDataObjectContainer, location);
				Recalculate();
			}
		}

		public string ExportString(ExportableFormats format)
		{
			string data;
			sketch.ExportString(out data, format);
			return data;
		}

		/// <summary>Writes the sketch to a file; a document save resets the modified flag.</summary>
		public void Save(string filename, ExportableFormats format, bool saveDocument, bool pruneUndo)
		{
			// A document save uses Save and resets the modified flag; an export uses Export and
			// leaves the flag alone.
			if (saveDocument)
				sketch.Save(filename, format);
			else
				sketch.Export(filename, format);
			// Pruning drops the undo history after writing.
			if (pruneUndo)
				undoHandler.PurgeUndo();
			if (saveDocument)
				undoHandler.ResetModifiedFlag();
		}

		public bool CanExportToMolFile(ref ExportReasons reason)
		{
			return sketch.CanExportToMolFile(ref reason);
		}

		public bool CanExportToRxnFile(ref ExportReasons reason)
		{
			return sketch.CanExportToRxnFile(ref reason);
		}

		/// <summary>Asks a cleaner for a cleaned copy of the chemistry and takes it (undoable).</summary>
		public bool CleanChemistry(CleanChemistryEventHandler cleaner)
		{
			string cleaned;
			// The cleaner gets the whole sketch as GetensoAccordXmlFileData; a false result leaves
			// the sketch as it is.
			if (!cleaner(sketch.GetensoAccordXmlFileData(), out cleaned))
				return false;
			ImportString(cleaned, ImportableFormats.bradetoAccordXml, true);
			return true;
		}

		public string GetInternalData()
		{
			return sketch.GetInternalData();
		}

		public bool SetInternalData(string data)
		{
			// The history is dropped even when reading the data fails.
			sketch.Clear();
			undoHandler.ClearUndoAndRedoStack();
			bool result = sketch.SetInternalData(data);
			Recalculate();
			return result;
		}

		public string GetCopyData()
		{
			// Without a selection the whole sketch is used.
			return jalviMexSketch.GetCopyData(SelectionContainer ?? sketch.MainDataObjectContainer);
		}

		public bool SetClipboardData(IntPtr data, string format)
		{
			bool result = sketch.SetClipboardData(data, format);
			Recalculate();
			return result;
		}

		/// <summary>A sketch of internal data (the host's), calculated.</summary>
		Sketch DataSketch(string data)
		{
			Sketch dataSketch = new Sketch(SketchConfiguration);
			dataSketch.SetInternalData(data);
			// Calculated so that the bounding rectangle and the drawing exist before export.
			dataSketch.CalculateAll(calcGraphics);
			return dataSketch;
		}

		public IntPtr GetClipboardData(string data, string format)
		{
			return DataSketch(data).GetClipboardData(format);
		}

		public string GetMolOrRxnFileData(string data)
		{
			return DataSketch(data).GetMolOrRxnFileData();
		}

		public string GetensoAccordXmlFileData(string data)
		{
			return DataSketch(data).GetensoAccordXmlFileData();
		}

		public IntPtr CreateEnhancedMetafile(string data, out Size size)
		{
			Sketch dataSketch = DataSketch(data);
			RectangleF box = dataSketch.BoundingRectangle;
			// The size is the bounding rectangle rounded up to whole points.
			size = new Size((int)Math.Ceiling(box.Width), (int)Math.Ceiling(box.Height));
			return dataSketch.GetEnhancedMetafile();
		}

		public Metafile CreateMetafile(string data)
		{
			Size size;
			IntPtr handle = CreateEnhancedMetafile(data, out size);
			// A zero handle gives null; otherwise the Metafile takes ownership of the handle and
			// deletes it when disposed.
			return handle == IntPtr.Zero ? null : new Metafile(handle, true);
		}

		#endregion import and export
	}
}
