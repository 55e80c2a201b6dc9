/*
 * Shows a text as the hint, which appears only when Text is non-empty. GetSize measures the text
 * through TextHelper, and OnPaint draws it through PrecalcedText offset by padding. The padding
 * values are static, so changing HorizontalBorder or VerticalBorder affects every text hint's next
 * measure and paint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Drawing.TextHelpers;

namespace bradeto.Lib.Controls {
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class HintWindowText : HintWindow {
		/// <summary>
		/// This padding in pixels is counted on both sides in GetSize and once as the drawing
		/// offset in DoPaint.
		/// </summary>
		private static		int	horizontalBorder	= 2;
		private static		int	verticalBorder		= 3;

		public	HintWindowText(Control Parent) : base(Parent) {
		}

		public	HintWindowText(Control Parent, string Text) : base(Parent) {
			this.Text		= Text;
		}

		public static int HorizontalBorder {
		get {
				return HintWindowText.horizontalBorder;
			}
		set {
				HintWindowText.horizontalBorder	= value;
			}
		}

		public static int VerticalBorder {
		get {
				return HintWindowText.verticalBorder;
			}
		set {
				HintWindowText.verticalBorder	= value;
			}
		}

		/// <summary>
		/// Shifts the origin so that the text's bounding box starts at Rect's corner plus the
		/// padding. It then draws and restores the saved transform, so that later painting in this
		/// Graphics is not shifted.
		/// </summary>
		private		Size	DoPaint(Graphics Graph, Rectangle Rect, bool CalcOnly) {
			if(CalcOnly)
				return this.GetSize();
			PrecalcedText	PT	= new PrecalcedText();
			PT.Set(Graph, Font, 0, 0, Text, XAlignments.Left, YAlignments.Top);
			SolidBrush	Br	= new SolidBrush(ForeColor);
			System.Drawing.Drawing2D.Matrix	M	= Graph.Transform;
			Graph.TranslateTransform(Rect.X - PT.BoundingRectangleF.X + HintWindowText.horizontalBorder, Rect.Y - PT.BoundingRectangleF.Y + HintWindowText.verticalBorder);
			PT.Draw(Graph, Font, Br);
			Graph.Transform	= M;
			return this.GetSize();
		}

		protected override		bool	CanShow() {
			return Text != null && Text.Length > 0;
		}

		/// <summary>
		/// Width is the ceiled text width plus padding on both sides plus 3. Height adds the ceiled
		/// baseline WP to the text height and padding. For example, 50.2 by 13.4 text with baseline
		/// 11.1 gives 58 by 32 (51+4+3 and 14+6+12).
		/// </summary>
		protected override		Size	GetSize() {
			Graphics		Graph	= this.CreateGraphics();
			TextHelper.TextPosInfo	PPI		= TextHelper.GetTextPosInfo(Graph, this.Font, 0, 0, Text, 
									XAlignments.Left, YAlignments.Top, false, false);
			int				WP		=(int)System.Math.Ceiling(TextHelper.GetAlignedBaseLine(Graph, Font, 0, 
									YAlignments.Base));
			RectangleF		R		= PPI.BoundingRectangleF;
			int				W		= (int)System.Math.Ceiling(R.Width) + 2 * HintWindowText.horizontalBorder + 3;
			int				H		= (int)System.Math.Ceiling(PPI.BoundingRectangleF.Height) + 2 * HintWindowText.verticalBorder
									+ WP;
			return new Size(W, H);
		}

		protected override		void	OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			Rectangle	R			= this.ClientRectangle;
			this.DoPaint(e.Graphics, R, false);
		}
	}
}
