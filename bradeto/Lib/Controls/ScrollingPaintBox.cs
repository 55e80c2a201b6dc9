/*
 * A scrollable drawing surface for Windows Forms: subclasses draw in logical units through
 * LogicalPaint and set BoundingBox, and the control maps that box onto scroll-bar range, page and
 * position in device pixels. The box is multiplied by ScaleFactor and converted from PageUnit to
 * pixels. Scroll input arrives as WM_HSCROLL/WM_VSCROLL messages, the mouse wheel, or bar-control
 * Scroll events. Each path computes a new position, writes it to the bar, which clamps it, and
 * then ScrollWindow raises Scrolling and moves or repaints the content. All scroll state is read
 * and written through the GetScrollInfo/SetScrollInfo wrappers, so the native bars and the stored
 * scrollInfos behave alike.
 */
using bradeto.Lib.Classes.Math;
using Math2D = bradeto.Lib.Classes.Math.Math2D;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace bradeto.Lib.Controls 
{
	/// <summary>
	/// Scrolled is raised when a scroll finishes and by ScrollTo/Center; Scrolling is raised before
	/// the window content is moved.
	/// </summary>
	public delegate void ScrolledEventHandler   ( object sender, ScrolledEventArgs e );
	public delegate void ScrollingEventHandler  ( object sender, ScrollingEventArgs e );

	/// <summary>
	/// Carries a scroll distance in device pixels as new position minus old, so positive DeltaX
	/// means the view moved right. Only this assembly can set the deltas.
	/// </summary>
	public class BaseScrollEventArgs : EventArgs
	{
		private int _DeltaX;
		private int _DeltaY;

		public BaseScrollEventArgs()
		 : base()
		{
		}

		public int DeltaX
		{
            get { return _DeltaX;  }
            internal set {  _DeltaX = value; }
		}
	
		public int DeltaY
		{
            get { return _DeltaY;  }
            internal set {  _DeltaY = value; }
		}
	}

	/// <summary>
	/// For Scrolled raised by SB_ENDSCROLL, the delta covers the whole scroll since the last
	/// Scrolled event, not one step.
	/// </summary>
	public class ScrolledEventArgs : BaseScrollEventArgs
	{
		public ScrolledEventArgs()
		: base()
		{			
		}
	}
	
	public class ScrollingEventArgs : BaseScrollEventArgs
	{
		public ScrollingEventArgs()
		: base()
		{			
		}
	}



	/// <summary>
	/// Scroll positions are device pixels measured from the bar's nMin. Subclasses only implement
	/// LogicalPaint and supply BoundingBox.
	/// </summary>
	public abstract class ScrollingPaintBox : Control
	{
		/// <summary>
		/// Added in CreateParams so the window is created with both native scroll bars.
		/// </summary>
		const int WS_VSCROLL		= 0x00200000;       //Turns on vertical scrolling for a client window.
		const int WS_HSCROLL		= 0x00100000;       //Turns on horizontal scrolling for a client window.
		const int WM_HSCROLL		= 0x0114;			//276
		const int WM_VSCROLL		= 0x0115;			//277
        const int WM_USER           = 0x400;
        /// <summary>
        /// Private message posted by AdjustScrollbars and handled in WndProc by UpdateScrollBars.
        /// </summary>
        const int WM_UPDATESCROLLBARS   =   WM_USER+1;

		/// <summary>
		/// Must match the Win32 SCROLLINFO layout; every caller sets cbSize to the marshalled size
		/// before a call.
		/// </summary>
		[ StructLayout ( LayoutKind.Sequential, CharSet = CharSet.Ansi ) ]
		private struct SCROLLINFO
		{
			public int cbSize;
			public int fMask;
			public int nMin;
			public int nMax;
			public int nPage;
			public int nPos;
			public int nTrackPos;
		}

		const int SB_HORZ			= 0x0000;			////Scrolls the horizontal scroll bar. 
		const int SB_VERT			= 0x0001;			//Scrolls the vertical scroll bar.
		const int SB_CTL			= 0x0002;			//Scrolls the scroll bar control specified in the hwndScroll parameter.
		const int SB_BOTH			= 0x0003;			//Scrolls both the vertical and horizontal scroll bars

		/// <summary>
		/// Each request code has one value for both axes, so the horizontal and vertical handlers
		/// switch on the same numbers.
		/// </summary>
		const int SB_LINEUP		= 0;
		const int SB_LINELEFT		= 0;
		const int SB_LINEDOWN		= 1;
		const int SB_LINERIGHT		= 1;
		const int SB_PAGEUP		= 2;
		const int SB_PAGELEFT		= 2;
		const int SB_PAGEDOWN		= 3;
		const int SB_PAGERIGHT		= 3;
		const int SB_THUMBPOSITION	= 4;
		const int SB_THUMBTRACK	= 5;
		const int SB_TOP			= 6;
		const int SB_LEFT			= 6;
		const int SB_BOTTOM		= 7;
		const int SB_RIGHT			= 7;
		const int SB_ENDSCROLL		= 8;

		const int ESB_ENABLE_BOTH	=0x0;
		const int ESB_DISABLE_BOTH = 0x3;
		const int ESB_DISABLE_LEFT = 0x1;
		const int ESB_DISABLE_RIGHT	=0x2;

		const int ESB_DISABLE_UP	=0x1;
		const int ESB_DISABLE_DOWN =0x2;

		const int ESB_DISABLE_LTUP	=ESB_DISABLE_LEFT;
		const int ESB_DISABLE_RTDN	=ESB_DISABLE_RIGHT;

		const int SW_SCROLLCHILDREN	=1;	
		const int SW_INVALIDATE		=2;
		const int SW_ERASE		    =4;
		const int SW_SMOOTHSCROLL		=16;

		const int SIF_RANGE		=	0x0001;
		const int SIF_PAGE			=0x0002;
		const int SIF_POS	        =0x0004;
		const int SIF_DISABLENOSCROLL	=0x0008;
		const int SIF_TRACKPOS			=0x0010;
		const int SIF_ALL				=(SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS);


		/// <summary>
		/// Called only through the wrappers below, and only when user32 is true.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "GetScrollInfo")]		
		private static extern bool GetScrollInfoUser32		( IntPtr hwnd,		// handle of window with scroll bar
														  int fnBar,		// type of scroll bar
														  ref SCROLLINFO lpsi	// address of structure with scroll parameters
													      );

		[DllImport("User32.dll", EntryPoint = "ScrollWindowEx")]		
		private static extern int	ScrollWindowExUser32		( IntPtr hWnd, int dx, int dy, IntPtr prcScroll, IntPtr prcClip, IntPtr hrgnUpdate, IntPtr prcUpdate, int flags );

		[DllImport("User32.dll", EntryPoint = "SetScrollInfo")]		
		private static extern int	SetScrollInfoUser32		( IntPtr hwnd,		// handle of window with scroll bar
														  int fnBar,		// scroll bar flag
														  ref SCROLLINFO lpsi,	// address of structure with new scroll parameters
														  bool fRedraw 	// redraw flag
														  );

		[DllImport("User32.dll", EntryPoint = "PostMessage")]		
		private static extern bool	PostMessageUser32		( IntPtr hWnd, int uMsg, int wParam, int lParam
													  ); 

		// Mono has no user32 outside Windows: there the scroll bars' data are kept here, shown by
		// two scroll bar controls in the client area, and a scroll repaints the control.
		private static readonly bool user32 = Environment.OSVersion.Platform == PlatformID.Win32NT;
		/// <summary>
		/// Indexed by SB_HORZ (0) and SB_VERT (1); used only when user32 is false.
		/// </summary>
		private readonly SCROLLINFO[] scrollInfos = new SCROLLINFO[2];
		/// <summary>
		/// Stays null on Windows; the constructor fills it otherwise.
		/// </summary>
		private readonly ScrollBar[] scrollBars = new ScrollBar[2];

		/// <summary>
		/// Off Windows the whole stored struct is copied back whatever the mask, keeping the
		/// caller's fMask, and the call reports success.
		/// </summary>
		private bool GetScrollInfo(IntPtr hwnd, int fnBar, ref SCROLLINFO lpsi)
		{
			if (user32)
				return GetScrollInfoUser32(hwnd, fnBar, ref lpsi);
			int mask = lpsi.fMask;
			lpsi = this.scrollInfos[fnBar];
			lpsi.fMask = mask;
			return true;
		}

		/// <summary>
		/// Off Windows it merges only the fields named in fMask, clamps the position, mirrors the
		/// result into the bar control and returns the clamped position. fRedraw and
		/// SIF_DISABLENOSCROLL have no effect on this path.
		/// </summary>
		private int SetScrollInfo(IntPtr hwnd, int fnBar, ref SCROLLINFO lpsi, bool fRedraw)
		{
			if (user32)
				return SetScrollInfoUser32(hwnd, fnBar, ref lpsi, fRedraw);
			SCROLLINFO info = this.scrollInfos[fnBar];
			if ((lpsi.fMask & SIF_RANGE) != 0)
			{
				info.nMin = lpsi.nMin;
				info.nMax = lpsi.nMax;
			}
			if ((lpsi.fMask & SIF_PAGE) != 0)
				info.nPage = lpsi.nPage;
			if ((lpsi.fMask & SIF_POS) != 0)
				info.nPos = lpsi.nPos;
			// Position is kept within nMin..nMax-(nPage-1). Example: nMin 0, nMax 999, nPage 400
			// gives at most 600; a page larger than the range gives nMin.
			info.nPos = Math.Max(info.nMin, Math.Min(info.nPos, info.nMax - Math.Max(info.nPage - 1, 0)));
			// Thumb-driven scrolls read nTrackPos, so it starts each scroll equal to the clamped
			// position.
			info.nTrackPos = info.nPos;
			this.scrollInfos[fnBar] = info;
			ScrollBar bar = this.scrollBars[fnBar];
			bar.Minimum = info.nMin;
			// For an empty range Maximum is kept no lower than Minimum. The clamp above keeps
			// Value inside Minimum..Maximum, which ScrollBar.Value requires.
			bar.Maximum = Math.Max(info.nMin, info.nMax);
			bar.LargeChange = Math.Max(1, info.nPage);
			bar.Value = info.nPos;
			// Set after scrollInfos is stored, because ScrollBarShown reads the stored values.
			bar.Visible = ScrollBarShown(fnBar);
			return info.nPos;
		}

		// Off Windows a bar shows while its range is larger than its page by more than the pixel
		// that rounding adds (as the *ScrollbarEnabled checks take it).
		private bool ScrollBarShown(int fnBar)
		{
			SCROLLINFO info = this.scrollInfos[fnBar];
			// Example: nMin 0, nMax 999, nPage 1000 gives 999 > 1000, false, so the bar is hidden;
			// nPage 998 shows it. The result is false on Windows.
			return !user32 && info.nMax - info.nMin > info.nPage;
		}

		// The client area less the scroll bars shown in it (on Windows they are outside it).
		private Rectangle ViewRectangle
		{
			get
			{
				Rectangle view = this.ClientRectangle;
				if (ScrollBarShown(SB_VERT))
					view.Width -= this.scrollBars[SB_VERT].Width;
				if (ScrollBarShown(SB_HORZ))
					view.Height -= this.scrollBars[SB_HORZ].Height;
				return view;
			}
		}

		// A scroll through a bar control scrolls as the window's WM_HSCROLL or WM_VSCROLL does:
		// the event's type is the message's SB_ code, and its new value the track position.
		private void ScrollBarScroll(object sender, ScrollEventArgs e)
		{
			// Any sender other than the horizontal bar is taken as the vertical one.
			int fnBar = sender == this.scrollBars[SB_HORZ] ? SB_HORZ : SB_VERT;
			// Stored first so that the thumb cases in the Scroll* handlers read this value through
			// GetScrollInfo.
			this.scrollInfos[fnBar].nTrackPos = e.NewValue;
			if (fnBar == SB_HORZ)
				ScrollHorizontally((int)e.Type);
			else
				ScrollVertically((int)e.Type);
			// Writing back the stored position makes the bar show the clamped position, not the
			// raw one from the event.
			e.NewValue = this.scrollInfos[fnBar].nPos;
		}

		/// <summary>
		/// Off Windows nothing is moved: the whole control is invalidated, and the nonzero return
		/// stands for success.
		/// </summary>
		private int ScrollWindowEx(IntPtr hWnd, int dx, int dy, IntPtr prcScroll, IntPtr prcClip, IntPtr hrgnUpdate, IntPtr prcUpdate, int flags)
		{
			if (user32)
				return ScrollWindowExUser32(hWnd, dx, dy, prcScroll, prcClip, hrgnUpdate, prcUpdate, flags);
			this.Invalidate();
			return 1;
		}

		/// <summary>
		/// Off Windows nothing is posted, so WM_UPDATESCROLLBARS never arrives there, and the call
		/// reports success.
		/// </summary>
		private bool PostMessage(IntPtr hWnd, int uMsg, int wParam, int lParam)
		{
			return !user32 || PostMessageUser32(hWnd, uMsg, wParam, lParam);
		}

		private ScrolledEventHandler	onScrolled;
		private ScrollingEventHandler	onScrolling;
		/// <summary>
		/// Pixels per line step, and per wheel notch of 120 delta.
		/// </summary>
		private int						lineDimension = 20;
		/// <summary>
		/// Created by CreateGraphics and kept for the control's lifetime only to measure the
		/// page/device ratio; disposed in Dispose.
		/// </summary>
		private Graphics				calcGraphics;
		/// <summary>
		/// Scroll position at the last Scrolled event; SB_ENDSCROLL deltas are measured from it.
		/// </summary>
		private Point					lastPosition	= Point.Empty;
		private GraphicsUnit			pageUnit		= GraphicsUnit.Pixel;
		private float					scaleFactor		= 1f;
		private Math2D.TransformationF	device2Page		= new Math2D.TransformationF();	// identity until the calculation graphics is set up (Mono sizes the control while creating its handle)
		private Math2D.TransformationF	page2Device		= new Math2D.TransformationF();
		/// <summary>
		/// Content extent in logical units, before ScaleFactor.
		/// </summary>
		private RectangleF				boundingBox		= RectangleF.Empty;

		/// <summary>
		/// The bars must exist before CreateCalcGraphics: CreateGraphics creates the handle, which
		/// can size the control and reach SetScrollInfo through OnSizeChanged and AdjustScrollbars.
		/// </summary>
		protected ScrollingPaintBox()
		{
			// With UserPaint, AllPaintingInWmPaint and double buffering, all drawing happens in
			// OnPaint on a buffer.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ContainerControl, false);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.FixedHeight, true);
			this.SetStyle(ControlStyles.FixedWidth, true);
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.UserPaint, true);

			if (!user32)
			{
				this.scrollBars[SB_VERT] = new VScrollBar();
				this.scrollBars[SB_VERT].Dock = DockStyle.Right;
				this.scrollBars[SB_HORZ] = new HScrollBar();
				this.scrollBars[SB_HORZ].Dock = DockStyle.Bottom;
				foreach (ScrollBar bar in this.scrollBars)
				{
					bar.Visible = false;
					bar.Scroll += new ScrollEventHandler(ScrollBarScroll);
					this.Controls.Add(bar);
				}
			}

			CreateCalcGraphics();

			// The bars are sized before lastPosition is seeded, so the first SB_ENDSCROLL delta
			// starts from the real position.
			this.AdjustScrollbars();
			this.lastPosition.X = this.HorzPos;
			this.lastPosition.Y = this.VertPos;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.calcGraphics != null)
				{
					this.calcGraphics.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds both scroll-bar styles to every window created for this control.
		/// </summary>
		protected override CreateParams CreateParams 
		{
			get	
			{
				CreateParams p	= base.CreateParams;
				p.Style			|= WS_VSCROLL | WS_HSCROLL;
				return p;
			}
		}

		/// <summary>
		/// No bounds check: the value is used as given for line steps and wheel steps.
		/// </summary>
		public int LineDimension
		{
			get
			{
				return this.lineDimension;
			}
			set
			{
				this.lineDimension = value;
			}
		}

		/// <summary>
		/// Scroll messages and the private update message are consumed here and not passed to the
		/// base class.
		/// </summary>
		protected override void WndProc ( ref Message m )
		{
            switch(m.Msg) 
            {
				case WM_VSCROLL:
					// Only the low word, the request code, is used; thumb positions come from
					// nTrackPos instead.
					ScrollVertically((int)m.WParam);
					break;

				case WM_HSCROLL:
					ScrollHorizontally((int)m.WParam);
					break;

                case WM_UPDATESCROLLBARS:
                    UpdateScrollBars();
                    break;

                default:
                    base.WndProc(ref m);
                    break;
			}

		}

        /// <summary>
        /// Example: pos 100, LineDimension 20, SB_LINERIGHT gives newPos 120. The HorzPos setter
        /// clamps it, and dx is taken from the clamped value.
        /// </summary>
        private void ScrollHorizontally(int wParam) 
		{
			int pos, min, max, trackPos;
			this.GetHorzPosRangeTrackPos(out pos,out min,out max,out trackPos);
			
			int newPos = pos;

			switch(wParam & 0xFFFF) 
			{
				case SB_LEFT:
					newPos = min;
					break;

				// max is the range maximum, not the largest position; the setter clamps this to
				// max-page+1.
				case SB_RIGHT:
					newPos = max;
					break;

				case SB_LINELEFT:
					newPos -= this.LineDimension;
					break;

				case SB_LINERIGHT:
					newPos += this.LineDimension;
					break;

				case SB_PAGELEFT:
					newPos -= this.ViewRectangle.Width;
					break;

				case SB_PAGERIGHT:
					newPos += this.ViewRectangle.Width;
					break;

				// nTrackPos holds the full 32-bit position during a drag.
				case SB_THUMBPOSITION:
					newPos = trackPos;
					break;

				case SB_THUMBTRACK:
					newPos = trackPos;
					break;

				// No movement here: the cumulative delta since the last Scrolled is reported and
				// lastPosition catches up.
				case SB_ENDSCROLL:  // end scroll
					ScrolledEventArgs seargs = new ScrolledEventArgs();
					seargs.DeltaX = pos-this.lastPosition.X;
					this.lastPosition.X = pos;
					this.OnScrolled(seargs);
					return;

				default:
					return;
			}

			// Reading HorzPos back below gives the clamped position, so dx is the distance
			// actually scrolled.
			this.HorzPos = newPos;

			int dx = this.HorzPos - pos;

			ScrollWindow(dx, 0);
		}


		/// <summary>
		/// Only vertical. Example: Delta 120 with LineDimension 20 lowers the position by 20,
		/// scrolling up. With nothing to scroll vertically the base class handles the wheel. No
		/// Scrolled event is raised here.
		/// </summary>
		protected override void OnMouseWheel ( MouseEventArgs e )
		{
			if (this.VertScrollbarEnabled == false)
			{
				base.OnMouseWheel (e);
				return;
			}

			int pos, min, max, trackPos;
			this.GetVertPosRangeTrackPos(out pos,out min,out max,out trackPos);
			this.VertPos = pos-e.Delta*this.LineDimension/120;

			int dy = this.VertPos - pos;

			ScrollWindow(0, dy);
		}

        /// <summary>
        /// Mirrors ScrollHorizontally on the vertical bar, with page steps of the view height.
        /// </summary>
        private void ScrollVertically(int wParam) 
		{
			int pos, min, max, trackPos;
			this.GetVertPosRangeTrackPos(out pos,out min,out max,out trackPos);

			int newPos = pos;

			switch(wParam & 0xFFFF) 
			{
				case SB_TOP:
					newPos = min;
					break;

				case SB_BOTTOM:
					newPos = max;
					break;

				case SB_LINEDOWN:
					newPos += this.LineDimension;
					break;

				case SB_LINEUP:
					newPos -= this.LineDimension;
					break;

				case SB_PAGEDOWN:
					newPos += this.ViewRectangle.Height;
					break;
				
				case SB_PAGEUP:
					newPos -= this.ViewRectangle.Height;
					break;

				case SB_THUMBPOSITION:
					newPos = trackPos;
					break;

				case SB_THUMBTRACK:
					newPos = trackPos;
					break;

				case SB_ENDSCROLL:  // end scroll
					ScrolledEventArgs seargs = new ScrolledEventArgs();
					seargs.DeltaY = pos-this.lastPosition.Y;
					this.lastPosition.Y = pos;
					this.OnScrolled(seargs);
					return;

				default:
					return;
			}

			this.VertPos = newPos;

			int dy = this.VertPos - pos;

			ScrollWindow(0, dy);
		}


		/// <summary>
		/// The Synchronized accessors lock on the instance while the delegate is combined or
		/// removed.
		/// </summary>
		public event ScrolledEventHandler Scrolled
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.onScrolled += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.onScrolled -= value;
			}
		}


		public event ScrollingEventHandler Scrolling
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.onScrolling += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.onScrolling -= value;
			}
		}

		/// <summary>
		/// AdjustScrollbars runs after the handlers, so a BoundingBox or scale change they make is
		/// reflected in the bars.
		/// </summary>
		protected virtual void OnScrolled ( ScrolledEventArgs e )
		{
			if (this.onScrolled != null)
			{
				 this.onScrolled(this, e);
			}
			this.AdjustScrollbars();
		}


		protected virtual void OnScrolling ( ScrollingEventArgs e )
		{
			if (this.onScrolling != null)
			{
				this.onScrolling(this, e);
			}
			this.AdjustScrollbars();
		}


		/// <summary>
		/// A new size can change the clamp limit and so the position; the content is then scrolled
		/// by that difference to stay in step with the bars.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			int oldHorzPos = this.HorzPos;
			int oldVertPos = this.VertPos;

			base.OnSizeChanged(e);

			this.AdjustScrollbars();

			int newHorzPos = this.HorzPos;
			int newVertPos = this.VertPos;
            // Need to adjust our position when the size changes; otherwise
            // the base class seems to forget about it.
            int dx = newHorzPos - oldHorzPos;
            int dy = newVertPos - oldVertPos;
            if (dx != 0 || dy != 0)
            {
                this.ScrollWindow(dx, dy);
            }
        }

		/// <summary>
		/// Changing the unit rebuilds the device/page transforms and repaints.
		/// </summary>
		public GraphicsUnit PageUnit 
		{
			get
			{
				return pageUnit;
			}
			set
			{
				this.pageUnit = value;
				this.ConfigureCalcGraphics();
				this.Invalidate();
			}
		}

		private void CreateCalcGraphics ()
		{
			this.calcGraphics = CreateGraphics();
			ConfigureCalcGraphics();
		}


		private void ConfigureCalcGraphics ()
		{
			this.calcGraphics.PageUnit = this.pageUnit;
			this.SetupDeviceToPageTransformations();
		}

		/// <summary>
		/// Converts device points (0,0) and (1,1) to page units; their difference is page units per
		/// pixel on each axis. Example: millimetres at 96 dpi give about 0.2646. Only this scale is
		/// kept, not an offset. page2Device is its inverse.
		/// </summary>
		private void SetupDeviceToPageTransformations ()
		{
			PointF[] points = new PointF[2];
			points[0] = new PointF(0,0);
			points[1] = new PointF(1,1);
			bradeto.Lib.Drawing.DrawingHelpers.UnitConverter.TransformDeviceToPage(
				this.calcGraphics,
				points
				);
			this.device2Page = new bradeto.Lib.Classes.Math.Math2D.TransformationF();
			this.device2Page.Scale(points[1].X-points[0].X,points[1].Y-points[0].Y);
			this.page2Device = this.device2Page.Inverse;
		}

		/// <summary>
		/// Positions are multiplied by new/old scale to keep the same content in view. Example: 1
		/// to 2 with HorzPos 100 gives 200. AdjustScrollbars runs first so the larger range is in
		/// place before the position is clamped.
		/// </summary>
		public float ScaleFactor 
		{
			get
			{
				return this.scaleFactor;
			}
			set
			{
				float newScaleFactor = value/this.scaleFactor;
				this.scaleFactor = value;
				this.AdjustScrollbars();
				HorzPos = (int)(this.HorzPos*newScaleFactor);
				VertPos = (int)(this.VertPos*newScaleFactor);
				this.Invalidate();
			}
		}

		/// <summary>
		/// The bars are only recomputed when the value actually changes.
		/// </summary>
		public virtual RectangleF BoundingBox 
		{
			get
			{
				return this.boundingBox;
			}
			set
			{
				if (boundingBox.Equals(value) == false)
				{				
					this.boundingBox = value;
					this.AdjustScrollbars();
				}
			}
		}

		/// <summary>
		/// The scaled bounding box in device pixels. Left and top are floored; r and b hold width
		/// and height, rounded up from the floored origin. Example: X 0.5, Right 10.7 in pixels
		/// gives l 0 and width 11.
		/// </summary>
		private System.Drawing.Rectangle DisplayBox 
		{
			get
			{
				RectangleF boundingBox = this.BoundingBox;
				boundingBox.X *= this.scaleFactor;
				boundingBox.Y *= this.scaleFactor;
				boundingBox.Width *= this.scaleFactor;
				boundingBox.Height *= this.scaleFactor;
				Math2D.PointF min = this.page2Device.Transform(new Math2D.PointF(boundingBox.Left,boundingBox.Top));
				Math2D.PointF max = this.page2Device.Transform(new Math2D.PointF(boundingBox.Right,boundingBox.Bottom));
				int l = (int)Math.Floor(min.X);
				int t = (int)Math.Floor(min.Y);
				int r = (int)Math.Ceiling(max.X-l);
				int b = (int)Math.Ceiling(max.Y-t);
				return new Rectangle(l,t,r,b);
			}
		}

		/// <summary>
		/// The view rectangle's corners as logical points, so it moves with the scroll position.
		/// </summary>
		public RectangleF VisibleBox 
		{
			get
			{
				PointF min = ToLogicalPoint(new PointF(0,0));
				PointF max = ToLogicalPoint(new PointF(ViewRectangle.Width,ViewRectangle.Height));
				return new RectangleF(min.X,min.Y,max.X-min.X,max.Y-min.Y);
			}
		}

		/// <summary>
		/// Scrolls to the origin first, so the box takes the visible size in logical units; the
		/// bars then have nothing to scroll.
		/// </summary>
		public void Reset()
		{
			ScrollTo(new PointF(0,0));
			this.BoundingBox = new RectangleF(new PointF(0,0),new SizeF(VisibleBox.Width,VisibleBox.Height));
		}


		/// <summary>
		/// The range is inclusive, hence Right-1 and Bottom-1; the page is the view size. The
		/// current position is passed back and clamped by the set. Reading Handle creates the
		/// handle if needed.
		/// </summary>
		private void AdjustScrollbars ()
		{			
			Rectangle		logicalBox = this.DisplayBox;
			Size			clientSize = this.ViewRectangle.Size;
			int            horzPos = this.HorzPos;
			int            vertPos = this.VertPos;
		
			this.SetHorzPosRangePage	( horzPos, logicalBox.Left, logicalBox.Right-1, clientSize.Width );
			this.SetVertPosRangePage	( vertPos, logicalBox.Top, logicalBox.Bottom-1, this.ViewRectangle.Height );
            PostMessage(this.Handle, WM_UPDATESCROLLBARS, 0, 0);
			// off Windows a bar that comes or goes changes the other's page (settles in two passes)
			if (this.ViewRectangle.Size != clientSize)
				this.AdjustScrollbars();
 		}

		private bool HorzScrollbarEnabled
		{
			get
			{				
				Rectangle logicalBox = this.DisplayBox;
				// One pixel of tolerance. Example: box width 501, view 500 gives 501 > 501, false.
				return (logicalBox.Width > ViewRectangle.Width + 1);

			}
		}

		private bool VertScrollbarEnabled
		{
			get
			{				
				Rectangle logicalBox = this.DisplayBox;
				// Same test as HorzScrollbarEnabled on the height; OnMouseWheel uses it.
				return (logicalBox.Height > ViewRectangle.Height + 1);

			}
		}

        /// <summary>
        /// Reads each bar's position, range and page and writes the same values back with
        /// SIF_DISABLENOSCROLL.
        /// </summary>
        private void UpdateScrollBars()
        {            
            int pos, min, max, page;
            GetHorzAll(out pos,out min,out max,out page);
            SetHorzAll(pos,min,max,page);
            GetVertAll(out pos,out min,out max,out page);
            SetVertAll(pos,min,max,page);           
        }

        /// <summary>
        /// Without the erase, LogicalPaint must cover the whole clip, or earlier pixels remain.
        /// </summary>
        protected override void OnPaintBackground ( PaintEventArgs pevent )
        {
            // Nothing --- override parent impl, we don't need it.
        }

		/// <summary>
		/// The scroll offset is converted to page units. With the default prepend order a logical
		/// point p is drawn at p*ScaleFactor-offset. The clip is widened by 2 pixels on each side
		/// and passed to LogicalPaint in logical units.
		/// </summary>
		protected override void OnPaint ( PaintEventArgs e )
		{
			base.OnPaint (e);
			Graphics			g = e.Graphics;
			g.PageUnit = this.PageUnit;
			Math2D.PointF		offset = device2Page.Transform(new Math2D.PointF(HorzPos,VertPos));
			g.TranslateTransform(-offset.X,-offset.Y);
			g.ScaleTransform(this.ScaleFactor,this.ScaleFactor);
			PointF				min = this.ToLogicalPoint(new PointF(e.ClipRectangle.Left-2,e.ClipRectangle.Top-2));
			PointF				max = this.ToLogicalPoint(new PointF(e.ClipRectangle.Right+2,e.ClipRectangle.Bottom+2));
			RectangleF			logicalClipRect = new RectangleF(min.X,min.Y,max.X-min.X,max.Y-min.Y);
			this.LogicalPaint(g,logicalClipRect);
		}

		/// <summary>
		/// Adds the scroll position, converts pixels to page units, then divides by ScaleFactor.
		/// Example: device X 10, HorzPos 90, pixel unit, scale 2 gives 50. ToDevicePoint is its
		/// inverse.
		/// </summary>
		public PointF ToLogicalPoint ( PointF devicePoint )
		{
			Math2D.PointF logicalPoint = new Math2D.PointF(devicePoint);

			SCROLLINFO scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize	= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS;
			GetScrollInfo(Handle,SB_HORZ,ref scrollInfo);
			int	horzPos		= scrollInfo.nPos;

			scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize	= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS;
			GetScrollInfo(Handle,SB_VERT,ref scrollInfo);
			int vertPos = scrollInfo.nPos;

			
			logicalPoint.X += horzPos;
			logicalPoint.Y += vertPos;
			logicalPoint = device2Page.Transform(logicalPoint);
			logicalPoint.X /= this.scaleFactor;
			logicalPoint.Y /= this.scaleFactor;
			return logicalPoint.DrawingPoint;
		}

		public PointF ToDevicePoint ( PointF logicalPoint )
		{
			Math2D.PointF devicePoint = new Math2D.PointF(logicalPoint);
			devicePoint.X *= this.scaleFactor;
			devicePoint.Y *= this.scaleFactor;
			devicePoint = this.page2Device.Transform(devicePoint);
			devicePoint.X -= HorzPos;			
			devicePoint.Y -= VertPos;			
			return devicePoint.DrawingPoint;
		}

		/// <summary>
		/// Scrolling is raised before the content moves. The content shifts opposite to the
		/// position change, SW_INVALIDATE marks the uncovered strip, and Update paints it at once.
		/// </summary>
		private void ScrollWindow ( int dx, int dy )
		{
			if (dx == 0 && dy == 0)
			{
				return;
			}

			ScrollingEventArgs e = new ScrollingEventArgs();
			e.DeltaX = dx;
			e.DeltaY = dy;
			this.OnScrolling(e);
 
			ScrollWindowEx(Handle,-dx,-dy,IntPtr.Zero,IntPtr.Zero,IntPtr.Zero,IntPtr.Zero,SW_INVALIDATE);
			
			this.Update();

		}


		/// <summary>
		/// The setter sends SIF_DISABLENOSCROLL with the position, and the bar clamps it.
		/// </summary>
		private int HorzPos
		{                          
			get
			{
				SCROLLINFO scrollInfo = new SCROLLINFO();
				scrollInfo.cbSize	= Marshal.SizeOf(typeof(SCROLLINFO));
				scrollInfo.fMask		= SIF_POS;
				GetScrollInfo(Handle,SB_HORZ,ref scrollInfo);
				return scrollInfo.nPos;
			}
			set
			{
				SCROLLINFO scrollInfo = new SCROLLINFO();
				scrollInfo.cbSize	= Marshal.SizeOf(typeof(SCROLLINFO));
				scrollInfo.fMask		= SIF_POS|SIF_DISABLENOSCROLL;
				scrollInfo.nPos		= value;
				SetScrollInfo(Handle,SB_HORZ,ref scrollInfo,true);
			}
		}

		private int VertPos
		{                          
			get
			{
				SCROLLINFO scrollInfo = new SCROLLINFO();
				scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
				scrollInfo.fMask		= SIF_POS;
				GetScrollInfo(Handle,SB_VERT,ref scrollInfo);
				return scrollInfo.nPos;
			}
			set
			{
				SCROLLINFO scrollInfo = new SCROLLINFO();
				scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
				scrollInfo.fMask		= SIF_POS|SIF_DISABLENOSCROLL;
				scrollInfo.nPos		= value;
				SetScrollInfo(Handle,SB_VERT,ref scrollInfo,true);
			}
		}

		/// <summary>
		/// Sets position, range and page in one call, so the position is clamped against the new
		/// range and page.
		/// </summary>
		private void SetHorzPosRangePage(int pos, int min, int max, int page)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_PAGE|SIF_DISABLENOSCROLL;
			scrollInfo.nPos		= pos;
			scrollInfo.nMin		= min;
			scrollInfo.nMax		= max;
			scrollInfo.nPage		= page;
			SetScrollInfo(Handle,SB_HORZ,ref scrollInfo,true);
		}

		private void SetVertPosRangePage(int pos, int min, int max, int page)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_PAGE|SIF_DISABLENOSCROLL;
			scrollInfo.nPos		= pos;
			scrollInfo.nMin		= min;
			scrollInfo.nMax		= max;
			scrollInfo.nPage		= page;
			SetScrollInfo(Handle,SB_VERT,ref scrollInfo,true);
		}


		/// <summary>
		/// max is the inclusive range maximum, not the largest reachable position.
		/// </summary>
		private void GetHorzPosRangeTrackPos(out int pos, out int min, out int max, out int trackPos)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_TRACKPOS;
			GetScrollInfo(Handle,SB_HORZ,ref scrollInfo);
			pos			= scrollInfo.nPos;
			min			= scrollInfo.nMin;
			max			= scrollInfo.nMax;
			trackPos	= scrollInfo.nTrackPos;
		}
	
		private void GetVertPosRangeTrackPos(out int pos, out int min, out int max, out int trackPos)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_TRACKPOS;
			GetScrollInfo(Handle,SB_VERT,ref scrollInfo);
			pos			= scrollInfo.nPos;
			min			= scrollInfo.nMin;
			max			= scrollInfo.nMax;
			trackPos	= scrollInfo.nTrackPos;
		}
	
		/// <summary>
		/// Read by UpdateScrollBars and passed unchanged to SetHorzAll.
		/// </summary>
		private void GetHorzAll(out int pos, out int min, out int max, out int page)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();

			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_PAGE;
			GetScrollInfo(Handle,SB_HORZ,ref scrollInfo);

			pos			= scrollInfo.nPos;
			min			= scrollInfo.nMin;
			max			= scrollInfo.nMax;
			page		= scrollInfo.nPage;
		}
	
		private void GetVertAll(out int pos, out int min, out int max, out int page)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();

			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_PAGE;
			GetScrollInfo(Handle,SB_VERT,ref scrollInfo);

			pos			= scrollInfo.nPos;
			min			= scrollInfo.nMin;
			max			= scrollInfo.nMax;
			page		= scrollInfo.nPage;
		}

		private void SetHorzAll(int pos, int min, int max, int page)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_PAGE|SIF_DISABLENOSCROLL;
			scrollInfo.nPos		= pos;
			scrollInfo.nMin		= min;
			scrollInfo.nMax		= max;
			scrollInfo.nPage		= page;
			SetScrollInfo(Handle,SB_HORZ,ref scrollInfo,true);
		}

		private void SetVertAll(int pos, int min, int max, int page)
		{
			SCROLLINFO scrollInfo = new SCROLLINFO();
			scrollInfo.cbSize		= Marshal.SizeOf(typeof(SCROLLINFO));			
			scrollInfo.fMask		= SIF_POS|SIF_RANGE|SIF_PAGE|SIF_DISABLENOSCROLL;
			scrollInfo.nPos		= pos;
			scrollInfo.nMin		= min;
			scrollInfo.nMax		= max;
			scrollInfo.nPage		= page;
			SetScrollInfo(Handle,SB_VERT,ref scrollInfo,true);
		}

        /// <summary>
        /// Clamps the logical upper-left into BoundingBox, lower bound first. If the box is
        /// narrower than the view the upper bound wins, for example box 0..100 with view 150 gives
        /// -50, which the bar then raises to nMin. The point is then converted to truncated pixels.
        /// Refresh repaints everything instead of scrolling, and both events report the clamped
        /// deltas.
        /// </summary>
        public void ScrollTo(PointF upperLeft)
        {
            Math2D.PointF  upperLeftD = new Math2D.PointF(upperLeft);

			RectangleF displayBox			= this.BoundingBox;
			RectangleF visibleBox			= this.VisibleBox;

			if (upperLeftD.X < displayBox.X)
			{
				upperLeftD.X = displayBox.X;
			}

			if (upperLeftD.Y < displayBox.Y)
			{
				upperLeftD.Y = displayBox.Y;
			}

			if (upperLeftD.X > displayBox.Right-visibleBox.Width)
			{
				upperLeftD.X = displayBox.Right-visibleBox.Width;
			}

			if (upperLeftD.Y > displayBox.Bottom-visibleBox.Height)
			{
				upperLeftD.Y = displayBox.Bottom-visibleBox.Height;
			}


			upperLeftD.X *= this.scaleFactor;
			upperLeftD.Y *= this.scaleFactor;
		
			upperLeftD = this.page2Device.Transform(upperLeftD);

			int horzPos = (int)upperLeftD.X;
			int vertPos = (int)upperLeftD.Y;

			int oldHorzPos = this.HorzPos;
			int oldVertPos = this.VertPos;
			this.HorzPos	= horzPos;
			this.VertPos	= vertPos;

			this.Refresh();

			ScrollingEventArgs seargs = new ScrollingEventArgs();
			seargs.DeltaX = HorzPos-oldHorzPos;
			seargs.DeltaY = VertPos-oldVertPos;
			this.OnScrolling(seargs);

			ScrolledEventArgs sdargs = new ScrolledEventArgs();
			sdargs.DeltaX = seargs.DeltaX;
			sdargs.DeltaY = seargs.DeltaY;
			this.OnScrolled(sdargs);

			this.lastPosition.X = horzPos;
			this.lastPosition.Y = vertPos;
        }

        /// <summary>
        /// Moves the point to the middle of the view with no logical clamp; only the bars clamp.
        /// Then it repaints and raises the same events as ScrollTo.
        /// </summary>
        public void Center(PointF center)
        {
            Math2D.PointF  logicalPoint = new Math2D.PointF(center);

			RectangleF displayBox			= this.BoundingBox;
			RectangleF visibleBox			= this.VisibleBox;

			logicalPoint.X *= this.scaleFactor;
			logicalPoint.Y *= this.scaleFactor;
		
			logicalPoint = this.page2Device.Transform(logicalPoint);

			int horzPos = (int)logicalPoint.X -  this.ViewRectangle.Width/2;
			int vertPos = (int)logicalPoint.Y - this.ViewRectangle.Height/2;

			int oldHorzPos = this.HorzPos;
			int oldVertPos = this.VertPos;
			this.HorzPos	= horzPos;
			this.VertPos	= vertPos;

			this.Refresh();

			ScrollingEventArgs seargs = new ScrollingEventArgs();
			seargs.DeltaX = HorzPos-oldHorzPos;
			seargs.DeltaY = VertPos-oldVertPos;
			this.OnScrolling(seargs);

			ScrolledEventArgs sdargs = new ScrolledEventArgs();
			sdargs.DeltaX = seargs.DeltaX;
			sdargs.DeltaY = seargs.DeltaY;
			this.OnScrolled(sdargs);

			this.lastPosition.X = horzPos;
			this.lastPosition.Y = vertPos;
        
        }


		/// <summary>
		/// g is already translated and scaled, so drawing uses logical units; clipRectangle is the
		/// logical area to repaint.
		/// </summary>
		protected abstract void LogicalPaint ( Graphics g, RectangleF clipRectangle );
	}
}
