using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace bradeto.Lib.Controls.ChemEdit.Grids
{
	/// <summary>
	/// Summary description for Grid.
	/// </summary>
	public class Grid : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;	// Required designer variable.
		
		/// <summary>
		/// Creates a new Grid instance.
		/// </summary>
		public Grid()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Adjust the style of the control to double buffer drawing an
			// paint all in wm paint events.
			this.SetStyle
				(ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);

			// This sizes the scroll area for the default cell settings. With no cells that is 320
			// wide and 0 high.
			SetAutoScrollMinSize();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Name = "GridControl";
		}
		#endregion
	
		#region Cells
		private int cellCount = 0;
		[DefaultValue(0)]
		[Category("Cells")]
		[Description("The number of cells.")]
		public virtual int CellCount
		{
			get
			{
				return cellCount;
			}
			set
			{
				if (cellCount != value)
				{
					cellCount = value;
					// Shrinking the count drops highlights of cells that no longer exist. For
					// example, going from 10 to 6 cells removes highlights 6 to 9, so
					// HighlightedCells never reports a missing cell.
					ClearHighlightsGreaterEqual(value);
					SetAutoScrollMinSize();
					this.Invalidate();
				}
			}
		}

		private int cellHeight = 100;
		[DefaultValue(100)]
		[Category("Cells")]
		[Description("The cell height in pixel.")]
		public virtual int CellHeight
		{
			get
			{
				return cellHeight;
			}
			set
			{
				cellHeight = value;
				SetAutoScrollMinSize();
				this.Invalidate();
			}
		}

		private int cellWidth = 160;
		[DefaultValue(160)]
		[Category("Cells")]
		[Description("The cell width in pixel.")]
		public virtual int CellWidth
		{
			get
			{
				return cellWidth;
			}
			set
			{
				cellWidth = value;
				SetAutoScrollMinSize();
				this.Invalidate();
			}
		}

		private int cellsPerRow = 2;
		[DefaultValue(2)]
		[Category("Cells")]
		[Description("The number of cells per row.")]
		public virtual int CellsPerRow
		{
			get
			{
				return cellsPerRow;
			}
			set
			{
				cellsPerRow = value;
				SetAutoScrollMinSize();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets the current number of rows.
		/// </summary>
		protected virtual int RowCount
		{
			// Ceiling division. For example, 5 cells at 2 per row gives (5 + 1) / 2 = 3 rows.
			// CellsPerRow must not be zero.
			get { return (CellCount + CellsPerRow - 1) / CellsPerRow; }
		}

		/// <summary>
		/// Gets the rectangle that bounds the cell with the specified index.
		/// </summary>
		/// <param name="index">The index of the cell whose bounding rectangle is to be
		/// retrieved.</param>
		/// <returns>Bounding rectangle of the cell with the specified index or an empty
		/// rectangle if there is no cell with the specified index.</returns>
		public virtual Rectangle GetCellRectangle(int index)
		{
			// Return empty rectangle if the specified cell does not exist.
			if ((index < 0) || (index >= CellCount))
				return Rectangle.Empty;
			// Determine row (ROW) and column number (COL).
			int row = index / CellsPerRow;
			// Cells run row by row. With 2 per row and the default size, index 5 is row 2, column
			// 1, which gives a rectangle at (160, 200).
			int col = index % CellsPerRow;
			// Determine rectangle and return it.
			return new Rectangle(col * CellWidth, row * CellHeight,
				CellWidth, CellHeight);
		}

		private Size cellPadding = new Size(5, 5);
		[DefaultValue(typeof(Size), "5, 5")]
		[Category("Cells")]
		[Description("The padding of cells")]
		public Size CellPadding
		{
			get
			{
				return cellPadding;
			}
			set
			{
				cellPadding = value;
				this.Invalidate();
			}
		}
	
		/// <summary>
		/// Gets the padded rectangle of the cell with the specified index.
		/// </summary>
		/// <param name="index">The index of the cell whose padded rectangle is to be
		/// retrieved.</param>
		protected virtual Rectangle GetPaddedCellRectangle(int index)
		{
			// Return empty rectangle if the specified cell doesn't exist.
			if ((index < 0) || (index >= CellCount))
				return Rectangle.Empty;

			Rectangle cell = GetCellRectangle(index);
			// Negative inflation shrinks every side. A 160x100 cell with 5,5 padding becomes
			// 150x90, offset by 5 on each axis.
			cell.Inflate(-cellPadding.Width, -cellPadding.Height);
			return cell;
		}

		/// <summary>
		/// Gets index of cell containing a point.
		/// </summary>
		/// <param name="p">Point to get cell of.</param>
		/// <returns>Index of cell containing the specified point.</returns>
		protected virtual int GetCellContainingPoint(Point p)
		{
			// Retrieve row and column number of the point.
			int row = p.Y / CellHeight;
			int col = p.X / CellWidth;
			// Check for valid row and column number.
			if (row >= RowCount || col >= CellsPerRow ||
				row < 0 || col < 0)
				return -1;
			// Retrieve index of cell containing the specified point.
			int idx = row * CellsPerRow + col;
			// Return index or -1 if index of cell is greater than the number of available cells.
			if (idx >= CellCount)
				idx = -1;
			// A point in the empty tail of a partly filled last row also yields -1.
			return idx;
		}
		#endregion

		#region Appearance

		private Color cellBorderColor = Color.LightGray;
		[Category("Appearance")]
		[Description("Color of cell borders.")]
		[DefaultValue(typeof(Color), "LightGray")]
		public Color CellBorderColor
		{
			get
			{
				return cellBorderColor;
			}
			set
			{
				if (!cellBorderColor.Equals(value))
				{
					cellBorderColor = value;
					this.Invalidate();
				}
			}
		}


		private Color highlightColor = Color.FromArgb(224, 240, 255);
		[Description("Color of highlighted cells.")]
		[DefaultValue(typeof(Color), "224, 240, 255")]
		[Category("Appearance")]
		public Color HighlightColor
		{
			get
			{
				return highlightColor;
			}
			set
			{
				if (!highlightColor.Equals(value))
				{
					highlightColor = value;
					this.Invalidate();
				}
			}
		}
		#endregion

		#region Cell Highlighting

		private SortedList highlightedCells = new SortedList();
		/// <summary>
		/// Gets the indices of the currently highlighted cells.
		/// </summary>
		public virtual int[] HighlightedCells
		{
			get
			{
				int [] idx = new int[highlightedCells.Count];
				// The keys come out ascending. The array is a copy, so changing it does not alter
				// the highlights.
				highlightedCells.Keys.CopyTo(idx, 0);
				return idx;
			}
		}

		/// <summary>
		/// Highlights the cell with the specified index.
		/// </summary>
		/// <param name="index">Index of cell to highlight.</param>
		public virtual void AddHighlightedCell(int index)
		{
			// A duplicate is ignored, because SortedList.Add throws on an existing key.
			if (highlightedCells.ContainsKey(index))
				return;
			highlightedCells.Add(index, null);
			this.Invalidate();
		}

		/// <summary>
		/// Gets a value indicating whether the cell with a specified index is highlighted.
		/// </summary>
		/// <param name="index">Index of the cell to get 'highlighting'-value of.</param>
		/// <returns>True if the cell is highlighted, false otherwise.</returns>
		public virtual bool IsCellHighlighted(int index)
		{
			return highlightedCells.ContainsKey(index);
		}

		/// <summary>
		/// Removes highlighting of a cell.
		/// </summary>
		/// <param name="index">Index of cell.</param>
		public virtual void RemoveHighlightedCell(int index)
		{
			// Removing a cell that is not highlighted does nothing and does not repaint.
			if (!highlightedCells.ContainsKey(index))
				return;
			highlightedCells.Remove(index);
			this.Invalidate();
		}

		/// <summary>
		/// Clears all cell highlightings.
		/// </summary>
		public virtual void ClearHighlights()
		{
			highlightedCells.Clear();
			this.Invalidate();
		}

		/// <summary>
		/// Removes all highlightings of cells with indices greater-equal than the specified index.
		/// <param name="index">The index above which all highlights will be removed.</param>
		/// </summary>
		protected virtual void ClearHighlightsGreaterEqual(int index)
		{
			// SortedList keeps keys ascending, so this removes from the largest index down and
			// stops at the first key below the limit. The int cast relies on AddHighlightedCell
			// being the only place keys are added.
			while (highlightedCells.Count > 0 &&
				(int)highlightedCells.GetKey(highlightedCells.Count - 1) >= index)
			{
				highlightedCells.RemoveAt(highlightedCells.Count - 1);
			}
		}
		#endregion

		#region AutoScroll

		/// <summary>
		/// Sets the autoscroll min size so that the complete client area is a
		/// multiple of the cell width and if possible, all cells are visible at start up.
		/// </summary>
		protected virtual void SetAutoScrollMinSize()
		{
			int totalWidth = CellsPerRow * CellWidth;
			int totalHeight = RowCount * CellHeight;
			Size min = new Size(totalWidth, totalHeight);
			// The assignment is made only when the size differs, so an unchanged size triggers no
			// scroll update.
			if (!min.Equals(this.AutoScrollMinSize))
				this.AutoScrollMinSize = min;
		}
		#endregion

		#region Painting
		/// <summary>
		/// Handles WmPaint-events.
		/// </summary>
		/// <param name="e">Information about the paint event.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Call OnPaint() of the base class.
			base.OnPaint (e);

			// Set ScrollPosition of graphics.
			e.Graphics.TranslateTransform(
				this.AutoScrollPosition.X,
				this.AutoScrollPosition.Y);
			// This maps the clip area from window to content coordinates. AutoScrollPosition is
			// negative once scrolled, so scrolled down 200 px (Y = -200) a clip at y 0 covers
			// content from y 200.
			Rectangle clipRect = new Rectangle(
				e.ClipRectangle.X - this.AutoScrollPosition.X,
				e.ClipRectangle.Y - this.AutoScrollPosition.Y,
				e.ClipRectangle.Width,
				e.ClipRectangle.Height);

			// Iterate all cells and paint them if they are visible.
			for (int i = 0; i < CellCount; i++)
				if (GetCellRectangle(i).IntersectsWith(clipRect))
					PaintCell(e.Graphics, i);
		}

		/// <summary>
		/// Performs actual painting of a cell in the passed graphics.
		/// </summary>
		/// <param name="g">The graphics to paint in.</param>
		/// <param name="index">Index of the cell to paint.</param>
		protected virtual void PaintCell(Graphics g, int index)
		{
			// Determine the rectangle to paint in.
			Rectangle bndRect = GetCellRectangle(index);

			// Fill rectangle with highlight color if the cell is highlighted.
			if (IsCellHighlighted(index))
				g.FillRectangle(new SolidBrush(HighlightColor), bndRect);

			// Draw cell border.
			Pen pen = new Pen(new SolidBrush(CellBorderColor));
			// DrawRectangle covers one pixel past the right and bottom edges, so neighbouring
			// cells share their border lines.
			g.DrawRectangle(pen, bndRect);

			// This runs after the fill and the border so that descendant content is drawn on top
			// of them.
			PaintPaddedCell(g, index);
		}

		/// <summary>
		/// Paints the padded rectangle of the cell.
		/// </summary>
		/// <param name="g">The graphics to paint in.</param>
		/// <param name="index">Index of the cell to paint.</param>
		protected virtual void PaintPaddedCell(Graphics g, int index)
		{
			// Do nothing, to be implemented by descendants.
		}

		#endregion


		#region OnMouseDown
		/// <summary>
		/// Handles mouse-down events.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// This is the same window-to-content mapping as in OnPaint, so hit testing matches the
			// painted cell positions.
			Point p = new Point(e.X - this.AutoScrollPosition.X,
				e.Y - this.AutoScrollPosition.Y);
			int index = GetCellContainingPoint(p);
			// This fires on every mouse down, with index -1 when no cell was hit.
			OnGridClicked(new GridClickedEventArgs(index));
		}
		#endregion

		[Description("Occurs if the control is clicked")]
		[Category("Grid")]
		public event GridClickedEventHandler GridClicked;

		protected virtual void OnGridClicked(GridClickedEventArgs e)
		{
			if (GridClicked != null)
				GridClicked(this, e);
		}
	}
}
