using System;
using System.Runtime.InteropServices;

namespace bradeto.Lib.Classes.Windows {
	public class WinUtils {
		/// <summary>
		/// Only static members, so instances are never created.
		/// </summary>
		private WinUtils() {
		}

		/// <summary>
		/// Get the text equivalent of a Windows system error returned from, for example, GetLastError().
		/// </summary>
		/// <param name="ErrorCode">The Windows system error to retrieve a message for</param>
		/// <returns>The error text</returns>
		public static string SysErrorMessage(int ErrorCode) {
			const int FORMAT_MESSAGE_FROM_SYSTEM = 0x1000;
			const int FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x100;
			const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x200;
			const int MAX_MSGLEN = 255;

			string MessageBuffer = "";

			// Inserts are ignored because no argument array is passed.
			int dwFlags = FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS;
			IntPtr lpSource = IntPtr.Zero;
			IntPtr lpArguments = IntPtr.Zero;

			int MsgLen = WinAPI.FormatMessage(dwFlags, ref lpSource, ErrorCode, 0, ref MessageBuffer, MAX_MSGLEN, lpArguments);

			// A length of zero means FormatMessage failed.
			if(MsgLen == 0) {
				return "";
			} else {
				return MessageBuffer;
			}
		}

		/// <summary>
		/// Read the contents of memory pointed to by a HGLOBAL handle to an array of bytes
		/// </summary>
		/// <param name="Handle">The Windows HGLOBAL to extract a byte array from</param>
		/// <returns>The byte array extracted from the HGLOBAL</returns>
		public static byte[] HandleToByteArray(IntPtr Handle) {
			byte[] bytes = null;
			try {
				// A zero handle returns null, not an empty array.
				if(Handle == IntPtr.Zero)
					return bytes;

				// get the length of the buffer
				int size = WinAPI.GlobalSize(Handle);
				IntPtr lpData = WinAPI.GlobalLock(Handle);

				// copy the data into a temporary array
				byte[] tempBytes = new byte[size];
				Marshal.Copy(lpData, tempBytes, 0, size);

				// find the size of Data once the nul chars are stripped from the
				//  end of the array
				for(; size > 0 && tempBytes[size - 1] == 0; size--);

				// copy just the data over to a new array
				bytes = new byte[size];
				// Trailing zero bytes are dropped, so an 8-byte block holding two data bytes and
				// six zeros gives a 2-byte array. Data that really ends in zeros loses those bytes
				// too.
				Buffer.BlockCopy(tempBytes, 0, bytes, 0, size);

				// unlock the memory
				WinAPI.GlobalUnlock(Handle);
			} catch {
			}
			return bytes;
		}

		/// <summary>
		/// Copy the contents of the specified array of bytes to a new HGLOBAL
		/// </summary>
		/// <param name="Bytes">The array of bytes to copy to a new HGLOBAL</param>
		/// <returns>A HGLOBAL pointing to a new copy of the array contents</returns>
		public static IntPtr ByteArrayToHandle(byte[] Bytes) {
			IntPtr hGlobal = IntPtr.Zero;
			try {
				// A null array throws here and the catch returns IntPtr.Zero. An empty array also
				// returns IntPtr.Zero.
				int size = Bytes.Length;
				if(size == 0)
					return hGlobal;

				// allocate the memory to move the data into
				hGlobal = Marshal.AllocHGlobal(size);

				// get a pointer to the memory buffer and copy the memory there
				IntPtr lpMem = WinAPI.GlobalLock(hGlobal);
				Marshal.Copy(Bytes, 0, lpMem, size);

				// unlock it
				WinAPI.GlobalUnlock(hGlobal);
			} catch {
			}
			return hGlobal;
		}

		/// <summary>
		/// Copy the contents of the specified HGLOBAL to a new HGLOBAL
		/// </summary>
		/// <param name="Source">The HGLOBAL to copy</param>
		/// <returns>A HGLOBAL pointing to a new copy of the HGLOBAL</returns>
		public static IntPtr CopyHandle(IntPtr Source) {
			// A zero source gives null bytes and so IntPtr.Zero. Trailing nul bytes are not
			// copied, so the new block can be smaller than the source.
			byte[] bytes = HandleToByteArray(Source);
			return ByteArrayToHandle(bytes);
		}

		/// <summary>
		/// Read the contents of memory pointed to by a HGLOBAL handle to a string
		/// </summary>
		/// <param name="Handle">The Windows HGLOBAL to extract a string from</param>
		/// <returns>The string extracted from the HGLOBAL</returns>
		public static string HandleToString(IntPtr Handle) {
			string text = "";
			try {
				if(Handle == IntPtr.Zero)
					return text;

				// get the length of the buffer
				int size = WinAPI.GlobalSize(Handle);
				IntPtr lpData = WinAPI.GlobalLock(Handle);

				// copy the data into a temporary buffer
				byte[] buffer = new byte[size + 1];
				// The buffer is one byte longer than the block, so it always ends in a nul byte
				// even when the block has none.
				Marshal.Copy(lpData, buffer, 0, size);

				// convert the data to text
				text = Strings.FromBuffer(buffer);

				// unlock the memory
				WinAPI.GlobalUnlock(Handle);
			} catch {
			}
			return text;
		}

		/// <summary>
		/// Read the contents of memory pointed to by a HGLOBAL handle and convert it to base 64
		/// </summary>
		/// <param name="Handle">The Windows HGLOBAL to extract a base 64 string from</param>
		/// <returns>The base 64 encoded string extracted from the HGLOBAL</returns>
		public static string HandleToBase64String(IntPtr Handle) {
			string text = "";
			try {
				if(Handle == IntPtr.Zero)
					return text;

				// get the length of the buffer
				int size = WinAPI.GlobalSize(Handle);
				IntPtr lpData = WinAPI.GlobalLock(Handle);

				// copy the data into a temporary array
				byte[] bytes = new byte[size];
				Marshal.Copy(lpData, bytes, 0, size);

				// find the size of Data once the nul chars are stripped from the
				//  end of the array
				for(; size > 0 && bytes[size - 1] == 0; size--);

				// convert the data to text
				text = Convert.ToBase64String(bytes, 0, size);

				// unlock the memory
				WinAPI.GlobalUnlock(Handle);
			} catch {
			}
			return text;
		}

		/// <summary>
		/// Copy the contents of a string into a HGLOBAL, ANSI encoded
		/// </summary>
		/// <param name="Data">The string to copy</param>
		/// <returns>The data as a pointer to a HGLOBAL</returns>
		public static IntPtr StringToHandle(string Data) {
			IntPtr ptr = IntPtr.Zero;
			try {
				ptr = Marshal.StringToHGlobalAnsi(Data);
			} catch {
			}
			return ptr;
		}

		public static string GetLibraryName(string LibName) {
			IntPtr hLib = IntPtr.Zero;
			try {
				hLib = WinAPI.LoadLibrary(LibName);
				if(hLib == IntPtr.Zero)
					return "";

				byte[] Filename = new byte[1000];
				unsafe {
					fixed (byte* pFilename = Filename) {
						if(WinAPI.GetModuleFileName(hLib, pFilename, 1000) == false)
							return "";
						return Strings.FromBuffer(Filename);
					}
				}
			} catch {
				// An exception gives null, while a library that fails to load or a failed name
				// lookup gives an empty string.
				return null;
			} finally {
				if(hLib != IntPtr.Zero) {
					// This runs on every path, including the early returns, so each successful
					// LoadLibrary is matched by one FreeLibrary.
					WinAPI.FreeLibrary(hLib);
				}
			}
		}
		/// <summary>
		/// Retrieve Owner and Company properties for a given MSI application.
		/// </summary>
		/// <param name="Owner">References a variable to receive the Owner property value.</param>
		/// <param name="Company">References a variable to receive the Company property value.</param>
		public static bool GetMsiOwnerCompanyInfo(string ProductCode, out string Owner, out string Company) {
			Owner = string.Empty;
			Company = string.Empty;
			try {
				uint DataLen = 1000;
				byte[] Data = new byte[DataLen];
				unsafe {
					fixed (byte* DataPtr = Data) {
						if(WinAPI.MsiGetProductInfo(ProductCode, "RegOwner", DataPtr, ref DataLen) != 0)
							return false;
						Owner = Strings.FromBuffer(Data);
					}
					// DataLen was overwritten by the first call through ref, so it is set back to
					// the full buffer size before the second call.
					DataLen = 1000;
					byte[] Data2 = new byte[DataLen];
					fixed (byte* DataPtr = Data2) {
						// If only this call fails, Owner keeps its value while the method returns
						// false.
						if(WinAPI.MsiGetProductInfo(ProductCode, "RegCompany", DataPtr, ref DataLen) != 0)
							return false;
						Company = Strings.FromBuffer(Data2);
					}
					return true;
				}
			} catch {
				return false;
			}
		}
	}
}
