/*
 * Holds the Win32 window style (WS_) and extended window style (WS_EX_) bit flags as int
 * constants, meant to be combined with bitwise OR. Several names are aliases that share one value.
 */
namespace bradeto.Lib.Controls
{
	/// <summary>
	/// Abstract and holding only constants, so it serves as a named container and cannot be
	/// instantiated directly.
	/// </summary>
	public abstract class WindowStyles
	{
    public const int WS_OVERLAPPED        = 0;
    /// <summary>
    /// 0x80000000 does not fit a C# int literal, so the flag is written as its two's-complement
    /// decimal value.
    /// </summary>
    public const int WS_POPUP             = -2147483648; // 0x80000000
    public const int WS_CHILD             = 1073741824; // 0x40000000
    public const int WS_MINIMIZE          = 536870912; // 0x20000000
    public const int WS_VISIBLE           = 268435456; // 0x10000000
    public const int WS_DISABLED          = 134217728; // 0x08000000
    public const int WS_CLIPSIBLINGS      = 67108864; // 0x04000000
    public const int WS_CLIPCHILDREN      = 33554432; // 0x02000000
    public const int WS_MAXIMIZE          = 16777216; // 0x01000000
    /// <summary>
    /// 8388608 + 4194304 = 12582912, the OR of the two flags.
    /// </summary>
    public const int WS_CAPTION           = 12582912; // WS_BORDER | WS_DLGFRAME
    public const int WS_BORDER            = 8388608;  // 0x00800000
    public const int WS_DLGFRAME          = 4194304;  // 0x00400000
    public const int WS_VSCROLL           = 2097152;  // 0x00200000
    public const int WS_HSCROLL           = 1048576;  // 0x00100000
    public const int WS_SYSMENU           = 524288;   // 0x00080000
    public const int WS_THICKFRAME        = 262144;   // 0x00040000
    public const int WS_GROUP             = 131072;   // 0x00020000
    public const int WS_TABSTOP           = 65536;    // 0x00010000
    /// <summary>
    /// The minimize and maximize box bits share their values with WS_GROUP and WS_TABSTOP; which
    /// meaning applies depends on the kind of window.
    /// </summary>
    public const int WS_MINIMIZEBOX       = 131072;   // 0x00020000
    public const int WS_MAXIMIZEBOX       = 65536;    // 0x00010000
    public const int WS_TILED             = 0;
    public const int WS_ICONIC            = 536870912;// WS_MINIMIZE
    public const int WS_SIZEBOX           = 262144;   // WS_THICKFRAME
    public const int WS_TILEDWINDOW       = 13565952; // 0x00CF0000
    public const int WS_CHILDWINDOW       = 1073741824; // WS_CHILD
    /// <summary>
    /// OVERLAPPED | CAPTION | SYSMENU | THICKFRAME | MINIMIZEBOX | MAXIMIZEBOX gives 0xC00000 +
    /// 0x80000 + 0x40000 + 0x20000 + 0x10000 = 0xCF0000, the same value as WS_TILEDWINDOW.
    /// </summary>
    public const int WS_OVERLAPPEDWINDOW  = 13565952; // 0x00CF0000
    /// <summary>
    /// POPUP | BORDER | SYSMENU = 0x80880000, written as a negative decimal because the top bit is
    /// set.
    /// </summary>
    public const int WS_POPUPWINDOW       = -2138570752;// 0x80880000
                         
    public const int WS_EX_DLGMODALFRAME  = 0x00000001;
    public const int WS_EX_NOPARENTNOTIFY = 0x00000004;
    public const int WS_EX_TOPMOST        =       0x00000008;
    public const int WS_EX_ACCEPTFILES    =       0x00000010;
    public const int WS_EX_TRANSPARENT    =       0x00000020;
    public const int WS_EX_MDICHILD       =       0x00000040;
    public const int WS_EX_TOOLWINDOW     =       0x00000080;
    public const int WS_EX_WINDOWEDGE     =       0x00000100;
    public const int WS_EX_CLIENTEDGE     =       0x00000200;
    public const int WS_EX_CONTEXTHELP    =       0x00000400;
                                                
    public const int WS_EX_RIGHT          =       0x00001000;
    /// <summary>
    /// LEFT, LTRREADING and RIGHTSCROLLBAR are 0, the defaults, so ORing them in changes nothing.
    /// </summary>
    public const int WS_EX_LEFT           =       0x00000000;
    public const int WS_EX_RTLREADING     =       0x00002000;
    public const int WS_EX_LTRREADING     =       0x00000000;
    public const int WS_EX_LEFTSCROLLBAR  =       0x00004000;
    public const int WS_EX_RIGHTSCROLLBAR =       0x00000000;
                                                
    public const int WS_EX_CONTROLPARENT  =       0x00010000;
    public const int WS_EX_STATICEDGE     =       0x00020000;
    public const int WS_EX_APPWINDOW      =       0x00040000;
                                                
    public const int WS_EX_LAYERED        = 0x00080000;
    public const int WS_EX_NOINHERITLAYOUT = 0x00100000; // Disable inheritence of mirroring by children
    public const int WS_EX_LAYOUTRTL = 0x00400000; // Right to left mirroring
    public const int WS_EX_COMPOSITED    =       0x02000000;
    public const int WS_EX_NOACTIVATE    =       0x08000000;
                                                
    /// <summary>
    /// 0x100 | 0x200 = 0x300.
    /// </summary>
    public const int WS_EX_OVERLAPPEDWINDOW = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE);
    /// <summary>
    /// 0x100 | 0x80 | 0x8 = 0x188.
    /// </summary>
    public const int WS_EX_PALETTEWINDOW    = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST);
	}
}
