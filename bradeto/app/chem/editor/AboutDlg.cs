/*
 * Shows a fixed-size dialog with the program name, an optional edition, a description, the version
 * and the company. LayoutLabels stacks the visible labels from the top, puts the button under them
 * and sets the client size from the result. Setting Edition runs the layout again, so the dialog
 * grows or shrinks with it. The form creates the two fonts and disposes of them itself.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Help / About: the program's name, edition, version and maker.
	/// </summary>
	public class AboutDlg : Form
	{
		#region Fields

		private const int Gap = 12;
		private const int TextWidth = 320;

		private Label labelProduct;
		private Label labelEdition;
		private Label labelDescription;
		private Label labelVersion;
		private Label labelCompany;
		private Button buttonOK;

		private Font fontProduct;
		private Font fontEdition;

		#endregion

		#region Constructors

		public AboutDlg()
		{
			this.InitializeComponent();
			this.Edition = string.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// The labels only reference these fonts, so the form owns them and disposes of
				// them here.
				this.fontProduct.Dispose();
				this.fontEdition.Dispose();
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The name of the edition, shown under the program name; empty for none.
		/// </summary>
		public string Edition
		{
			get { return this.labelEdition.Text; }
			set
			{
				// Null becomes empty, so PlaceLabel never reads Length on a null Text.
				this.labelEdition.Text = value != null ? value : string.Empty;
				this.LayoutLabels();
			}
		}

		#endregion

		#region Initialization

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.fontProduct = new Font(this.Font.FontFamily, 18f, FontStyle.Bold);
			this.fontEdition = new Font(this.Font.FontFamily, 10f, FontStyle.Regular);

			this.labelProduct = this.CreateLabel(GlobalStrings.ApplicationName, this.fontProduct);
			this.labelProduct.ForeColor = Color.FromArgb(20, 40, 110);
			this.labelEdition = this.CreateLabel(string.Empty, this.fontEdition);
			this.labelDescription = this.CreateLabel(DialogTexts.Get("About.Description", "Chemical structure editor"), null);
			this.labelVersion = this.CreateLabel(String.Format(DialogTexts.Get("About.Version", "Version {0}"), GetVersion()), null);
			this.labelCompany = this.CreateLabel(GetCompany(), null);

			this.buttonOK = new Button();
			this.buttonOK.Text = DialogTexts.Get("Button.OK", "OK");
			this.buttonOK.DialogResult = DialogResult.OK;
			this.Controls.Add(this.buttonOK);

			this.Text = String.Format(DialogTexts.Get("About.Caption", "About {0}"), GlobalStrings.ApplicationName);
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;

			this.LayoutLabels();
			this.ResumeLayout(false);
		}

		private Label CreateLabel(string Caption, Font LabelFont)
		{
			Label label = new Label();
			if (LabelFont != null)
				label.Font = LabelFont;
			label.Text = Caption;
			this.Controls.Add(label);
			return label;
		}

		/// <summary>
		/// Stacks the texts (an empty one takes no room) and puts the button under them.
		/// </summary>
		private void LayoutLabels()
		{
			int top = Gap;
			top = PlaceLabel(this.labelProduct, top, 2);
			top = PlaceLabel(this.labelEdition, top, Gap);
			top = PlaceLabel(this.labelDescription, top, 4);
			top = PlaceLabel(this.labelVersion, top, 4);
			top = PlaceLabel(this.labelCompany, top, 0);
			top += Gap;

			// This right-aligns the button with the text column: x = 12 + 320 − button width.
			this.buttonOK.Location = new Point(Gap + TextWidth - this.buttonOK.Width, top);
			// The client width is 12 + 320 + 12 = 344.
			this.ClientSize = new Size(Gap + TextWidth + Gap, top + this.buttonOK.Height + Gap);
		}

		private static int PlaceLabel(Label Label, int Top, int Spacing)
		{
			// An empty label is hidden and returns Top unchanged, so its spacing is skipped as
			// well.
			bool hasText = Label.Text.Length > 0;
			Label.Visible = hasText;
			if (!hasText)
				return Top;
			Label.Location = new Point(Gap, Top);
			return Top + SizeToText(Label, TextWidth, 0) + Spacing;
		}

		/// <summary>
		/// Gives the control the given width and the height its text takes, wrapped at that width.
		/// (Measured here: an AutoSize label with a MaximumSize does not grow in height under Mono.)
		/// </summary>
		private static int SizeToText(Control Target, int Width, int TextIndent)
		{
			// A proposed height of 0 lets the measured height follow the wrapped lines. The +4
			// below adds a margin.
			Size size = TextRenderer.MeasureText(Target.Text, Target.Font, new Size(Width - TextIndent, 0), TextFormatFlags.WordBreak);
			Target.AutoSize = false;
			Target.Size = new Size(Width, size.Height + 4);
			return Target.Height;
		}

		#endregion

		#region Private methods

		private static string GetVersion()
		{
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			return String.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
		}

		private static string GetCompany()
		{
			string company = Application.CompanyName;
			// An empty result makes PlaceLabel hide the company label.
			if (String.IsNullOrEmpty(company) || company.Equals(GlobalStrings.ApplicationName))
				return string.Empty;
			return company;
		}

		#endregion
	}
}
