/*
 * Provides an abstract hint popup that appears near the mouse cursor after a delay, while the
 * cursor rests over a watched control. The watched area can be the whole control, a rectangle in
 * it, or a region in it. Setup hooks the control's mouse events and its form's Deactivate event.
 * Entering or moving over the control starts a repeating thread-pool timer, whose callback moves
 * to the UI thread to show the hint, or to hide it once the cursor leaves the area. Subclasses
 * decide through CanShow and GetSize whether anything shows and how big it is, and they paint it
 * themselves.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace bradeto.Lib.Controls {
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public abstract class HintWindow : Control {
		/// <summary>
		/// These window style bits are used in CreateParams to make the hint a bordered, topmost
		/// tool window.
		/// </summary>
		private const int			WS_POPUP			= unchecked((int)0x80000000);
		private const int			WS_BORDER			= 0x00800000;
		private const int			WS_EX_TOPMOST		= 0x00000008;
		private const int			WS_EX_TOOLWINDOW	= 0x00000080;

		/// <summary>
		/// A non-empty FHotRect takes precedence over FHotRegion in MouseOverHotArea, and
		/// Rectangle.Empty means no rectangle was set.
		/// </summary>
		private Rectangle			FHotRect		 = Rectangle.Empty;
		/// <summary>
		/// This is the delay in milliseconds before the first timer tick.
		/// </summary>
		private long				FShowDelay		= 500;
		private System.Threading.Timer FTimer;
		private Control				FControl;
		private Region				FHotRegion;
		/// <summary>
		/// FActive stays true from BeginShow until EndShow, while the timer runs, whether or not
		/// the hint is visible yet.
		/// </summary>
		private bool				FActive;

		private HintWindow() {
			this.Name			= "HINTWND";
			this.Width			= 10;
			this.Height			= 10;
			this.BackColor		= SystemColors.Info;
			this.ForeColor		= SystemColors.InfoText;
			this.Visible		= false;
		}

		/// <summary>
		/// Adding the hint to Parent.Controls ties its lifetime to Parent, but it still shows
		/// nothing until Setup attaches a control.
		/// </summary>
		public	HintWindow(Control Parent) : this() {
			this.Parent			= Parent;
			this.Parent.Controls.Add(this);
		}

		protected override void Dispose( bool disposing ) {
			if(disposing) {
				if(FHotRegion != null)
					FHotRegion.Dispose();
				if(FTimer != null)
					FTimer.Dispose();
			}
			base.Dispose( disposing );
		}

		private	void		ControlMouseEnter(object Sender, EventArgs e) {
			if(FActive)
				return;
			this.BeginShow();
		}

		private	void		ControlMouseLeave(object Sender, EventArgs e) {
			this.CheckShow();
		}

		private	void		ControlMouseMove(object Sender, MouseEventArgs e) {
			if(FActive)
				this.CheckShow();
			else
				this.BeginShow();
		}

		private	void		FormDeactivated(object Sender, EventArgs e) {
			if(FActive)
				this.EndShow();
		}

		/// <summary>
		/// When FControl is not Parent, the cursor must be over FControl as Parent's child at that
		/// point. It must then lie inside FHotRect if one is set, else inside FHotRegion if one is
		/// set, else anywhere in the control.
		/// </summary>
		private	bool		MouseOverHotArea() {
			if(FControl == null)
				return false;
			if(FControl != Parent) {
				Point	PT	= Parent.PointToClient(Cursor.Position);
				Control	C	= Parent.GetChildAtPoint(PT);
				if(C != FControl)
					return false;
			}
			if(!FHotRect.Equals(Rectangle.Empty)) {
				Point	PT	= FControl.PointToClient(Cursor.Position);
				return FHotRect.Contains(PT);
			} else {
				if(FHotRegion != null) {
					Point	PT	= FControl.PointToClient(Cursor.Position);
					return FHotRegion.IsVisible(PT);
				} else
					return true;
			}
		}

		/// <summary>
		/// The timer first fires after FShowDelay ms and then every 10 ms. The handle is created
		/// here so that InvokeRequired and BeginInvoke work in OnTimer.
		/// </summary>
		private	void		BeginShow() {
			if(FActive)
				return;
			if(!this.CanShow())
				return;
			if(!this.MouseOverHotArea())
				return;
			if(!this.IsHandleCreated)
				this.CreateHandle();
			FActive		= true;
			TimerCallback	TC	= new TimerCallback(this.OnTimer);
			FTimer			= new System.Threading.Timer(TC, null, FShowDelay, 10);
		}

		/// <summary>
		/// The first call runs on a thread-pool thread and reposts itself to the UI thread,
		/// skipping the post once the handle is gone or the hint is disposed.
		/// </summary>
		private	void		OnTimer(Object StateInfo) {
			if(this.InvokeRequired) {
				if(this.IsHandleCreated && !this.IsDisposed)
					this.BeginInvoke(new TimerCallback(this.OnTimer), new object[] { StateInfo });
				return;
			}
			if(!FActive)
				return;
			// While the hint is visible, each tick only checks whether the cursor has left. While
			// it is hidden, the first tick that finds the cursor in the hot area shows it.
			if(this.Visible)
				this.CheckShow();
			else
				if (this.MouseOverHotArea())
					this.DoShow();
		}

		/// <summary>
		/// Disposing the timer stops further ticks, and clearing FActive lets the next mouse enter
		/// or move start a new cycle.
		/// </summary>
		private	void		EndShow() {
			if(FTimer != null) {
				FTimer.Dispose();
				FTimer	= null;
			}
			this.Hide();
			FActive = false;
		}

		private	void		CheckShow() {
			if(!this.CanShow())
				return;
			if(!this.MouseOverHotArea())
				this.EndShow();
		}

		/// <summary>
		/// Draws the current cursor into a bitmap and scans rows upward for the lowest row with a
		/// non-transparent pixel. For example, a 32x32 cursor whose last opaque row is 18 gives 18.
		/// A fully transparent cursor gives 0.
		/// </summary>
		private	int			GetActualCursorHeight() {
			Bitmap	B	= new Bitmap(Cursor.Size.Width, Cursor.Size.Height);
			Rectangle	R	= new Rectangle(0, 0, B.Width, B.Height);
			Graphics	G	= Graphics.FromImage(B);
			Cursor.Draw(G, R);
			int	Result	= 0;
			for(int Y = B.Height - 1; Y >= 0; Y--) {
				for(int X = 0; X < B.Width; X++) {
					Color	C	= B.GetPixel(X, Y);
					if(C.A != 0) {
						Result	= Y;
						break;
					}
				}
				if(Result != 0)
					break;
			}
			return Result;
		}

		private	void		DoShow() {
			this.CalcPosition();
			this.Show();
			this.Update();
		}

		protected override CreateParams CreateParams {
			get {
				CreateParams	CP	 = base.CreateParams;
				CP.Style			 = WS_POPUP | WS_BORDER;
				CP.ExStyle			 = WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
				CP.Parent			 = (IntPtr)0;
				return CP;
			}
		}

		/// <summary>
		/// Mouse activity over the hint itself also runs CheckShow.
		/// </summary>
		protected override	void	OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			CheckShow();
		}

		protected override	void	OnMouseLeave(EventArgs e) {
			base.OnMouseLeave (e);
			CheckShow();
		}

		protected override	void	OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			CheckShow();
		}

		/// <summary>
		/// Places the hint one pixel below the visible cursor and caps its size at the screen size
		/// minus 20. It then shifts the hint left or up to keep a 10-pixel margin. For example, on
		/// a screen whose right edge is 1920, with X=1900 and W=100, X becomes 1810.
		/// </summary>
		protected		void	CalcPosition() {
			Size	Sz	= this.GetSize();
			int		W	= Sz.Width;
			int		H	= Sz.Height;
			int		X	= Cursor.Position.X;
			int		Y	= Cursor.Position.Y + this.GetActualCursorHeight() + 1;
			Rectangle Scr = Screen.FromPoint(Cursor.Position).Bounds;
			if(W > Scr.Width - 20)
				W = Scr.Width - 20;
			if(H > Scr.Height - 20)
				H = Scr.Height - 20;
			if((X + W) > Scr.Right - 10)
				X = Scr.Right - W - 10;
			if((Y + H) > Scr.Bottom - 10)
				Y = Scr.Bottom - H - 10;
			Left			= X;
			Top				= Y;
			Width			= W;
			Height			= H;
		}

		protected virtual	Size	GetSize() {
			return new Size(80, 18);
		}

		/// <summary>
		/// Returns false, so no hint ever appears unless a subclass overrides this.
		/// </summary>
		protected virtual	bool	CanShow() {
			return false;
		}

		/// <summary>
		/// The form is looked up at this call, so Ctl should already sit on its form for
		/// deactivation to hide the hint.
		/// </summary>
		public				void	Setup(Control Ctl) {
			FControl		= Ctl;
			FControl.MouseEnter		+= new EventHandler(this.ControlMouseEnter);
			FControl.MouseLeave		+= new EventHandler(this.ControlMouseLeave);
			FControl.MouseMove		+= new MouseEventHandler(this.ControlMouseMove);
			Form	F		= FControl.TopLevelControl as Form;
			if(F != null)
				F.Deactivate		+= new EventHandler(this.FormDeactivated);
		}

		public				void	Setup(Control Ctl, Rectangle HotRect) {
			this.Setup(Ctl);
			FHotRect		= new Rectangle(HotRect.Location, HotRect.Size);
		}

		public				void	Setup(Control Ctl, Region HotRegion) {
			this.Setup(Ctl);
			// Stores a clone, so the caller keeps ownership of HotRegion, and Dispose frees the
			// clone.
			FHotRegion			= (Region)HotRegion.Clone();
		}

		public	long				ShowDelay {
		get {
				return FShowDelay;
			}
		set {
				FShowDelay		= value;
			}
		}
	}
}
