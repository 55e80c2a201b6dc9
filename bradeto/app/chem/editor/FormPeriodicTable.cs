using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using bradeto.Lib.Classes.Chem.Data;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// The periodic table as a grid of element buttons (the elements of <see cref="PSE"/>, the
	/// lanthanides and actinides in two rows below). Chooses one element, or, with
	/// <see cref="IsAtomList"/>, the elements of an atom list. <see cref="SelectedAtoms"/> holds the
	/// element symbols chosen; the dialog ends with DialogResult.OK when they are to be taken over.
	/// </summary>
	public class FormPeriodicTable : Form
	{
		#region Constants

		private const int Gap = 8;
		private const int CellWidth = 32;
		private const int CellHeight = 26;
		private const int CellGap = 2;
		private const int Columns = 18;
		/// <summary>
		/// Row 7 stays empty. GetCellBounds lifts rows 8 and up by half a row, so row 8 starts at y
		/// = 8 + 8 * 28 - 14 = 218, which is 16 pixels below the bottom of row 6 (176 + 26 = 202).
		/// </summary>
		private const int FBlockRow = 8;		// the lanthanides; the actinides in the row below

		private static readonly Color ColorSBlock = Color.FromArgb(255, 221, 204);
		private static readonly Color ColorPBlock = Color.FromArgb(255, 244, 194);
		private static readonly Color ColorDBlock = Color.FromArgb(208, 226, 250);
		private static readonly Color ColorFBlock = Color.FromArgb(214, 240, 208);

		#endregion

		#region Fields

		private bool isAtomList = false;
		/// <summary>
		/// Holds no duplicates: the setter checks before adding, and a click toggles.
		/// </summary>
		private List<int> selected = new List<int>();	// PSE indices, in the order chosen

		/// <summary>
		/// Indexed by PSE index. Slot 0 stays null, so every loop over it starts at 1.
		/// </summary>
		private CheckBox[] elementButtons;
		private Label labelSelection;
		private Button buttonOK;
		private Button buttonCancel;
		private ToolTip toolTip;

		#endregion

		#region Constructors

		public FormPeriodicTable()
		{
			// The buttons and the label must exist before UpdateControls touches them.
			this.InitializeComponent();
			this.UpdateControls();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The symbols of the chosen elements; one for a single element, the members of an atom list else.
		/// Symbols that name no element of the periodic table are left out.
		/// </summary>
		public string[] SelectedAtoms
		{
			get
			{
				string[] symbols = new string[this.selected.Count];
				for (int i = 0; i < this.selected.Count; i++)
					symbols[i] = PSE.GetAtomSymbol(this.selected[i]);
				return symbols;
			}
			set
			{
				this.selected.Clear();
				if (value != null)
				{
					foreach (string symbol in value)
					{
						int index = PSE.GetPSEIndex(symbol);
						// Only indices that have a button are kept, each once, in the order given.
						if (index > 0 && index < this.elementButtons.Length && !this.selected.Contains(index))
							this.selected.Add(index);
					}
				}
				// Outside atom-list mode, a list of several symbols is cut to its first.
				this.CheckSingleChoice();
				this.UpdateControls();
			}
		}

		/// <summary>
		/// Whether the elements of an atom list are chosen (any number) rather than one element.
		/// </summary>
		public bool IsAtomList
		{
			get { return this.isAtomList; }
			set
			{
				this.isAtomList = value;
				// Turning atom-list mode off keeps only the first element chosen.
				this.CheckSingleChoice();
				this.UpdateControls();
			}
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Builds one button per element the PSE has a symbol for; the first index without one ends
		/// the count. Gray labels fill column 2 of rows 5 and 6, where the f-block belongs.
		/// AutoCheck is off on the buttons, so only UpdateControls sets Checked. Tag carries the
		/// PSE index that element_Click reads.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.toolTip = new ToolTip();

			// the elements: 1 up to the last the PSE knows
			int count = 1;
			while (PSE.GetAtomSymbol(count).Length > 0)
				count++;
			this.elementButtons = new CheckBox[count];

			Font font = new Font(this.Font, FontStyle.Bold);
			for (int index = 1; index < count; index++)
			{
				int row, column;
				GetCell(index, out row, out column);

				CheckBox button = new CheckBox();
				button.Appearance = Appearance.Button;
				button.AutoCheck = false;
				button.FlatStyle = FlatStyle.Flat;
				button.FlatAppearance.BorderColor = SystemColors.ControlDark;
				button.TabStop = false;
				button.TextAlign = ContentAlignment.MiddleCenter;
				button.Font = font;
				button.Text = PSE.GetAtomSymbol(index);
				button.Tag = index;
				button.Bounds = GetCellBounds(row, column);
				button.Click += new EventHandler(this.element_Click);
				this.toolTip.SetToolTip(button, String.Format(CultureInfo.CurrentCulture, "{0} {1}, {2}",
					index, PSE.GetAtomSymbol(index), PSE.GetAtomMass(index)));

				this.elementButtons[index] = button;
				this.Controls.Add(button);
			}

			// the places of the lanthanides and actinides in the table
			this.AddPlaceholder(5, 2, "57-71");
			this.AddPlaceholder(6, 2, "89-103");

			Rectangle last = GetCellBounds(FBlockRow + 1, Columns - 1);
			int width = last.Right + Gap;
			int top = last.Bottom + Gap;

			this.labelSelection = new Label();
			this.labelSelection.AutoEllipsis = true;
			this.labelSelection.Bounds = new Rectangle(Gap, top, width - 2 * Gap, 20);
			this.labelSelection.TextAlign = ContentAlignment.MiddleLeft;

			this.buttonCancel = new Button();
			this.buttonCancel.Text = DialogTexts.Get("Button.Cancel", "Cancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(width - Gap - this.buttonCancel.Width, this.labelSelection.Bottom + Gap);

			this.buttonOK = new Button();
			this.buttonOK.Text = DialogTexts.Get("Button.OK", "OK");
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(this.buttonCancel.Left - 6 - this.buttonOK.Width, this.buttonCancel.Top);

			this.Controls.Add(this.labelSelection);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);

			this.ActiveControl = this.buttonOK;
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(width, this.buttonOK.Bottom + Gap);

			this.ResumeLayout(false);
		}

		private void AddPlaceholder(int Row, int Column, string Text)
		{
			Label label = new Label();
			label.Text = Text;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Font = new Font(this.Font.FontFamily, 6f);
			label.ForeColor = SystemColors.GrayText;
			label.Bounds = GetCellBounds(Row, Column);
			this.Controls.Add(label);
		}

		#endregion

		#region Event handlers

		private void element_Click(object sender, EventArgs e)
		{
			int index = (int)((Control)sender).Tag;

			if (!this.isAtomList)
			{
				// one element: the click chooses it
				this.selected.Clear();
				this.selected.Add(index);
				this.UpdateControls();
				// Setting DialogResult closes the modal dialog, so in single mode one click both
				// chooses and confirms.
				this.DialogResult = DialogResult.OK;
				return;
			}

			// In atom-list mode a click toggles membership, and the list keeps the order of
			// choosing.
			if (this.selected.Contains(index))
				this.selected.Remove(index);
			else
				this.selected.Add(index);
			this.UpdateControls();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Keeps only the first element unless an atom list is chosen.
		/// </summary>
		private void CheckSingleChoice()
		{
			if (!this.isAtomList && this.selected.Count > 1)
				this.selected.RemoveRange(1, this.selected.Count - 1);
		}

		/// <summary>
		/// Shows the chosen elements checked, the choice in the label and the caption of the mode.
		/// </summary>
		private void UpdateControls()
		{
			for (int index = 1; index < this.elementButtons.Length; index++)
			{
				CheckBox button = this.elementButtons[index];
				bool isSelected = this.selected.Contains(index);
				int row, column;
				GetCell(index, out row, out column);
				button.Checked = isSelected;
				button.BackColor = isSelected ? SystemColors.Highlight : GetBlockColor(index, row, column);
				button.ForeColor = isSelected ? SystemColors.HighlightText : SystemColors.ControlText;
			}

			if (this.isAtomList)
			{
				this.Text = DialogTexts.Get("FormPeriodicTable.AtomList", "Atom List");
				if (this.selected.Count == 0)
					this.labelSelection.Text = DialogTexts.Get("FormPeriodicTable.ChooseElements", "Click the elements of the atom list.");
				else
					this.labelSelection.Text = DialogTexts.Get("FormPeriodicTable.AtomListMembers", "Atom list:") + " " + String.Join(", ", this.SelectedAtoms);
			}
			else
			{
				this.Text = DialogTexts.Get("FormPeriodicTable.Caption", "Periodic Table");
				if (this.selected.Count == 0)
					this.labelSelection.Text = DialogTexts.Get("FormPeriodicTable.ChooseElement", "Click an element.");
				else
					this.labelSelection.Text = DialogTexts.Get("FormPeriodicTable.Element", "Element:") + " " + PSE.GetAtomSymbol(this.selected[0]);
			}

			// OK is enabled only with at least one element chosen.
			this.buttonOK.Enabled = this.selected.Count > 0;
		}

		/// <summary>
		/// The row and column of an element in the table: periods 1 to 7 in rows 0 to 6, groups 1 to 18
		/// in columns 0 to 17, the lanthanides and actinides in rows 8 and 9 from column 2 on.
		/// </summary>
		private static void GetCell(int Index, out int Row, out int Column)
		{
			// Examples: 6 goes to row 1, column 13 (6 - 5 + 12); 26 to row 3, column 7; 57 to row
			// 8, column 2; 72 to row 5, column 3, because column 2 of rows 5 and 6 holds the
			// placeholder.
			if (Index == 1)				{ Row = 0; Column = 0; }
			else if (Index == 2)		{ Row = 0; Column = 17; }
			else if (Index <= 4)		{ Row = 1; Column = Index - 3; }
			else if (Index <= 10)		{ Row = 1; Column = Index - 5 + 12; }
			else if (Index <= 12)		{ Row = 2; Column = Index - 11; }
			else if (Index <= 18)		{ Row = 2; Column = Index - 13 + 12; }
			else if (Index <= 36)		{ Row = 3; Column = Index - 19; }
			else if (Index <= 54)		{ Row = 4; Column = Index - 37; }
			else if (Index <= 56)		{ Row = 5; Column = Index - 55; }
			else if (Index <= 71)		{ Row = FBlockRow; Column = Index - 57 + 2; }
			else if (Index <= 86)		{ Row = 5; Column = Index - 72 + 3; }
			else if (Index <= 88)		{ Row = 6; Column = Index - 87; }
			else if (Index <= 103)		{ Row = FBlockRow + 1; Column = Index - 89 + 2; }
			else						{ Row = 6; Column = Index - 104 + 3; }
		}

		private static Rectangle GetCellBounds(int Row, int Column)
		{
			// Example: row 1, column 13 gives x = 8 + 13 * 34 = 450 and y = 8 + 28 = 36.
			int x = Gap + Column * (CellWidth + CellGap);
			int y = Gap + Row * (CellHeight + CellGap);
			if (Row >= FBlockRow)
				y -= (CellHeight + CellGap) / 2;	// half a row apart from the table
			return new Rectangle(x, y, CellWidth, CellHeight);
		}

		private static Color GetBlockColor(int Index, int Row, int Column)
		{
			if (Row >= FBlockRow)
				return ColorFBlock;
			// Helium sits in column 17 but is coloured as s-block.
			if (Column < 2 || Index == 2)
				return ColorSBlock;
			if (Column >= 12)
				return ColorPBlock;
			return ColorDBlock;
		}

		#endregion
	}
}
