/*
 * Hosts a sketch in a scrollable control, draws it scaled to fit, and passes mouse and focus input
 * to a hot-spot tool in the sketch's own coordinates. The constructor builds a measuring Graphics
 * and a pixel-to-point scale, and every coordinate conversion depends on that scale. Assigning
 * Template hooks the sketch's Calculated event, so a change in its bounding box triggers a
 * repaint. Each paint and each mouse conversion recomputes the fit from the current bounding box,
 * the client area and the scroll offset. Loading, pasting and clearing all replace the content,
 * reset the undo history, recalculate and then raise UserActionPerformed.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Tools.HotSpotChangeTool;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit
{
	public class TemplateEditor : UserControl
	{
		#region designer variables

		private System.ComponentModel.Container components;

		#endregion designer variables


		#region constants

		/// <summary>
		/// Default target for the parameterless Paste; the pasted content is placed relative to
		/// this point in template coordinates.
		/// </summary>
		internal static readonly PointF STANDARDPASTELOCATION = new PointF(50f, 50f);

		#endregion constants


		#region constructors


		/// <summary>
		/// Creates a new TemplateEditor object.
		/// </summary>
		public TemplateEditor(EditConfiguration editConfig, SketchConfiguration sketchConfig)
		{																	
			// With AllPaintingInWmPaint and DoubleBuffer set, OnPaint draws the whole frame off
			// screen, including the background it fills itself.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.FixedHeight, true);
			this.SetStyle(ControlStyles.FixedWidth, true);
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.UserPaint, true);

			// The tool is built from this wrapper and must exist before Template is assigned,
			// because the Template setter hands the new sketch to the tool.
			templateEditorIEditorImplementation = new TemplateEditorIEditorImplementation(this);

			hotSpotChangeTool = new HotSpotChangeTool(templateEditorIEditorImplementation);
			editConfiguration = editConfig;
			// Must run before Template is set, because the setter calls CalculateAll with
			// CalcGraphics, which is null until this call.
			SetupCalcGraphics();
			Template = new Sketch(sketchConfig);

			InitializeComponent();
		}
	
		#endregion constructors


		#region destructor

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#endregion destructor


		#region internal data objects

/* INTERFACE IEDITOR */
		TemplateEditorIEditorImplementation templateEditorIEditorImplementation = null;

		#endregion internal data objects


		#region designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion designer generated code


		
		#region template

		Sketch template = null;

		internal Sketch Template
		{
			get { return template; }
			set
			{
				// Unhooks the old sketch first, so a sketch that has been replaced can no longer
				// repaint this control.
				if (template != null)
					template.Calculated -= new SketchCalculatedEventHandler(template_Calculated);
				// A null value falls back to a new sketch built from SketchConfiguration, which
				// reads the current template's configuration, so null only works once a template
				// has been set.
				if (value != null)
					template = value;
				else
					template = new Sketch(this.SketchConfiguration);

				template.ExtractFirstText();
				hotSpotChangeTool.Sketch = template;
				template.Calculated += new SketchCalculatedEventHandler(template_Calculated);
				// Calculation can raise Calculated, which may refresh the control before Update
				// runs.
				template.CalculateAll(this.CalcGraphics);
				this.Update();
			}
		}

		/// <summary>
		/// Repaints only when the bounding box differs from the last one seen; lastBoundingBox
		/// starts as Empty, so the first calculation with a non-empty box always repaints.
		/// </summary>
		private void template_Calculated(object sender, SketchCalculatedEventArgs e)
		{
			RectangleF newBox = e.Sketch.BoundingRectangle;
			if (! (newBox.Equals(lastBoundingBox)))
			{
				this.Refresh();                
			}
			lastBoundingBox = newBox;
		}
		#endregion template


		#region events

		[Category("Templates")]
		[Description("Raised if the selected template changed.")]
		public event EventHandler TemplateChanged;

		[Category("Templates")]
		[Description("Raised if the hotspot changed.")]
		public event EventHandler HotspotChanged;

		#endregion events


		#region configurations

		[Category("Editor")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The editor configuration")]
		public EditConfiguration EditConfiguration
		{
			get { return editConfiguration; }
		}
		EditConfiguration editConfiguration;

		/// <summary>
		/// Setting a configuration recalculates the sketch with the measuring Graphics, because
		/// text sizes and the bounding box may change.
		/// </summary>
		public SketchConfiguration SketchConfiguration
		{
			get { return template.Configuration; }
			set
			{
				template.Configuration = value;
				template.CalculateAll(calcGraphics);
				this.Update();
			}
		}

		/// <summary>
		/// Both transforms are pure scales set up once in SetupCalcGraphics; point2Device is the
		/// inverse of device2Point.
		/// </summary>
		TransformationF device2Point;
		TransformationF point2Device;

		/// <summary>
		/// Transforms points from device coordinates into graphics coordinates.
		/// </summary>
		protected virtual TransformationF Device2Point
		{
			get { return device2Point; }
		}

		/// <summary>
		/// Transforms points from graphics coordinates into device coordinates.
		/// </summary>
		protected virtual TransformationF Point2Device
		{
			get { return point2Device; }
		}

		Graphics calcGraphics = null;

		/// <summary>
		/// The graphics associated with this component. Used for calculations (for ex. text size).
		/// </summary>
		protected internal virtual Graphics CalcGraphics
		{
			get { return calcGraphics; }
		}

		void SetupCalcGraphics()
		{
			// This Graphics is kept for the control's lifetime and used only for measuring, with
			// its page unit in points, as in OnPaint.
			calcGraphics = this.CreateGraphics();
			calcGraphics.PageUnit = GraphicsUnit.Point;
			// The two points are one pixel apart; after conversion, their difference is the size
			// of one pixel in points on each axis, e.g. 0.75 at 96 DPI if the helper maps pixels
			// to 1/72-inch points.
			System.Drawing.PointF[] p = new System.Drawing.PointF[] {new System.Drawing.PointF(0, 0), new System.Drawing.PointF(1, 1)};
			bradeto.Lib.Drawing.DrawingHelpers.UnitConverter.TransformDeviceToPage(calcGraphics, p);
			device2Point = new bradeto.Lib.Classes.Math.Math2D.TransformationF();
			device2Point.Scale(p[1].X - p[0].X, p[1].Y - p[0].Y);
			point2Device = device2Point.Inverse;
		}

		#endregion configurations


		#region presentation methods

		Size borders = new Size(5, 5);

		/// <summary>
		/// Sets/gets the borders of the view.
		/// </summary>
		public Size Borders
		{
			get { return borders; }
			set { borders = value; }
		}

		/// <summary>
		/// The Rectangle the structure should be drawn into.
		/// </summary>
		protected virtual Rectangle TemplateRectangle
		{
			get
			{
				// Inflate with negative values shrinks every side; a 200x100 client area with 5x5
				// borders gives (5, 5, 190, 90), and a client area under 10 pixels gives a
				// negative size.
				Rectangle r = this.ClientRectangle;
				r.Inflate(-borders.Width, -borders.Height);
				return r;
			}
		}		

		/// <summary>
		/// The current ZoomFactor.
		/// </summary>
		protected internal virtual float GetScaleFactor()
		{
			// The view box is converted from pixels to points, so the scale factor relates
			// template units to points rather than pixels.
			RectangleF boundingBox = template.BoundingRectangle;
			RectangleF viewBox = TemplateRectangle;

			PointF location = new PointF(viewBox.Location);
			VectorF size = new VectorF(viewBox.Width, viewBox.Height);

			location = Device2Point.Transform(location);
			size = Device2Point.Transform(size);
			RectangleF deviceViewBox = new RectangleF(location.X, location.Y, size.X, size.Y);

			return Scaler.GetScaleFactor(boundingBox,
				deviceViewBox,
				Scaler.ScaleModes.Fit,
				0,
				1);
		}

		/// <summary>
		/// Transforms a point from template to device coordinates.
		/// </summary>
		protected internal virtual PointF Transform(PointF p)
		{
			RectangleF boundingBox = template.BoundingRectangle;
			RectangleF viewBox = TemplateRectangle;

			PointF location = new PointF(viewBox.Location);
			VectorF size = new VectorF(viewBox.Width, viewBox.Height);

			location = Device2Point.Transform(location);
			size = Device2Point.Transform(size);
			RectangleF deviceViewBox = new RectangleF(location.X, location.Y, size.X, size.Y);

			// Fits the template's bounding box into the view box in points, centred on both axes;
			// the pipeline is template to points through this matrix, then points to pixels.
			TransformationF t = new TransformationF(
				Scaler.GetTransformation(boundingBox,
				deviceViewBox,
				Scaler.ScaleModes.Fit,
				0,
				1,
				Scaler.XAlignments.Center,
				Scaler.YAlignments.Center));
			p = t.Transform(p);
			p = Point2Device.Transform(p);
			// correction of scrollposition
			p.X = p.X + this.AutoScrollPosition.X;
			p.Y = p.Y + this.AutoScrollPosition.Y;
			return p;
		}
		
		/// <summary>
		/// Transforms a vector from template to device coordinates.
		/// </summary>
		protected internal virtual VectorF Transform(VectorF v)
		{
			RectangleF boundingBox = template.BoundingRectangle;
			RectangleF viewBox = TemplateRectangle;

			PointF location = new PointF(viewBox.Location);
			VectorF size = new VectorF(viewBox.Width, viewBox.Height);

			location = Device2Point.Transform(location);
			size = Device2Point.Transform(size);
			RectangleF deviceViewBox = new RectangleF(location.X, location.Y, size.X, size.Y);

			TransformationF t = new TransformationF(
				Scaler.GetTransformation(boundingBox,
				deviceViewBox,
				Scaler.ScaleModes.Fit,
				0,
				1,
				Scaler.XAlignments.Center,
				Scaler.YAlignments.Center));
			
			v = t.Transform(v);
			v = Point2Device.Transform(v);
			return v;
		}

		/// <summary>
		/// Transforms a point from device to template coordinates.
		/// </summary>
		protected internal virtual PointF UnTransform(PointF devicePoint)
		{
			RectangleF boundingBox = template.BoundingRectangle;
			RectangleF viewBox = TemplateRectangle;

			PointF location = new PointF(viewBox.Location);
			VectorF size = new VectorF(viewBox.Width, viewBox.Height);

			location = Device2Point.Transform(location);
			size = Device2Point.Transform(size);
			RectangleF deviceViewBox = new RectangleF(location.X, location.Y, size.X, size.Y);

			// Reverses Transform step by step: remove the scroll offset, convert pixels to points,
			// then apply the inverse of the fit matrix.
			PointF tPoint = devicePoint;
			tPoint.X = tPoint.X - this.AutoScrollPosition.X;
			tPoint.Y = tPoint.Y - this.AutoScrollPosition.Y;

			tPoint = Device2Point.Transform(tPoint);
			TransformationF t =
				new TransformationF(Scaler.GetTransformation(boundingBox,
				deviceViewBox,
				Scaler.ScaleModes.Fit,
				0,
				1,
				Scaler.XAlignments.Center,
				Scaler.YAlignments.Center)).Inverse;

			tPoint = t.Transform(tPoint);
			return tPoint;
		}

		/// <summary>
		/// Transforms a vector from device to template coordinates.
		/// </summary>
		protected internal virtual VectorF UnTransform(VectorF v)
		{
			RectangleF boundingBox = template.BoundingRectangle;
			RectangleF viewBox = TemplateRectangle;

			PointF location = new PointF(viewBox.Location);
			VectorF size = new VectorF(viewBox.Width, viewBox.Height);

			location = Device2Point.Transform(location);
			size = Device2Point.Transform(size);
			RectangleF deviceViewBox = new RectangleF(location.X, location.Y, size.X, size.Y);

			// No scroll correction, because a shift does not change a difference vector; only the
			// pixel-to-point scale and the inverse fit apply.
			v = Device2Point.Transform(v);
			TransformationF t =
				new TransformationF(Scaler.GetTransformation(boundingBox,
				deviceViewBox,
				Scaler.ScaleModes.Fit,
				0,
				1,
				Scaler.XAlignments.Center,
				Scaler.YAlignments.Center)).Inverse;
			
			v = t.Transform(v);
			return v;
		}

		/// <summary>
		/// Transforms a point from device to template coordinates.
		/// </summary>
		protected internal virtual PointF UnTransform(int x, int y)
		{
			return UnTransform(new PointF(x, y));
		}

		#endregion presentation methods


		#region tools and actions
		/// <summary>
		/// Backing delegate for ToolEvent; FireToolEvent lets other classes in the assembly raise
		/// it through OnToolEvent.
		/// </summary>
		private ToolEventHandler toolEvent;

		UndoHandler undoHandler = new UndoHandler();

		internal UndoHandler UndoHandler
		{
			get { return undoHandler; }
		}

		public event EventHandler UserActionPerformed;


		/// <summary>
		/// Raises the UserActionPerformed event
		/// </summary>
		protected void OnUserActionPerformed(EventArgs e)
		{
			if (UserActionPerformed != null)
			{
				UserActionPerformed (this, e);
			}
		}

		internal void FireUserActionPerformedEvent()
		{
			OnUserActionPerformed(System.EventArgs.Empty);
		}


		public event ToolEventHandler ToolEvent
		{
			add { toolEvent += value; }
			remove { toolEvent -= value; }
		}

		protected void OnToolEvent(ToolEventEventArgs e)
		{
			if (toolEvent != null)
			{
				toolEvent(this, e);
			}
		}

		internal void FireToolEvent(ToolEventEventArgs e)
		{
			OnToolEvent(e);
		}

		#endregion tools and actions


		#region Display

		/// <summary>
		/// Left empty so the background is not erased separately; OnPaint fills the clip rectangle
		/// itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The background is filled while the page unit is still the default, so the clip
			// rectangle is in pixels.
			g.FillRectangle(new SolidBrush(this.BackColor), e.ClipRectangle);

			if (template == null)
				return;
			Rectangle tr = TemplateRectangle;
			RectangleF bb = template.BoundingRectangle;

			g.PageUnit = GraphicsUnit.Point;

			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.HighQuality;

			// The saved matrix is restored at the end, so the template scaling does not stay on
			// the Graphics for later painting.
			Matrix oldMatrix = g.Transform;
			// take care about the scroll position:
			PointF t = new PointF(g.Transform.OffsetX, g.Transform.OffsetY);
			g.TranslateTransform(-t.X, -t.Y);
			t = device2Point.Transform(t);
			g.TranslateTransform(t.X, t.Y);

			// The target area is converted to points so the fit matrix matches the page unit, as
			// in Transform.
			PointF tl = new PointF(tr.Location);
			VectorF s = new VectorF(tr.Width, tr.Height);
			tl = Device2Point.Transform(tl);
			s = Device2Point.Transform(s);
			RectangleF vb = new RectangleF(tl.X, tl.Y, s.X, s.Y);

			// hier die Skalierung für Zoom auf Sketch ausmachen:
			Matrix m = Scaler.GetTransformation(bb,
				vb,
				Scaler.ScaleModes.Fit,
				0,
				1,
				Scaler.XAlignments.Center,
				Scaler.YAlignments.Center);

			g.MultiplyTransform(m);

			// The tool draws before and after the sketch, so its marks can appear behind or in
			// front of it.
			hotSpotChangeTool.PreSketchDraw(g, null);

			template.Draw(g);

			hotSpotChangeTool.PostSketchDraw(g, null);

			g.SmoothingMode = oldSmoothingMode;
			// Restores the pixel-based unit that a control's Graphics uses before the base class
			// paints.
			g.PageUnit = GraphicsUnit.Display; // it's a Control
			g.Transform = oldMatrix;

			base.OnPaint(e);
		}

		RectangleF lastBoundingBox = RectangleF.Empty;
		#endregion Display

		
		#region mouse handling

		HotSpotChangeTool hotSpotChangeTool;

		/// <summary>
		/// Resets both the content and the undo history, so nothing from before the clear can be
		/// undone.
		/// </summary>
		public void Clear()
		{
			template.Clear();
			undoHandler.ClearUndoAndRedoStack();
			template.CalculateAll(calcGraphics);
			this.Update();
			OnUserActionPerformed(System.EventArgs.Empty);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			hotSpotChangeTool.MouseEnter();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			hotSpotChangeTool.MouseLeave();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			hotSpotChangeTool.FocusGained();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			hotSpotChangeTool.FocusLost();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// Mouse positions are converted to template coordinates before they reach the tool, so
			// the tool never deals with pixels, zoom or scroll.
			if (dragging)
				hotSpotChangeTool.MouseDrag (e, UnTransform(e.X, e.Y));
			else
				hotSpotChangeTool.MouseMove (e, UnTransform(e.X, e.Y));
		}

		/// <summary>
		/// Flag is set after mouse down and cleared after mouse up: between these operations, the tool
		/// may handle the MouseDrag
		/// </summary>
		bool dragging = false;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			// Only the left button affects the tool; other buttons neither start nor end a drag.
			if (e.Button == MouseButtons.Left)
			{
				PointF p = UnTransform(e.X, e.Y);
				// A double click goes to the tool only if the tool accepts it at this point;
				// otherwise the second click starts a new press and drag.
				if (e.Clicks == 2 && hotSpotChangeTool.AllowsDoubleClick(e, p))
				{
					dragging = false;
					hotSpotChangeTool.MouseDoubleClick(e, p);
				}
				else
				{
					dragging = true;
					hotSpotChangeTool.MouseDown(e, p);
					// The tool only sets a flag; the control raises both events, then resets the
					// flag so the next press does not raise them again for the same change.
					if (hotSpotChangeTool.HotSpotChanged)
					{
						OnTemplateChanged(EventArgs.Empty);
						OnHotspotChanged(EventArgs.Empty);
						hotSpotChangeTool.HotSpotChanged = false;
						this.Refresh();
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			// Ending the drag only on a left release that started one keeps MouseUp paired with a
			// MouseDown on the tool.
			if (e.Button == MouseButtons.Left && dragging)
			{
				dragging = false;
				hotSpotChangeTool.MouseUp(e, UnTransform(e.X, e.Y));
			}

		}

		#endregion mouse handling


		#region events handling

		/// <summary>
		/// Raises the TemplateChanged event
		/// </summary>
		protected virtual void OnTemplateChanged(EventArgs e)
		{
			if (TemplateChanged != null)
			{
				TemplateChanged(this, e);
			}
		}

		protected virtual void OnHotspotChanged(EventArgs e)
		{
			if (HotspotChanged != null)
			{
				HotspotChanged(this, e);
			}
		}

		#endregion events handling


		#region clipboard & object data handling

		public bool IsEmpty
		{
			// Emptiness is judged only by the sketch's main data container.
			get { return template.MainDataObjectContainer.IsEmpty; }
		}

		[Browsable(false)]
		public bool CopyAvailable
		{
			get { return !IsEmpty; }
		}

		public void Copy()
		{
			if (CopyAvailable)
			{
				bradeto.Lib.Controls.ChemEdit.Clipboard.Clipboard.Copy
					(template.MainDataObjectContainer, SketchConfiguration);
			}
		}

		[Browsable(false)]
		public bool PasteAvailable
		{
			get { return bradeto.Lib.Controls.ChemEdit.Clipboard.Clipboard.ClipboardPastable; }
		}

		public string Paste()
		{
			return Paste(STANDARDPASTELOCATION);
		}


		/// <summary>
		/// Returns null without touching the current content when the clipboard holds nothing
		/// pastable; otherwise the content is replaced, not merged.
		/// </summary>
		public string Paste(PointF location)
		{
			if (! bradeto.Lib.Controls.ChemEdit.Clipboard.Clipboard.ClipboardPastable)
				return null;
			template.Clear();
			undoHandler.ClearUndoAndRedoStack();

			ObjectDataContainer pasteContainer = bradeto.Lib.Controls.ChemEdit.Clipboard.Clipboard.Paste(location);
			IAction addObjectDataEnumerationAction = 
				new AddObjectDataEnumerationAction(template, pasteContainer);
			// The undo history was cleared just before, so the paste's actions become its only
			// entries.
			undoHandler.AddUndoActions(addObjectDataEnumerationAction.Do());
			// The returned string is the first text found in the new content, e.g. a template name
			// stored alongside the structure.
			string text = template.ExtractFirstText();
			template.CalculateAll(calcGraphics);
			this.Refresh();
			OnUserActionPerformed(System.EventArgs.Empty);
			return text;
		}


		public string PasteContainer(ObjectDataContainer container, PointF location)
		{
			template.Clear();
			undoHandler.ClearUndoAndRedoStack();
			
			// Works on a clone so moving it to the target location does not change the caller's
			// container.
			ObjectDataContainer pasteContainer = (ObjectDataContainer)container.Clone();
			if (pasteContainer.ProvidesPositions)
			{
				// The shift moves the container's top-left corner onto location: top-left (10, 20)
				// pasted at (50, 50) moves everything by (40, 30). Containers without positions
				// are added unmoved.
				VectorF cor = location - pasteContainer.TopLeftPosition;
				TransformationF tf = new TransformationF();
				tf.Translate(cor);
				pasteContainer.Transform(tf);
			}
			IAction addObjectDataEnumerationAction = 
				new AddObjectDataEnumerationAction(template, pasteContainer);
			undoHandler.AddUndoActions(addObjectDataEnumerationAction.Do());
			string text = template.ExtractFirstText();
			template.CalculateAll(calcGraphics);
			this.Refresh();
			OnUserActionPerformed(System.EventArgs.Empty);
			return text;

		}

		/// <summary>
		/// Follows the same sequence as Paste: clear content and undo history, load, read the first
		/// text, recalculate, repaint, then notify listeners.
		/// </summary>
		public string Open(string filename, ImportableFormats format)
		{
			template.Clear();
			undoHandler.ClearUndoAndRedoStack();
			template.Open(filename, format);
			string text = template.ExtractFirstText();
			template.CalculateAll(calcGraphics);
			this.Refresh();
			OnUserActionPerformed(System.EventArgs.Empty);
			return text;
		}

		public string OpenString(string chemData, ImportableFormats format)
		{
			template.Clear();
			undoHandler.ClearUndoAndRedoStack();
			template.OpenString(chemData, format);
			string text = template.ExtractFirstText();
			template.CalculateAll(calcGraphics);
			this.Refresh();
			OnUserActionPerformed(System.EventArgs.Empty);
			return text;
		}


		/// <summary>
		/// The name is written into the sketch as its first text before saving, so ExtractFirstText
		/// returns it again when the file is opened; the output format is fixed regardless of
		/// input.
		/// </summary>
		public void Save(string filename, string name)
		{
			template.SetFirstText(name);
			template.Save(filename, ExportableFormats.jalviMexSketch);
		}

		/// <summary>
		/// Counts come directly from the sketch; this control does not cache them.
		/// </summary>
		public void GetHotSpotCounts(out int atoms, out int bonds)
		{
			template.GetHotSpotCounts(out atoms, out bonds);
		}

		#endregion clipboard & object data handling
	}
}
