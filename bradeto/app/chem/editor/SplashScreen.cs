using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// The window shown while the program starts: program name, edition, version.
	/// The main form shows it (<c>Show</c>, <c>Update</c>) before it builds itself and
	/// takes it away (<see cref="Done"/>) once it is shown itself.
	/// </summary>
	public class SplashScreen : Form
	{
		#region Fields

		private const int Inset = 20;

		private string edition = string.Empty;
		/// <summary>
		/// Set by OnPaint; Update waits for it on platforms other than Windows.
		/// </summary>
		private bool painted = false;

		private Font fontProduct;
		private Font fontEdition;
		private Font fontText;

		#endregion

		#region Constructors

		public SplashScreen()
		{
			this.fontProduct = new Font(FontFamily.GenericSansSerif, 28f, FontStyle.Bold);
			this.fontEdition = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular);
			this.fontText = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);

			// The whole picture is drawn in OnPaint into a buffer and redrawn completely on every
			// resize.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);

			this.Text = GlobalStrings.ApplicationName;
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.ControlBox = false;
			this.ClientSize = new Size(440, 240);
			this.BackColor = Color.White;
			this.Cursor = Cursors.AppStarting;
		}

		protected override void Dispose(bool disposing)
		{
			// The fonts are disposed only on an explicit dispose, after the form itself.
			base.Dispose(disposing);
			if (disposing)
			{
				this.fontProduct.Dispose();
				this.fontEdition.Dispose();
				this.fontText.Dispose();
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The name of the edition, shown under the program name; empty for none.
		/// </summary>
		public string Edition
		{
			get { return this.edition; }
			set
			{
				// Null becomes empty, so OnPaint can test the length without a null check.
				this.edition = value != null ? value : string.Empty;
				this.Invalidate();
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Paints the splash screen now, before the program goes on starting.
		/// On Windows the shown window paints at once. Elsewhere (Mono on X11) the window only
		/// appears while messages are handled, so they are handled until it has painted itself
		/// (half a second at most).
		/// </summary>
		public new void Update()
		{
			base.Update();
			// A hidden window never paints, so waiting for it would only burn the half second.
			if (Environment.OSVersion.Platform == PlatformID.Win32NT || !this.Visible)
				return;

			DateTime until = DateTime.Now.AddMilliseconds(500);
			// The loop also ends if the window is disposed while messages are handled.
			while (!this.painted && !this.IsDisposed && DateTime.Now < until)
			{
				Application.DoEvents();
				// Sleeping keeps the wait from spinning the processor.
				Thread.Sleep(10);
			}
			// once more: hands the painted picture to the display
			Application.DoEvents();
		}

		/// <summary>
		/// The program has started: the splash screen goes away for good.
		/// </summary>
		public void Done()
		{
			// A second call does nothing.
			if (this.IsDisposed)
				return;
			this.Hide();
			// Close disposes a form shown with Show; the Dispose below covers a form that was
			// closed some other way or whose closing was cancelled.
			this.Close();
			if (!this.IsDisposed)
				this.Dispose();
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = this.ClientRectangle;
			// A minimized or empty window has nothing to paint.
			if (r.Width <= 0 || r.Height <= 0)
				return;

			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			using (LinearGradientBrush brush = new LinearGradientBrush(r, Color.White, Color.FromArgb(198, 216, 240), LinearGradientMode.Vertical))
				g.FillRectangle(brush, r);

			// a band at the top
			using (SolidBrush brush = new SolidBrush(Color.RoyalBlue))
				g.FillRectangle(brush, 0, 0, r.Width, 6);

			int y = Inset + 16;
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(20, 40, 110)))
			{
				g.DrawString(GlobalStrings.ApplicationName, this.fontProduct, brush, Inset, y);
				// Each line moves down by its font height rounded up plus 2 pixels.
				y += (int)Math.Ceiling(this.fontProduct.GetHeight(g)) + 2;

				if (this.edition.Length > 0)
				{
					g.DrawString(this.edition, this.fontEdition, brush, Inset + 2, y);
					y += (int)Math.Ceiling(this.fontEdition.GetHeight(g)) + 2;
				}
			}

			using (SolidBrush brush = new SolidBrush(Color.DimGray))
			{
				g.DrawString(DialogTexts.Get("Splash.Description", "Chemical structure editor"), this.fontText, brush, Inset + 3, y + 4);

				float lineHeight = this.fontText.GetHeight(g);
				// Version and status share one baseline, one text line above the bottom inset.
				float bottom = r.Height - Inset - lineHeight;
				g.DrawString(DialogTexts.Get("Splash.Version", "Version") + " " + GetVersion(), this.fontText, brush, Inset + 3, bottom);

				string loading = DialogTexts.Get("Splash.Loading", "Starting ...");
				SizeF size = g.MeasureString(loading, this.fontText);
				// Measured so the status text ends exactly Inset pixels from the right edge.
				g.DrawString(loading, this.fontText, brush, r.Width - Inset - size.Width, bottom);
			}

			using (Pen pen = new Pen(Color.Gray))
				g.DrawRectangle(pen, 0, 0, r.Width - 1, r.Height - 1);

			this.painted = true;
		}

		#endregion

		#region Private methods

		private static string GetVersion()
		{
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			return String.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
		}

		#endregion
	}
}
