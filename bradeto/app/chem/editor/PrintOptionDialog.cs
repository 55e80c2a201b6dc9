/*
 * Builds a fixed-size modal dialog entirely in code, stacking the warning icon, the question and
 * three radio options down a running top offset, so that each wrapped text pushes the next control
 * and the buttons lower, and the client size follows from the final offset. Only the OK click
 * handler stores a chosen option; every other way out leaves Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Asks what to do when the sketch does not fit on the paper: print anyway, arrange it
	/// automatically onto the page, arrange it by hand, or not print at all.
	/// OK hands back the chosen <see cref="PrintOption"/>; Cancel (or closing the window)
	/// leaves <see cref="PrintOption.Cancel"/>.
	/// </summary>
	public class PrintOptionDialog : Form
	{
		#region Fields

		private const int Gap = 12;
		private const int IconSize = 32;
		private const int TextWidth = 340;

		/// <summary>
		/// Starts as Cancel, so closing the window by its title bar, which runs neither click
		/// handler, still reports Cancel.
		/// </summary>
		private PrintOption printOption = PrintOption.Cancel;

		private PictureBox pictureIcon;
		private Label labelQuestion;
		private RadioButton radioAnyway;
		private RadioButton radioAutoArrange;
		private RadioButton radioManualArrange;
		private Button buttonOK;
		private Button buttonCancel;

		#endregion

		#region Constructors

		public PrintOptionDialog()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The option the user chose; <see cref="PrintOption.Cancel"/> unless the dialog was left with OK.
		/// </summary>
		public PrintOption PrintOption
		{
			get { return this.printOption; }
		}

		#endregion

		#region Initialization

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.pictureIcon = new PictureBox();
			this.pictureIcon.Location = new Point(Gap, Gap);
			this.pictureIcon.Size = new Size(IconSize, IconSize);
			this.pictureIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pictureIcon.Image = SystemIcons.Warning.ToBitmap();
			this.pictureIcon.TabStop = false;

			int left = Gap + IconSize + Gap;
			int top = Gap;

			this.labelQuestion = new Label();
			this.labelQuestion.Location = new Point(left, top);
			this.labelQuestion.Text = DialogTexts.Get("PrintOption.Question",
				"The sketch does not fit on the paper. What do you want to do?");
			top += SizeToText(this.labelQuestion, TextWidth, 0) + Gap;

			this.radioAnyway = this.CreateOption(DialogTexts.Get("PrintOption.Anyway",
				"&Print anyway (what lies outside the page is cut off)"), left, ref top);
			this.radioAutoArrange = this.CreateOption(DialogTexts.Get("PrintOption.AutoArrange",
				"&Arrange automatically: scale and move the sketch onto the page, then print"), left, ref top);
			this.radioManualArrange = this.CreateOption(DialogTexts.Get("PrintOption.ManualArrange",
				"Arrange &manually: show the page width and do not print now"), left, ref top);
			this.radioAutoArrange.Checked = true;

			top += Gap;

			this.buttonCancel = new Button();
			this.buttonCancel.Text = DialogTexts.Get("Button.Cancel", "Cancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(left + TextWidth - this.buttonCancel.Width, top);
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

			this.buttonOK = new Button();
			this.buttonOK.Text = DialogTexts.Get("Button.OK", "OK");
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(this.buttonCancel.Left - 6 - this.buttonOK.Width, top);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);

			this.Controls.Add(this.pictureIcon);
			this.Controls.Add(this.labelQuestion);
			this.Controls.Add(this.radioAnyway);
			this.Controls.Add(this.radioAutoArrange);
			this.Controls.Add(this.radioManualArrange);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);

			this.Text = DialogTexts.Get("PrintOption.Caption", "Print");
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(left + TextWidth + Gap, top + this.buttonOK.Height + Gap);

			this.ResumeLayout(false);
		}

		private RadioButton CreateOption(string Caption, int Left, ref int Top)
		{
			RadioButton radio = new RadioButton();
			radio.Location = new Point(Left, Top);
			radio.Text = Caption;
			radio.CheckAlign = ContentAlignment.TopLeft;
			radio.TextAlign = ContentAlignment.TopLeft;
			// The indent of 20 leaves room for the radio circle, so the text is measured at 320
			// pixels; 4 more pixels separate the options.
			Top += SizeToText(radio, TextWidth, 20) + 4;
			return radio;
		}

		/// <summary>
		/// Gives the control the given width and the height its text takes, wrapped at that width.
		/// (Measured here: an AutoSize label with a MaximumSize does not grow in height under Mono.)
		/// </summary>
		private static int SizeToText(Control Target, int Width, int TextIndent)
		{
			// A height of 0 with WordBreak bounds only the width, so the measured height grows
			// with the number of wrapped lines.
			Size size = TextRenderer.MeasureText(Target.Text, Target.Font, new Size(Width - TextIndent, 0), TextFormatFlags.WordBreak);
			Target.AutoSize = false;
			Target.Size = new Size(Width, size.Height + 4);
			return Target.Height;
		}

		#endregion

		#region Event handlers

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Automatic arranging, checked at start, is the fallback when neither other option is
			// checked.
			if (this.radioAnyway.Checked)
				this.printOption = PrintOption.Anyway;
			else if (this.radioManualArrange.Checked)
				this.printOption = PrintOption.ManualArrange;
			else
				this.printOption = PrintOption.AutoArrange;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.printOption = PrintOption.Cancel;
		}

		#endregion

		#region Private methods

		#endregion
	}
}
