using System;
using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// The settings dialog: edits the <see cref="AppSettings"/> handed to <see cref="Settings"/>
	/// (the caller hands in a copy) in property grids, one page each for the general settings,
	/// the sketch configuration (atoms, bonds, brackets, reactions, fragments) and the edit
	/// configuration. The pages show what a <see cref="PropertyBag"/> with the
	/// <see cref="FilterOptions"/> shows. Apply raises <see cref="OnApply"/> and leaves the dialog
	/// open; OK closes it with DialogResult.OK, after which the caller takes the settings over.
	/// </summary>
	public class SettingsDlg : Form
	{
		#region Fields

		/// <summary>
		/// Margin inside the bottom panel: the panel is one button high plus one gap above and one
		/// below.
		/// </summary>
		private const int Gap = 8;

		private AppSettings settings = null;
		private string[] filterOptions = new string[0];

		private TabControl tabControl;
		private Panel panelButtons;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonApply;

		#endregion

		#region Events

		/// <summary>
		/// Raised when the user applies the settings without closing the dialog.
		/// </summary>
		public event ApplyEventHandler OnApply;

		#endregion

		#region Constructors

		public SettingsDlg()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The settings shown and changed.
		/// </summary>
		public AppSettings Settings
		{
			get { return this.settings; }
			set
			{
				this.settings = value;
				// The grids edit this object directly, so every change lands in it at once; Apply
				// and OK only tell the caller.
				this.ShowSettings();
			}
		}

		/// <summary>
		/// The options the properties' filter conditions are evaluated against (as for the property panel).
		/// </summary>
		public string[] FilterOptions
		{
			get { return this.filterOptions; }
			set
			{
				// Null becomes an empty array, so AddPage always hands the bag an array.
				this.filterOptions = (value != null) ? value : new string[0];
				this.ShowSettings();
			}
		}

		#endregion

		#region Initialization

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.tabControl = new TabControl();
			this.tabControl.Dock = DockStyle.Fill;

			this.buttonApply = new Button();
			this.buttonApply.Text = DialogTexts.Get("Button.Apply", "Apply");
			this.buttonApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonApply.Enabled = false;
			this.buttonApply.Click += new EventHandler(this.buttonApply_Click);

			this.buttonCancel = new Button();
			this.buttonCancel.Text = DialogTexts.Get("Button.Cancel", "Cancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			this.buttonOK = new Button();
			this.buttonOK.Text = DialogTexts.Get("Button.OK", "OK");
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			this.panelButtons = new Panel();
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Height = this.buttonOK.Height + 2 * Gap;
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonApply);

			// the fill control first: the bottom panel is docked before it
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.panelButtons);

			this.Text = DialogTexts.Get("SettingsDlg.Caption", "Settings");
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(460, 520);
			this.MinimumSize = new Size(320, 300);

			this.LayoutButtons();
			this.panelButtons.Resize += new EventHandler(this.panelButtons_Resize);

			this.ResumeLayout(false);
		}

		private void LayoutButtons()
		{
			int width = this.panelButtons.ClientSize.Width;
			this.buttonApply.Location = new Point(width - Gap - this.buttonApply.Width, Gap);
			// Buttons run right to left from Apply, 6 pixels apart; e.g. a 460-pixel panel with
			// 75-pixel buttons puts Apply at 377, Cancel at 296 and OK at 215.
			this.buttonCancel.Location = new Point(this.buttonApply.Left - 6 - this.buttonCancel.Width, Gap);
			this.buttonOK.Location = new Point(this.buttonCancel.Left - 6 - this.buttonOK.Width, Gap);
		}

		#endregion

		#region Event handlers

		private void panelButtons_Resize(object sender, EventArgs e)
		{
			this.LayoutButtons();
		}

		private void buttonApply_Click(object sender, EventArgs e)
		{
			if (this.OnApply != null)
				this.OnApply(this, new ApplyEventArgs());
			// Apply stays disabled until the next edit in any grid.
			this.buttonApply.Enabled = false;
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			this.buttonApply.Enabled = true;
		}

		private void propertyBag_Refresh(object sender, PropertyRefreshEventArgs e)
		{
			// A refresh from any bag repaints the grids on all pages, not only the one that raised
			// it.
			foreach (TabPage page in this.tabControl.TabPages)
			{
				foreach (Control control in page.Controls)
				{
					if (control is PropertyGrid)
						control.Refresh();
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Fills the pages anew from the settings.
		/// </summary>
		private void ShowSettings()
		{
			// Either setter can run after the dialog is disposed; then no pages are built.
			if (this.IsDisposed)
				return;

			this.tabControl.SuspendLayout();
			// Each removed page is disposed along with its grid before the pages are built anew.
			while (this.tabControl.TabPages.Count > 0)
			{
				TabPage page = this.tabControl.TabPages[0];
				this.tabControl.TabPages.Remove(page);
				page.Dispose();
			}

			if (this.settings != null)
			{
				this.AddPage(DialogTexts.Get("SettingsDlg.General", "General"), this.settings);
				// Without a sketch configuration only the General and Editing pages appear.
				if (this.settings.SketchConfig != null)
				{
					this.AddPage(DialogTexts.Get("SettingsDlg.Atoms", "Atoms"), this.settings.SketchConfig.AtomConfiguration);
					this.AddPage(DialogTexts.Get("SettingsDlg.Bonds", "Bonds"), this.settings.SketchConfig.BondConfiguration);
					this.AddPage(DialogTexts.Get("SettingsDlg.Brackets", "Brackets"), this.settings.SketchConfig.BracketConfiguration);
					this.AddPage(DialogTexts.Get("SettingsDlg.Reactions", "Reactions"), this.settings.SketchConfig.ReactionConfiguration);
					this.AddPage(DialogTexts.Get("SettingsDlg.Fragments", "Fragments"), this.settings.SketchConfig.FragmentConfiguration);
				}
				this.AddPage(DialogTexts.Get("SettingsDlg.Editing", "Editing"), this.settings.EditConfig);
			}
			this.tabControl.ResumeLayout();

			// Freshly built pages hold no unapplied change.
			this.buttonApply.Enabled = false;
		}

		/// <summary>
		/// Adds a page with a property grid over the object, unless the filter options leave it no property.
		/// </summary>
		private void AddPage(string Caption, object Data)
		{
			// A missing section simply gets no page.
			if (Data == null)
				return;

			PropertyBag bag = new PropertyBag(null, null, this.filterOptions);
			bag.addObject(Data);
			// The number of pages therefore depends on the filter options.
			if (bag.Properties.Count == 0)
				return;
			bag.PropertyRefreshHandler += new PropertyRefreshEventHandler(this.propertyBag_Refresh);

			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.ToolbarVisible = false;
			grid.SelectedObject = bag;
			grid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			grid.HelpRequested += new HelpEventHandler(PropertyUtils.HelpRequested);

			TabPage page = new TabPage(Caption);
			page.Controls.Add(grid);
			this.tabControl.TabPages.Add(page);
		}

		#endregion
	}
}
