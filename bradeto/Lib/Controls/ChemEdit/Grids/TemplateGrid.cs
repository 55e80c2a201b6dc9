using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Tools;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Grids
{
	/// <summary>
	/// A grid showing the templates (sketch files) of a template folder, one per cell.
	/// </summary>
	public class TemplateGrid : Grid
	{
		/// <summary>
		/// Creates a new TemplateGrid instance.
		/// </summary>
		public TemplateGrid()
		{
			// Must run before any template is loaded, because RefreshTemplates and
			// GetCellTransformation use calcGraphics and device2Point.
			SetupCalcGraphics();
		}

		#region Templates

		string templatePath = string.Empty;
		List<string> fileNames = new List<string>();
		List<Sketch> templates = new List<Sketch>();

		/// <summary>
		/// Gets or sets the folder whose sketch files (*.ecsk) are listed.
		/// </summary>
		[Category("Templates")]
		[Description("The folder whose templates are shown.")]
		[DefaultValue("")]
		public string TemplatePath
		{
			get { return templatePath; }
			set
			{
				// Null is stored as empty, which RefreshTemplates treats as no folder. Setting the
				// path always reloads, even if it is unchanged.
				templatePath = (value == null) ? string.Empty : value;
				RefreshTemplates();
			}
		}

		/// <summary>
		/// Reads the templates of the template folder again. The selected file stays selected
		/// if it is still there.
		/// </summary>
		public void RefreshTemplates()
		{
			// The selection is remembered by file name before the lists are cleared, since cell
			// indices may shift after reloading.
			string selectedFile = GetFileName(selectedCellIndex);
			fileNames.Clear();
			templates.Clear();
			// A missing folder or empty path leaves an empty grid (CellCount 0) instead of
			// throwing.
			if (templatePath.Length > 0 && Directory.Exists(templatePath))
			{
				string[] files = Directory.GetFiles(templatePath, "*.ecsk");
				Array.Sort(files, StringComparer.OrdinalIgnoreCase);	// by name, as Windows lists a folder
				foreach (string file in files)
				{
					Sketch template = new Sketch(defaultSketchConfiguration);
					try
					{
						template.Open(file, ImportableFormats.jalviMexSketch);
					}
					catch (Exception)
					{
						continue;	// not a readable sketch: not listed
					}
					// the first text is the template's title, not part of the structure
					template.ExtractFirstText();
					// Each template is laid out once here with the point-based calcGraphics,
					// before it is painted.
					template.CalculateAll(calcGraphics);
					// fileNames and templates are always added together, so the same index refers
					// to the same template in both lists.
					fileNames.Add(file);
					templates.Add(template);
				}
			}
			CellCount = templates.Count;

			// Example: "b.ecsk" was cell 1, and after "a2.ecsk" appears it is cell 2. If the file
			// is gone, index is -1.
			int index = (selectedFile == null) ? -1 : fileNames.IndexOf(selectedFile);
			// The event is raised whenever a selection existed before or exists now, even if the
			// same file stays selected, because the template was reloaded. Two empty selections
			// raise nothing.
			bool changed = (selectedCellIndex != -1) || (index != -1);
			// SetSelection is used instead of the SelectedCellIndex setter, which would skip an
			// unchanged index and could raise the event twice.
			SetSelection(index);
			this.Invalidate();
			if (changed)
				OnTemplateChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets the file of the template in the cell with the specified index, or null if
		/// there is no such cell.
		/// </summary>
		public string GetFileName(int index)
		{
			if ((index < 0) || (index >= fileNames.Count))
				return null;
			return fileNames[index];
		}

		SketchConfiguration defaultSketchConfiguration = new SketchConfiguration();

		/// <summary>
		/// Gets or sets the configuration the templates are drawn with.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SketchConfiguration DefaultSketchConfiguration
		{
			get { return defaultSketchConfiguration; }
			set
			{
				// Every loaded template is switched to the new configuration and laid out again.
				// Templates loaded later are created with it.
				defaultSketchConfiguration = value;
				foreach (Sketch template in templates)
				{
					template.Configuration = value;
					template.CalculateAll(calcGraphics);
				}
				this.Invalidate();
			}
		}

		#endregion Templates


		#region Selection

		int selectedCellIndex = -1;

		/// <summary>
		/// Gets or sets the index of the selected cell (-1: none). Setting it highlights the
		/// cell and raises TemplateChanged.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedCellIndex
		{
			get { return selectedCellIndex; }
			set
			{
				// Out-of-range values, including any value while the grid is empty, become -1 (no
				// selection).
				if ((value < 0) || (value >= CellCount))
					value = -1;
				// No event is raised when the selection does not change.
				if (value == selectedCellIndex)
					return;
				SetSelection(value);
				OnTemplateChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets a copy of the selected template, or null if no cell is selected.
		/// </summary>
		[Browsable(false)]
		public ObjectDataContainer SelectedTemplate
		{
			get
			{
				if (selectedCellIndex == -1)
					return null;
				// Relies on selectedCellIndex being -1 or within templates, which RefreshTemplates
				// and the setter maintain.
				return templates[selectedCellIndex].GetMainDataObjectContainerCopy();
			}
		}

		void SetSelection(int index)
		{
			selectedCellIndex = index;
			// Highlights are cleared first, so at most one cell is highlighted.
			ClearHighlights();
			if (index != -1)
				AddHighlightedCell(index);
		}

		/// <summary>
		/// Selects the clicked cell, then raises GridClicked.
		/// </summary>
		protected override void OnGridClicked(GridClickedEventArgs e)
		{
			// The selection is set before base raises GridClicked, so handlers already see the new
			// SelectedCellIndex.
			SelectedCellIndex = e.Index;
			base.OnGridClicked(e);
		}

		#endregion Selection


		#region Events

		[Category("Templates")]
		[Description("Raised if the selected template changed.")]
		public event TemplateChangedEventHandler TemplateChanged;

		/// <summary>
		/// Raises the TemplateChanged event.
		/// </summary>
		protected virtual void OnTemplateChanged(EventArgs e)
		{
			if (TemplateChanged != null)
				TemplateChanged(this, e);
		}

		#endregion Events


		#region Transformation

		TransformationF device2Point;
		TransformationF point2Device;
		Graphics calcGraphics = null;

		/// <summary>
		/// The graphics associated with this control. Used for calculations (for ex. text size).
		/// </summary>
		protected internal virtual Graphics CalcGraphics
		{
			get { return calcGraphics; }
		}

		void SetupCalcGraphics()
		{
			calcGraphics = Graphics.FromHwnd(IntPtr.Zero);	// the screen's: the control's own would make its window before it has a parent (under Mono it then never shows)
			calcGraphics.PageUnit = GraphicsUnit.Point;
			System.Drawing.PointF[] p = new System.Drawing.PointF[] {new System.Drawing.PointF(0, 0), new System.Drawing.PointF(1, 1)};
			// Converting (0,0) and (1,1) gives points per device pixel on each axis. At 96 dpi a
			// pixel is 72/96 = 0.75 points.
			bradeto.Lib.Drawing.DrawingHelpers.UnitConverter.TransformDeviceToPage(calcGraphics, p);
			device2Point = new TransformationF();
			device2Point.Scale(p[1].X - p[0].X, p[1].Y - p[0].Y);
			// The inverse gives pixels per point, e.g. 1/0.75 ≈ 1.333 at 96 dpi.
			point2Device = device2Point.Inverse;
		}

		/// <summary>
		/// Gets the transformation from the template of a cell into its padded rectangle
		/// (in points, without scrolling).
		/// </summary>
		Matrix GetCellTransformation(int index)
		{
			RectangleF boundingBox = templates[index].BoundingRectangle;
			// A flat or single-point template has zero width or height. Raising each to 1 gives
			// the scaler a box with a nonzero size.
			if (boundingBox.Width <= 0)
				boundingBox.Width = 1;
			if (boundingBox.Height <= 0)
				boundingBox.Height = 1;

			Rectangle viewBox = GetPaddedCellRectangle(index);
			// The cell rectangle is in device pixels and is converted into points before the
			// template is fitted into it.
			PointF location = device2Point.Transform(new PointF(viewBox.Location));
			VectorF size = device2Point.Transform(new VectorF(viewBox.Width, viewBox.Height));

			// templates are made smaller to fit, never larger
			return Scaler.GetTransformation(boundingBox,
				new RectangleF(location.X, location.Y, size.X, size.Y),
				Scaler.ScaleModes.MaxScale,
				0,
				1,
				Scaler.XAlignments.Center,
				Scaler.YAlignments.Center);
		}

		/// <summary>
		/// The zoom factor of the template in the cell with the specified index.
		/// </summary>
		protected internal virtual float GetScaleFactor(int index)
		{
			// Elements[0] is M11, the x scale of the matrix, e.g. 0.5 when a template is shrunk to
			// half size.
			return GetCellTransformation(index).Elements[0];
		}

		/// <summary>
		/// Transforms a point from the template of a cell to device coordinates.
		/// </summary>
		protected internal virtual PointF Transform(int index, PointF p)
		{
			// The order matters: template to cell points, then points to pixels, then the scroll
			// offset. UnTransform undoes these steps in reverse.
			p = new TransformationF(GetCellTransformation(index)).Transform(p);
			p = point2Device.Transform(p);
			// correction of scrollposition
			p.X = p.X + this.AutoScrollPosition.X;
			p.Y = p.Y + this.AutoScrollPosition.Y;
			return p;
		}

		/// <summary>
		/// Transforms a vector from the template of a cell to device coordinates.
		/// </summary>
		protected internal virtual VectorF Transform(int index, VectorF v)
		{
			// Vectors skip the scroll offset, since scrolling moves positions but not directions
			// or lengths.
			v = new TransformationF(GetCellTransformation(index)).Transform(v);
			return point2Device.Transform(v);
		}

		/// <summary>
		/// Transforms a point from device coordinates to the template of a cell.
		/// </summary>
		protected internal virtual PointF UnTransform(int index, PointF devicePoint)
		{
			PointF p = devicePoint;
			p.X = p.X - this.AutoScrollPosition.X;
			p.Y = p.Y - this.AutoScrollPosition.Y;
			p = device2Point.Transform(p);
			return new TransformationF(GetCellTransformation(index)).Inverse.Transform(p);
		}

		/// <summary>
		/// Transforms a vector from device coordinates to the template of a cell.
		/// </summary>
		protected internal virtual VectorF UnTransform(int index, VectorF v)
		{
			v = device2Point.Transform(v);
			return new TransformationF(GetCellTransformation(index)).Inverse.Transform(v);
		}

		#endregion Transformation


		#region Painting

		/// <summary>
		/// Draws the template of the cell into its padded rectangle.
		/// </summary>
		protected override void PaintPaddedCell(Graphics g, int index)
		{
			Sketch template = templates[index];
			// An empty template draws nothing, and the graphics state is left untouched.
			if (template.MainDataObjectContainer.IsEmpty)
				return;

			// Page unit, smoothing and transform are restored afterwards so the painting of other
			// cells is unaffected.
			GraphicsUnit oldPageUnit = g.PageUnit;
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			Matrix oldMatrix = g.Transform;

			g.PageUnit = GraphicsUnit.Point;
			g.SmoothingMode = SmoothingMode.HighQuality;
			// take care about the scroll position:
			PointF t = new PointF(g.Transform.OffsetX, g.Transform.OffsetY);
			// The offset is in pixels but the page unit is now points, so it is removed and
			// re-applied in points. At 96 dpi, -96 pixels becomes -72 points.
			g.TranslateTransform(-t.X, -t.Y);
			t = device2Point.Transform(t);
			g.TranslateTransform(t.X, t.Y);
			// MultiplyTransform prepends by default, so the cell transformation is applied to
			// template coordinates before the scroll translation.
			g.MultiplyTransform(GetCellTransformation(index));

			template.Draw(g);

			g.SmoothingMode = oldSmoothingMode;
			g.PageUnit = oldPageUnit;
			g.Transform = oldMatrix;
		}

		#endregion Painting


		#region Editing

		EditConfiguration editConfiguration = new EditConfiguration();

		/// <summary>
		/// The editor configuration used by tools working on the grid.
		/// </summary>
		internal EditConfiguration EditConfiguration
		{
			get { return editConfiguration; }
		}

		UndoHandler undoHandler = new UndoHandler();

		internal UndoHandler UndoHandler
		{
			get { return undoHandler; }
		}

		public event EventHandler UserActionPerformed;

		internal void FireUserActionPerformedEvent()
		{
			if (UserActionPerformed != null)
				UserActionPerformed(this, EventArgs.Empty);
		}

		public event ToolEventHandler ToolEvent;

		internal void FireToolEvent(ToolEventEventArgs e)
		{
			if (ToolEvent != null)
				ToolEvent(this, e);
		}

		#endregion Editing
	}
}
