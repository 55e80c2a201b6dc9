using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Shows the properties of one object (an object of the sketch, from the canvas' context menu)
	/// in a property grid, through a <see cref="PropertyBag"/> with the application's type converters,
	/// type editors and filter options, the same way the property panel of the main form does.
	/// The grid changes the object handed to <see cref="Value"/>; the caller hands in a copy and takes
	/// it over when the dialog ends with OK.
	/// </summary>
	public class SimplePropertyDlg : Form
	{
		#region Fields

		private const int Gap = 8;

		private Hashtable typeConverters;
		private Hashtable typeEditors;
		private string[] filterOptions;

		private object value = null;
		private PropertyBag propertyBag = null;

		private PropertyGrid propertyGrid;
		private Label labelNoProperties;
		private Panel panelButtons;
		private Button buttonOK;
		private Button buttonCancel;

		#endregion

		#region Constructors

		/// <param name="typeConverters">The converter type to use, by property type (as for the property panel).</param>
		/// <param name="typeEditors">The editor type to use, by property type.</param>
		/// <param name="filterOptions">The options the properties' filter conditions are evaluated against.</param>
		public SimplePropertyDlg(Hashtable typeConverters, Hashtable typeEditors, string[] filterOptions)
		{
			this.typeConverters = typeConverters;
			this.typeEditors = typeEditors;
			this.filterOptions = filterOptions;

			this.InitializeComponent();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The object whose properties are shown and changed.
		/// </summary>
		public object Value
		{
			get { return this.value; }
			set
			{
				this.value = value;
				this.ShowProperties();
			}
		}

		#endregion

		#region Initialization

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.propertyGrid = new PropertyGrid();
			this.propertyGrid.Dock = DockStyle.Fill;
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.HelpRequested += new HelpEventHandler(PropertyUtils.HelpRequested);

			this.labelNoProperties = new Label();
			this.labelNoProperties.Dock = DockStyle.Fill;
			this.labelNoProperties.TextAlign = ContentAlignment.MiddleCenter;
			this.labelNoProperties.Text = DialogTexts.Get("SimplePropertyDlg.NoProperties", "No properties available.");
			this.labelNoProperties.Visible = false;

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

			// the fill controls first: the bottom panel is docked before them
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.labelNoProperties);
			this.Controls.Add(this.panelButtons);

			this.Text = DialogTexts.Get("SimplePropertyDlg.Caption", "Properties");
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(340, 440);
			this.MinimumSize = new Size(240, 200);

			this.LayoutButtons();
			this.panelButtons.Resize += new EventHandler(this.panelButtons_Resize);

			this.ResumeLayout(false);
		}

		private void LayoutButtons()
		{
			int width = this.panelButtons.ClientSize.Width;
			this.buttonCancel.Location = new Point(width - Gap - this.buttonCancel.Width, Gap);
			// Cancel sits at the right edge and OK 6 pixels left of it; e.g. a 340-pixel panel
			// with 75-pixel buttons puts Cancel at 257 and OK at 176.
			this.buttonOK.Location = new Point(this.buttonCancel.Left - 6 - this.buttonOK.Width, Gap);
		}

		#endregion

		#region Event handlers

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// the grid expands its items only once it exists on the screen
			if (this.propertyGrid.SelectedObject != null)
				this.propertyGrid.ExpandAllGridItems();
			// Keyboard input starts in the grid.
			this.propertyGrid.Focus();
		}

		private void panelButtons_Resize(object sender, EventArgs e)
		{
			this.LayoutButtons();
		}

		private void propertyBag_Refresh(object sender, PropertyRefreshEventArgs e)
		{
			// Only a full recreate builds a new bag; any other reason just repaints the grid.
			if (e.Reason == PropertyRefreshReason.EntireObjectRecreate)
			{
				// the change may show or hide properties: a new bag, once the grid has finished setting the value
				if (this.IsHandleCreated)
					this.BeginInvoke(new MethodInvoker(this.ShowProperties));
				else
					this.ShowProperties();
			}
			else
			{
				this.propertyGrid.Refresh();
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Puts a new property bag with the value into the grid.
		/// </summary>
		private void ShowProperties()
		{
			// The queued rebuild can run after the dialog has closed and been disposed.
			if (this.IsDisposed)
				return;

			// The old bag is unhooked so its refreshes no longer rebuild this dialog.
			if (this.propertyBag != null)
				this.propertyBag.PropertyRefreshHandler -= new PropertyRefreshEventHandler(this.propertyBag_Refresh);

			PropertyBag bag = new PropertyBag(this.typeConverters, this.typeEditors, this.filterOptions);
			bag.addObject(this.value);
			bag.PropertyRefreshHandler += new PropertyRefreshEventHandler(this.propertyBag_Refresh);
			this.propertyBag = bag;

			bool hasProperties = bag.Properties.Count > 0;
			// With no property left the grid is emptied and hidden, and the label takes its place.
			this.propertyGrid.SelectedObject = hasProperties ? bag : null;
			this.propertyGrid.Visible = hasProperties;
			this.labelNoProperties.Visible = !hasProperties;
			if (hasProperties)
				this.propertyGrid.ExpandAllGridItems();
		}

		#endregion
	}
}
