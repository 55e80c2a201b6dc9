/*
 * Reports an exception in a modal dialog with an error icon, the message, OK, a Copy button and a
 * Details toggle. InitializeComponent computes the whole layout once from fixed gaps and widths.
 * It records in collapsedHeight where the button row ends, and ShowDetails switches the client
 * height between that and that plus the read-only report box. The report is built once, before the
 * dialog is shown.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Shown by <see cref="Program"/> for an error nothing else has handled: what went wrong,
	/// and on request the details (exception, stack trace, program and system), which can be
	/// copied to the clipboard for a bug report.
	/// </summary>
	public class UnknownExceptionDialog : Form
	{
		#region Fields

		private const int Gap = 12;
		private const int IconSize = 32;
		private const int TextWidth = 420;
		private const int DetailsHeight = 200;

		private Exception exception;
		private bool detailsVisible = false;
		private int collapsedHeight;

		private PictureBox pictureIcon;
		private Label labelMessage;
		private TextBox textDetails;
		private Button buttonDetails;
		private Button buttonCopy;
		private Button buttonOK;

		#endregion

		#region Constructors

		/// <param name="exception">The error to report.</param>
		public UnknownExceptionDialog(Exception exception)
		{
			this.exception = exception;
			this.InitializeComponent();
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Lays controls out top to bottom: the label is sized to its wrapped text at TextWidth,
		/// and the button row goes under the taller of label and icon, e.g. a 60-pixel label puts
		/// the row at 12 + 60 + 12 = 84.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.pictureIcon = new PictureBox();
			this.pictureIcon.Location = new Point(Gap, Gap);
			this.pictureIcon.Size = new Size(IconSize, IconSize);
			this.pictureIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pictureIcon.Image = SystemIcons.Error.ToBitmap();
			this.pictureIcon.TabStop = false;

			int left = Gap + IconSize + Gap;
			int top = Gap;

			this.labelMessage = new Label();
			this.labelMessage.Location = new Point(left, top);
			this.labelMessage.Text = DialogTexts.Get("UnknownException.Message",
				"An unexpected error has occurred. You may go on working, but save your sketch under a new name to be safe.")
				+ Environment.NewLine + Environment.NewLine + this.GetExceptionMessage();
			top += Math.Max(SizeToText(this.labelMessage, TextWidth, 0), IconSize) + Gap;

			this.buttonOK = new Button();
			this.buttonOK.Text = DialogTexts.Get("Button.OK", "OK");
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(left + TextWidth - this.buttonOK.Width, top);

			this.buttonCopy = new Button();
			this.buttonCopy.Text = DialogTexts.Get("UnknownException.Copy", "&Copy");
			this.buttonCopy.Location = new Point(this.buttonOK.Left - 6 - this.buttonCopy.Width, top);
			this.buttonCopy.Click += new EventHandler(this.buttonCopy_Click);

			this.buttonDetails = new Button();
			this.buttonDetails.Location = new Point(Gap, top);
			this.buttonDetails.Click += new EventHandler(this.buttonDetails_Click);

			top += this.buttonOK.Height + Gap;
			this.collapsedHeight = top;

			this.textDetails = new TextBox();
			this.textDetails.Multiline = true;
			this.textDetails.ReadOnly = true;
			this.textDetails.WordWrap = false;
			this.textDetails.ScrollBars = ScrollBars.Both;
			this.textDetails.BackColor = SystemColors.Window;
			this.textDetails.Font = new Font(FontFamily.GenericMonospace, 8.25f);
			this.textDetails.Location = new Point(Gap, top);
			this.textDetails.Size = new Size(left + TextWidth - Gap, DetailsHeight);
			this.textDetails.Text = this.GetDetails();

			this.Controls.Add(this.pictureIcon);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCopy);
			this.Controls.Add(this.buttonDetails);
			this.Controls.Add(this.textDetails);

			this.Text = GlobalStrings.ApplicationName;
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(left + TextWidth + Gap, this.collapsedHeight);

			this.ShowDetails(false);
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			// The font is taken before base.Dispose disposes the text box, and freed here because
			// the form created it.
			Font detailsFont = this.textDetails.Font;
			base.Dispose(disposing);
			if (disposing)
				detailsFont.Dispose();
		}

		#endregion

		#region Event handlers

		private void buttonDetails_Click(object sender, EventArgs e)
		{
			this.ShowDetails(!this.detailsVisible);
		}

		private void buttonCopy_Click(object sender, EventArgs e)
		{
			try
			{
				Clipboard.SetText(this.textDetails.Text);
			}
			catch
			{
				// the clipboard is in use: nothing else to do
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The width stays; expanded, the height adds DetailsHeight and one gap below the box,
		/// which sits at collapsedHeight.
		/// </summary>
		private void ShowDetails(bool Expand)
		{
			this.detailsVisible = Expand;
			this.textDetails.Visible = Expand;
			if (Expand)
			{
				this.buttonDetails.Text = DialogTexts.Get("UnknownException.HideDetails", "<< &Details");
				this.ClientSize = new Size(this.ClientSize.Width, this.collapsedHeight + DetailsHeight + Gap);
			}
			else
			{
				this.buttonDetails.Text = DialogTexts.Get("UnknownException.ShowDetails", "&Details >>");
				this.ClientSize = new Size(this.ClientSize.Width, this.collapsedHeight);
			}
		}

		private string GetExceptionMessage()
		{
			if (this.exception == null)
				return DialogTexts.Get("UnknownException.NoInformation", "No further information is available.");
			return this.exception.Message;
		}

		/// <summary>
		/// The report: program, system, and the exception with its inner exceptions and stack traces.
		/// </summary>
		private string GetDetails()
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				Version version = Assembly.GetExecutingAssembly().GetName().Version;
				sb.AppendFormat("{0} {1}", GlobalStrings.ApplicationName, version);
				sb.AppendLine();
				sb.AppendFormat("{0}, CLR {1}", Environment.OSVersion, Environment.Version);
				sb.AppendLine();
				sb.AppendFormat("{0:u}", DateTime.Now);
				sb.AppendLine();
				sb.AppendLine();
			}
			catch
			{
				// no program or system information: the exception is what counts
			}
			// Exception.ToString gives type, message, inner exceptions and stack traces; with no
			// exception only the no-information text follows.
			if (this.exception == null)
				sb.Append(this.GetExceptionMessage());
			else
				sb.Append(this.exception.ToString());
			// CRLF is first folded to LF so it is not doubled, then every LF becomes
			// Environment.NewLine, giving one kind of line end.
			return sb.ToString().Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
		}

		/// <summary>
		/// Gives the control the given width and the height its text takes, wrapped at that width.
		/// (Measured here: an AutoSize label with a MaximumSize does not grow in height under Mono.)
		/// </summary>
		private static int SizeToText(Control Target, int Width, int TextIndent)
		{
			// Height 0 leaves the height open, so the text wraps at Width minus TextIndent and the
			// measured height, plus 4 pixels, becomes the control's.
			Size size = TextRenderer.MeasureText(Target.Text, Target.Font, new Size(Width - TextIndent, 0), TextFormatFlags.WordBreak);
			Target.AutoSize = false;
			Target.Size = new Size(Width, size.Height + 4);
			return Target.Height;
		}

		#endregion
	}
}
