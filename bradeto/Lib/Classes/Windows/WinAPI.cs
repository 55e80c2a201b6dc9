using System;
using System.Runtime.InteropServices;
using System.Text;

namespace bradeto.Lib.Classes.Windows {
	/// <summary>
	/// P/Invoke declarations of the Windows API (kernel32, user32, gdi32, msi, shell32)
	/// together with the constants, structures and enumerations used with them.
	/// </summary>
	public static class WinAPI {
		#region Constants

		/// <summary>Clipboard format: ANSI text.</summary>
		public const uint CF_TEXT = 1;
		/// <summary>Clipboard format: handle to a METAFILEPICT structure.</summary>
		public const uint CF_METAFILEPICT = 3;
		/// <summary>Clipboard format: handle to an enhanced metafile.</summary>
		public const uint CF_ENHMETAFILE = 14;

		/// <summary>Window message: a nonsystem key is pressed.</summary>
		public const int WM_KEYDOWN = 0x0100;

		/// <summary>Virtual key: END key.</summary>
		public const int VK_END = 0x23;
		/// <summary>Virtual key: DOWN ARROW key.</summary>
		public const int VK_DOWN = 0x28;

		/// <summary>SHFileOperation: delete the files in pFrom.</summary>
		public const uint FO_DELETE = 0x0003;
		/// <summary>SHFileOperation: respond with "Yes to All" to any dialog box.</summary>
		public const ushort FOF_NOCONFIRMATION = 0x0010;
		/// <summary>SHFileOperation: preserve undo information (send to the recycle bin).</summary>
		public const ushort FOF_ALLOWUNDO = 0x0040;

		#endregion

		#region Enumerations

		/// <summary>
		/// Windows messages.
		/// </summary>
		public enum WindowsMessage {
			/// <summary>The left mouse button is pressed.</summary>
			WM_LBUTTONDOWN = 0x0201
		}

		#endregion

		#region Structures

		/// <summary>
		/// Windows metafile picture format (clipboard format CF_METAFILEPICT).
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct METAFILEPICT {
			/// <summary>Mapping mode in which the picture is drawn.</summary>
			public int mm;
			/// <summary>Width of the picture.</summary>
			public int xExt;
			/// <summary>Height of the picture.</summary>
			public int yExt;
			/// <summary>Handle to the memory metafile.</summary>
			public IntPtr hMF;
		}

		/// <summary>
		/// Describes a file operation for SHFileOperation.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SHFILEOPSTRUCT {
			/// <summary>Owner window of the dialog boxes.</summary>
			public IntPtr hwnd;
			/// <summary>The operation (FO_*).</summary>
			public uint wFunc;
			/// <summary>Source file names, each null terminated, the list double null terminated.</summary>
			public string pFrom;
			/// <summary>Destination file names, each null terminated, the list double null terminated.</summary>
			public string pTo;
			/// <summary>Flags (FOF_*).</summary>
			public short fFlags;
			/// <summary>Receives true if any operation was aborted by the user.</summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool fAnyOperationsAborted;
			/// <summary>Receives a handle to the name mapping object.</summary>
			public IntPtr hNameMappings;
			/// <summary>Title of the progress dialog box.</summary>
			public string lpszProgressTitle;
		}

		#endregion

		#region kernel32

		/// <summary>Formats a message string (e.g. the text of a system error).</summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int FormatMessage(int dwFlags, ref IntPtr lpSource, int dwMessageId, int dwLanguageId, ref string lpBuffer, int nSize, IntPtr Arguments);

		/// <summary>Locks a global memory object and returns a pointer to its first byte.</summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern IntPtr GlobalLock(IntPtr hMem);

		/// <summary>Unlocks a global memory object.</summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GlobalUnlock(IntPtr hMem);

		/// <summary>Retrieves the current size of a global memory object, in bytes.</summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern int GlobalSize(IntPtr hMem);

		/// <summary>Loads a module into the address space of the calling process.</summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr LoadLibrary(string lpFileName);

		/// <summary>Retrieves the fully qualified path of a loaded module (ANSI).</summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern unsafe bool GetModuleFileName(IntPtr hModule, byte* lpFilename, int nSize);

		/// <summary>Frees a loaded module.</summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool FreeLibrary(IntPtr hModule);

		/// <summary>Retrieves the identifier of the calling thread.</summary>
		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentThreadId();

		#endregion

		#region user32

		/// <summary>Sends a message to a window and waits until it is processed.</summary>
		public static int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam)
		{
			// Only the Windows NT platform family has user32. Everywhere else the message goes to
			// Mono's Windows Forms.
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				return SendMessageUser32(hWnd, Msg, wParam, lParam);
			// The reflected call returns a boxed IntPtr. It is unboxed first and then narrowed to
			// int.
			return (int)(IntPtr)MonoWindowMessage("SendMessage", hWnd, Msg, wParam, lParam);
		}

		/// <summary>Places a message in the message queue of a window's thread and returns.</summary>
		public static bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				return PostMessageUser32(hWnd, Msg, wParam, lParam);
			// The cast throws InvalidCastException unless the reflected method returns bool.
			return (bool)MonoWindowMessage("PostMessage", hWnd, Msg, wParam, lParam);
		}

		/// <summary>
		/// Private so that callers outside this class go through SendMessage and its platform
		/// check.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern int SendMessageUser32(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Private for the same reason, via PostMessage.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool PostMessageUser32(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Off Windows, Mono's Windows Forms keep the windows' messages themselves (class XplatUI):
		/// a message to a window of this program goes there.
		/// </summary>
		private static object MonoWindowMessage(string method, IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam)
		{
			// Msg and XplatUI are not public in System.Windows.Forms, so they are reached by
			// reflection through the assembly that holds Control.
			System.Reflection.Assembly forms = typeof(System.Windows.Forms.Control).Assembly;
			Type msgType = forms.GetType("System.Windows.Forms.Msg");
			// Matches a static method, public or not, whose parameters are exactly (IntPtr, Msg,
			// IntPtr, IntPtr). If none matches, send is null and the Invoke below throws
			// NullReferenceException.
			System.Reflection.MethodInfo send = forms.GetType("System.Windows.Forms.XplatUI").GetMethod(method,
				System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
				null, new Type[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
			// Enum.ToObject turns the int message number into a Msg value, even a number Msg does
			// not name.
			return send.Invoke(null, new object[] { hWnd, Enum.ToObject(msgType, Msg), wParam, lParam });
		}

		/// <summary>Retrieves the device context of the entire window, non-client area included.</summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		/// <summary>Releases a device context.</summary>
		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>Places data on the clipboard in the given format.</summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

		/// <summary>Registers a new clipboard format.</summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern uint RegisterClipboardFormat(string lpszFormat);

		/// <summary>Adds a window to the chain of clipboard viewers; returns the next window in the chain.</summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int SetClipboardViewer(int hWndNewViewer);

		/// <summary>Translates a virtual-key code into a scan code or character value, or the reverse.</summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern uint MapVirtualKey(uint uCode, uint uMapType);

		/// <summary>Translates a virtual-key code using the given keyboard layout.</summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern uint MapVirtualKeyEx(uint uCode, uint uMapType, uint dwhkl);

		/// <summary>Copies the status of the 256 virtual keys to a buffer.</summary>
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetKeyboardState(IntPtr lpKeyState);

		/// <summary>Translates a virtual-key code and keyboard state to the corresponding character(s).</summary>
		[DllImport("user32.dll", CharSet = CharSet.Ansi)]
		public static extern int ToAscii(uint uVirtKey, uint uScanCode, IntPtr lpKeyState, StringBuilder lpChar, uint uFlags);

		/// <summary>Retrieves the active keyboard layout of a thread.</summary>
		[DllImport("user32.dll")]
		public static extern uint GetKeyboardLayout(uint idThread);

		/// <summary>Plays a waveform sound.</summary>
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool MessageBeep(uint uType);

		#endregion

		#region gdi32

		/// <summary>Creates a device context for a device.</summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

		/// <summary>Deletes a device context.</summary>
		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteDC(IntPtr hdc);

		/// <summary>Converts the records of an enhanced metafile to Windows metafile format.</summary>
		[DllImport("gdi32.dll")]
		public static extern unsafe uint GetWinMetaFileBits(IntPtr hemf, uint cbData16, byte* pData16, int fnMapMode, IntPtr hdcRef);

		/// <summary>Creates a memory-based Windows metafile from the supplied data.</summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern unsafe IntPtr SetMetaFileBitsEx(uint nSize, byte* lpData);

		/// <summary>Copies the contents of a Windows metafile to a buffer.</summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern unsafe uint GetMetaFileBitsEx(IntPtr hmf, uint nSize, void* lpvData);

		/// <summary>Deletes a Windows metafile.</summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteMetaFile(IntPtr hmf);

		/// <summary>Copies the contents of an enhanced metafile to a buffer.</summary>
		[DllImport("gdi32.dll")]
		public static extern unsafe uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, byte* lpbBuffer);

		/// <summary>Deletes an enhanced metafile.</summary>
		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteEnhMetaFile(IntPtr hemf);

		#endregion

		#region msi

		/// <summary>Returns product information for a published or installed product (ANSI).</summary>
		[DllImport("msi.dll", CharSet = CharSet.Ansi)]
		public static extern unsafe uint MsiGetProductInfo(string szProduct, string szProperty, byte* lpValueBuf, ref uint pcchValueBuf);

		#endregion

		#region shell32

		/// <summary>Copies, moves, renames or deletes file system objects.</summary>
		public static int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp)
		{
			// The shell call returns 0 on success and nonzero on failure, and this method keeps
			// that convention.
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				return SHFileOperationShell32(ref lpFileOp);
			// elsewhere there is no recycle bin to send to: a delete removes the files
			if (lpFileOp.wFunc != FO_DELETE)
				return 1;
			// pFrom holds null-separated names ending in a double null, and the empty entries from
			// that ending are dropped. File.Delete does nothing for a missing file. It throws for
			// a directory or a file in use, leaving the files after it undeleted.
			foreach (string file in lpFileOp.pFrom.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries))
				System.IO.File.Delete(file);
			// fAnyOperationsAborted and hNameMappings are left as the caller set them.
			return 0;
		}

		/// <summary>
		/// CharSet.Auto marshals the struct's strings as Unicode on Windows NT, so pFrom must
		/// itself end in "\0" to give the list its double null.
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "SHFileOperation", CharSet = CharSet.Auto)]
		private static extern int SHFileOperationShell32(ref SHFILEOPSTRUCT lpFileOp);

		#endregion
	}
}
