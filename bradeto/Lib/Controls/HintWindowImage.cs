/*
 * Shows an image as the hint. The hint appears only when an image was given, and it is painted
 * unscaled at the client area's top-left corner.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bradeto.Lib.Controls {
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class HintWindowImage : HintWindow {
		private Image	FImage;

		public	HintWindowImage(Control Parent) : base(Parent) {
		}

		public	HintWindowImage(Control Parent, Image Image) : base(Parent) {
			FImage			= Image;
		}

		protected override bool CanShow() {
			return FImage != null;
		}

		/// <summary>
		/// Adds two pixels to each side length, so a 16x16 image gives an 18x18 window.
		/// </summary>
		protected override Size GetSize() {
			if(FImage == null)
				return new Size(0, 0);
			Size	Sz		= FImage.Size;
			Sz.Width		+= 2;
			Sz.Height		+= 2;
			return Sz;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if(FImage == null)
				return;
			Rectangle	R	= this.ClientRectangle;
			e.Graphics.DrawImageUnscaled(FImage, R.X, R.Y);
		}
	}
}
