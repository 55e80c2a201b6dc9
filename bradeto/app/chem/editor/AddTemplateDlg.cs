using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Selections;
using bradeto.app.chem.editor.Files;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Adds a template: a structure, saved as a sketch file (.ecsk) into a template folder, which the
	/// template toolbars and the template grid show. The structure is the <see cref="Selection"/>
	/// handed in, or one read from a file (files the editor cannot read go to
	/// <see cref="OnImportUnknownFile"/>) or pasted from the clipboard. In the preview a click on an
	/// atom or a bond makes it the hot spot, where the template attaches. The template is saved under
	/// the name given (its title) into the folder chosen, one of the subfolders of the private and
	/// standard template folders; a name typed that names none is made a new private folder.
	/// </summary>
	public class AddTemplateDlg : Form
	{
		#region FolderItem

		/// <summary>
		/// A template folder in the folder list.
		/// </summary>
		private class FolderItem
		{
			private DirectoryInfo directory;
			private bool priv;

			public FolderItem(DirectoryInfo Directory, bool Private)
			{
				this.directory = Directory;
				this.priv = Private;
			}

			public DirectoryInfo Directory
			{
				get { return this.directory; }
			}

			public bool IsPrivate
			{
				get { return this.priv; }
			}

			public bool IsDefault
			{
				// This is read from disk on each call. A folder is the default one while the file
				// named by GlobalStrings.DefaultFolderFile exists in it.
				get { return File.Exists(Path.Combine(this.directory.FullName, GlobalStrings.DefaultFolderFile)); }
			}

			public override string ToString()
			{
				if (this.priv)
					return this.directory.Name;
				// GetFolder compares the typed text with this string. The suffix keeps a standard
				// folder apart from a private one of the same name.
				return this.directory.Name + " " + DialogTexts.Get("AddTemplateDlg.Standard", "(standard)");
			}
		}

		#endregion

		#region TemplatePreview

		/// <summary>
		/// The template editor, which shows a hint while there is no structure: an empty
		/// template has no extent to scale the drawing to.
		/// </summary>
		private class TemplatePreview : TemplateEditor
		{
			private string emptyText;

			public TemplatePreview(EditConfiguration EditConfig, SketchConfiguration SketchConfig, string EmptyText)
				: base(EditConfig, SketchConfig)
			{
				this.emptyText = EmptyText;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				// An empty template has no extent to scale to, so the base painting is skipped and
				// only the hint is drawn.
				if (!this.IsEmpty)
				{
					base.OnPaint(e);
					return;
				}

				using (SolidBrush brush = new SolidBrush(this.BackColor))
					e.Graphics.FillRectangle(brush, this.ClientRectangle);
				TextRenderer.DrawText(e.Graphics, this.emptyText, this.Font, this.ClientRectangle, SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
			}

			// nor the mouse a place to map to: over an empty template it does nothing
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (!this.IsEmpty)
					base.OnMouseMove(e);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (!this.IsEmpty)
					base.OnMouseDown(e);
			}
		}

		#endregion

		#region Fields

		private const int Gap = 8;

		private ImportUnknownFileEvent onImportUnknownFile = null;
		private Selection selection = null;

		private Label labelHint;
		private Panel panelTemplate;
		private TemplatePreview templateEditor;
		private Label labelHotSpot;
		private Button buttonOpen;
		private Button buttonPaste;
		private Label labelFolder;
		private ComboBox comboFolder;
		private Label labelName;
		private TextBox textName;
		private Button buttonAdd;
		private Button buttonCancel;

		#endregion

		#region Constructors

		public AddTemplateDlg()
		{
			this.InitializeComponent();
			this.FillFolders();
			this.UpdateControls();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Reads the files the editor cannot read itself; null if there is none to do so.
		/// </summary>
		public ImportUnknownFileEvent OnImportUnknownFile
		{
			get { return this.onImportUnknownFile; }
			set { this.onImportUnknownFile = value; }
		}

		/// <summary>
		/// The objects of the sketch to make a template of; null to start without a structure.
		/// </summary>
		public Selection Selection
		{
			get { return this.selection; }
			set
			{
				this.selection = value;
				// Null leaves the preview and the name as they are.
				if (this.selection == null)
					return;

				// The structure is placed at (50, 50) in the preview. A title that comes with it
				// replaces the name; an empty title leaves the name as typed.
				string title = this.templateEditor.PasteContainer(this.selection.SelectionClone,
					new bradeto.Lib.Classes.Math.Math2D.PointF(50f, 50f));
				if (!String.IsNullOrEmpty(title))
					this.textName.Text = title;
				this.UpdateControls();
			}
		}

		#endregion

		#region Initialization

		/// <summary>
		/// The panel gets what the other rows leave of the 440-pixel height. The hint ends at 8 +
		/// 32 = 40, so the panel is 440 - 40 - 4 - 146 = 250 high, and the 146 pixels under it hold
		/// the hot spot row, the folder and name rows, and the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			int width = 440;
			int height = 440;

			this.labelHint = new Label();
			this.labelHint.Text = DialogTexts.Get("AddTemplateDlg.Hint",
				"Click an atom or a bond of the template to make it the hot spot, where the template attaches.");
			this.labelHint.Bounds = new Rectangle(Gap, Gap, width - 2 * Gap, 32);
			this.labelHint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			this.templateEditor = new TemplatePreview(AppSettings.Instance.EditConfig, AppSettings.Instance.SketchConfig,
				DialogTexts.Get("AddTemplateDlg.NoStructure", "No structure: open a file or paste one."));
			this.templateEditor.BackColor = Color.White;
			this.templateEditor.Dock = DockStyle.Fill;
			this.templateEditor.TemplateChanged += new EventHandler(this.templateEditor_Changed);
			this.templateEditor.HotspotChanged += new EventHandler(this.templateEditor_Changed);
			this.templateEditor.UserActionPerformed += new EventHandler(this.templateEditor_Changed);

			this.panelTemplate = new Panel();
			this.panelTemplate.BorderStyle = BorderStyle.Fixed3D;
			this.panelTemplate.Bounds = new Rectangle(Gap, this.labelHint.Bottom + 4, width - 2 * Gap, height - this.labelHint.Bottom - 4 - 146);
			this.panelTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelTemplate.Controls.Add(this.templateEditor);

			// below the template: the hot spot and the buttons that fetch a structure
			int top = this.panelTemplate.Bottom + Gap;

			this.buttonPaste = new Button();
			this.buttonPaste.Text = DialogTexts.Get("AddTemplateDlg.Paste", "Paste");
			this.buttonPaste.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonPaste.Location = new Point(width - Gap - this.buttonPaste.Width, top);
			this.buttonPaste.Click += new EventHandler(this.buttonPaste_Click);

			this.buttonOpen = new Button();
			this.buttonOpen.Text = DialogTexts.Get("AddTemplateDlg.Open", "Open...");
			this.buttonOpen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOpen.Location = new Point(this.buttonPaste.Left - 6 - this.buttonOpen.Width, top);
			this.buttonOpen.Click += new EventHandler(this.buttonOpen_Click);

			this.labelHotSpot = new Label();
			this.labelHotSpot.AutoEllipsis = true;
			this.labelHotSpot.TextAlign = ContentAlignment.MiddleLeft;
			this.labelHotSpot.Bounds = new Rectangle(Gap, top, this.buttonOpen.Left - 2 * Gap, this.buttonOpen.Height);
			this.labelHotSpot.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			// the folder and the name
			top = this.buttonOpen.Bottom + 2 * Gap;
			int left = Gap + 64;

			this.labelFolder = new Label();
			this.labelFolder.Text = DialogTexts.Get("AddTemplateDlg.Folder", "Folder:");
			this.labelFolder.TextAlign = ContentAlignment.MiddleLeft;
			this.labelFolder.Bounds = new Rectangle(Gap, top, left - Gap, 21);
			this.labelFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

			this.comboFolder = new ComboBox();
			this.comboFolder.DropDownStyle = ComboBoxStyle.DropDown;
			this.comboFolder.Bounds = new Rectangle(left, top, width - Gap - left, 21);
			this.comboFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.comboFolder.TextChanged += new EventHandler(this.text_Changed);
			this.comboFolder.SelectedIndexChanged += new EventHandler(this.text_Changed);

			top = this.comboFolder.Bottom + Gap;

			this.labelName = new Label();
			this.labelName.Text = DialogTexts.Get("AddTemplateDlg.Name", "Name:");
			this.labelName.TextAlign = ContentAlignment.MiddleLeft;
			this.labelName.Bounds = new Rectangle(Gap, top, left - Gap, 21);
			this.labelName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

			this.textName = new TextBox();
			this.textName.Bounds = new Rectangle(left, top, width - Gap - left, 21);
			this.textName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textName.TextChanged += new EventHandler(this.text_Changed);

			// OK and Cancel
			this.buttonCancel = new Button();
			this.buttonCancel.Text = DialogTexts.Get("Button.Cancel", "Cancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.Location = new Point(width - Gap - this.buttonCancel.Width, height - Gap - this.buttonCancel.Height);

			this.buttonAdd = new Button();
			this.buttonAdd.Text = DialogTexts.Get("AddTemplateDlg.Add", "Add");
			this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonAdd.Location = new Point(this.buttonCancel.Left - 6 - this.buttonAdd.Width, this.buttonCancel.Top);
			this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);

			this.Controls.Add(this.labelHint);
			this.Controls.Add(this.panelTemplate);
			this.Controls.Add(this.labelHotSpot);
			this.Controls.Add(this.buttonOpen);
			this.Controls.Add(this.buttonPaste);
			this.Controls.Add(this.labelFolder);
			this.Controls.Add(this.comboFolder);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textName);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonCancel);

			this.Text = DialogTexts.Get("AddTemplateDlg.Caption", "Add Template");
			this.AcceptButton = this.buttonAdd;
			this.CancelButton = this.buttonCancel;
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(width, height);
			this.MinimumSize = new Size(360, 360);

			this.ResumeLayout(false);
		}

		#endregion

		#region Event handlers

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// the clipboard may have changed while the dialog was in the background
			this.buttonPaste.Enabled = this.templateEditor.PasteAvailable;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The name box takes focus only when a structure is already shown and it has no name
			// yet.
			if (this.textName.Text.Length == 0 && !this.templateEditor.IsEmpty)
				this.textName.Focus();
		}

		private void templateEditor_Changed(object sender, EventArgs e)
		{
			this.UpdateControls();
		}

		private void text_Changed(object sender, EventArgs e)
		{
			this.UpdateControls();
		}

		private void buttonOpen_Click(object sender, EventArgs e)
		{
			FileFormatInfo file = FileDialogs.OpenChemistry(DialogTexts.Get("AddTemplateDlg.OpenCaption", "Open Template"));
			if (file != null)
				this.OpenTemplate(file);
		}

		private void buttonPaste_Click(object sender, EventArgs e)
		{
			// The clipboard can change while the dialog stays active. When it no longer holds a
			// structure, the button is disabled instead of pasting.
			if (!this.templateEditor.PasteAvailable)
			{
				this.buttonPaste.Enabled = false;
				return;
			}
			string title = this.templateEditor.Paste();
			if (!String.IsNullOrEmpty(title))
				this.textName.Text = title;
			this.UpdateControls();
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			// The rules of UpdateControls are checked again here before anything is written.
			if (this.templateEditor.IsEmpty)
				return;
			string name = this.textName.Text.Trim();
			// The name is tested after FilterName, so a name that FilterName leaves blank is
			// refused like an empty one.
			if (TemplateFileInfo.FilterName(name).Trim().Length == 0)
			{
				this.textName.Focus();
				return;
			}

			DirectoryInfo directory = this.GetFolder();
			if (directory == null)
				return;

			string fileName = TemplateFileInfo.GenerateFilename(directory, name);
			try
			{
				this.templateEditor.Save(fileName, name);
			}
			catch (Exception ex)
			{
				Messages.ShowError("Error.CouldNotSave", ex, fileName);
				return;
			}

			// DialogResult is set only once the save has gone through. On an error the message is
			// shown and the dialog stays open.
			this.DialogResult = DialogResult.OK;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Reads the template from a file, through <see cref="OnImportUnknownFile"/> if that takes it.
		/// </summary>
		private void OpenTemplate(FileFormatInfo File)
		{
			string title;
			try
			{
				string chemData;
				ImportableFormats format;
				// The handler gets the file first. Only when it returns false is the file read in
				// a standard format, found from its format info and then from its name.
				if (this.onImportUnknownFile != null && this.onImportUnknownFile(File, out chemData, out format))
				{
					title = this.templateEditor.OpenString(chemData, format);
				}
				else
				{
					format = FileFormats.GetStandardImportFormat(File.Format);
					if (format == ImportableFormats.None)
						format = FileFormats.GetStandardImportFormat(File.FileName);
					if (format == ImportableFormats.None)
					{
						Messages.ShowError("Error.CouldNotOpen", File.FileName);
						return;
					}
					title = this.templateEditor.Open(File.FileName, format);
				}
			}
			catch (Exception ex)
			{
				Messages.ShowError("Error.CouldNotOpen", ex, File.FileName);
				// The controls are refreshed after a failed read too, so the hot spot line and the
				// Add button match what the preview holds now.
				this.UpdateControls();
				return;
			}

			if (String.IsNullOrEmpty(title))
				title = TemplateFileInfo.RemovePrefix(Path.GetFileNameWithoutExtension(File.FileName));
			this.textName.Text = title;
			this.UpdateControls();
		}

		/// <summary>
		/// Lists the subfolders of the private and the standard template folders and chooses the
		/// default folder (the one holding the default folder file), else the first private one.
		/// </summary>
		private void FillFolders()
		{
			this.comboFolder.Items.Clear();
			// The order of these calls is the list order: private folders, then the language
			// folder, then the standard one. GetFolder takes the first item whose text matches.
			this.AddFolders(AppSettings.Instance.PrivateTemplates, true);
			this.AddFolders(AppSettings.Instance.StandardLngTemplates, false);
			this.AddFolders(AppSettings.Instance.StandardTemplates, false);

			FolderItem choice = null;
			foreach (FolderItem item in this.comboFolder.Items)
			{
				// Only a private folder can be picked by default; a standard folder that holds the
				// default file is passed over.
				if (item.IsPrivate && item.IsDefault)
				{
					choice = item;
					break;
				}
			}
			if (choice == null)
			{
				foreach (FolderItem item in this.comboFolder.Items)
				{
					if (item.IsPrivate)
					{
						choice = item;
						break;
					}
				}
			}

			if (choice != null)
				this.comboFolder.SelectedItem = choice;
			else
				this.comboFolder.Text = DialogTexts.Get("AddTemplateDlg.NewFolder", "My Templates");
		}

		private void AddFolders(string Folder, bool Private)
		{
			if (String.IsNullOrEmpty(Folder) || !Directory.Exists(Folder))
				return;

			DirectoryInfo[] directories;
			try
			{
				directories = new DirectoryInfo(Folder).GetDirectories();
			}
			catch (Exception)
			{
				return;
			}

			foreach (DirectoryInfo directory in directories)
			{
				// Hidden subfolders are not offered.
				if ((directory.Attributes & FileAttributes.Hidden) == 0)
					this.comboFolder.Items.Add(new FolderItem(directory, Private));
			}
		}

		/// <summary>
		/// The folder to save the template into: the one chosen, else a new private folder of the name typed.
		/// </summary>
		private DirectoryInfo GetFolder()
		{
			string text = this.comboFolder.Text.Trim();
			foreach (FolderItem item in this.comboFolder.Items)
			{
				// The match is exact and case-sensitive against ToString, so a standard folder
				// matches only with its "(standard)" suffix. A text that matches no item falls
				// through to making a private folder.
				if (item.ToString().Equals(text))
					return item.Directory;
			}

			string name = TemplateFileInfo.FilterName(text).Trim();
			string privateTemplates = AppSettings.Instance.PrivateTemplates;
			// Without a usable name or a private template folder there is nowhere to create the
			// folder, so focus goes back to the folder box.
			if (name.Length == 0 || String.IsNullOrEmpty(privateTemplates))
			{
				this.comboFolder.Focus();
				return null;
			}

			try
			{
				// CreateDirectory also returns a folder of that name that already exists, such as
				// a hidden one left out of the list, so the template is saved into it.
				return Directory.CreateDirectory(Path.Combine(privateTemplates, name));
			}
			catch (Exception ex)
			{
				Messages.ShowError("Settings.CreateTemplateDirError", ex);
				return null;
			}
		}

		/// <summary>
		/// Shows the hot spots of the template and allows adding once there is a structure, a name and a folder.
		/// </summary>
		private void UpdateControls()
		{
			int atoms, bonds;
			this.templateEditor.GetHotSpotCounts(out atoms, out bonds);
			// An atom and a bond can both be hot spots at once.
			if (atoms > 0 && bonds > 0)
				this.labelHotSpot.Text = DialogTexts.Get("AddTemplateDlg.HotSpotAtomBond", "Hot spots: an atom and a bond");
			else if (atoms > 0)
				this.labelHotSpot.Text = DialogTexts.Get("AddTemplateDlg.HotSpotAtom", "Hot spot: an atom");
			else if (bonds > 0)
				this.labelHotSpot.Text = DialogTexts.Get("AddTemplateDlg.HotSpotBond", "Hot spot: a bond");
			else if (this.templateEditor.IsEmpty)
				this.labelHotSpot.Text = String.Empty;
			else
				this.labelHotSpot.Text = DialogTexts.Get("AddTemplateDlg.NoHotSpot", "No hot spot");

			// Add needs a structure, plus a name and a folder text that each keep some characters
			// after FilterName. The folder need not exist yet.
			this.buttonAdd.Enabled = !this.templateEditor.IsEmpty
				&& TemplateFileInfo.FilterName(this.textName.Text).Trim().Length > 0
				&& TemplateFileInfo.FilterName(this.comboFolder.Text).Trim().Length > 0;
		}

		#endregion
	}
}
