/*
 * Puts a sketch on the Windows clipboard as a metafile picture. CopyToClipboard calls
 * GetClipboardMetafile, which gets a metafile handle from WindowsMetafileExport through
 * GetWindowsMetafile. It wraps that handle in a METAFILEPICT structure inside a global memory
 * block, and that block is what SetClipboardData receives.
 */
using System;
using System.Drawing.Imaging;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export;
using bradeto.Lib.Classes.Windows;

namespace bradeto.Lib.Controls.ChemEdit.Clipboard
{
	public sealed class WindowsMetafile
	{
		/// <summary>
		/// Every member is static, and the private constructor keeps the class from being
		/// instantiated.
		/// </summary>
		private WindowsMetafile() {}

		private static IntPtr GetWindowsMetafile
			(ObjectData.Containers.ObjectDataContainer container, 
			Configurations.SketchConfiguration sketchConfig) 
		{
			return WindowsMetafileExport.Export(container, sketchConfig);
		}

		private unsafe static IntPtr GetClipboardMetafile
			(ObjectData.Containers.ObjectDataContainer container, 
			Configurations.SketchConfiguration sketchConfig) 
		{
			IntPtr windowsMetafileHandle = GetWindowsMetafile(container, sketchConfig);

			//Gets required size
			int structSize = System.Runtime.InteropServices.Marshal.SizeOf(
				typeof(WinAPI.METAFILEPICT));

			//Allocates required size
			IntPtr hGMemAlloc = System.Runtime.InteropServices.Marshal.AllocHGlobal(structSize);

			//Locks and obtains pointer
			IntPtr ipPtrToStruct =  WinAPI.GlobalLock(hGMemAlloc);
			
			//Pointer to struct
			WinAPI.METAFILEPICT *metaFilePictPtr = (WinAPI.METAFILEPICT *)ipPtrToStruct.ToPointer();
			metaFilePictPtr->mm 	= 8; // MM_ANISOTROPIC
			// Both extents are 1000, which gives the picture a square suggested size.
			metaFilePictPtr->xExt	= 1000;
			metaFilePictPtr->yExt	= 1000;
			metaFilePictPtr->hMF	= windowsMetafileHandle;

			//At this point we're done with the pointer
			WinAPI.GlobalUnlock(hGMemAlloc);

			// The block is returned unlocked, as the clipboard call expects a global memory handle
			// and not the pointer.
			return hGMemAlloc;
		}

		public static void CopyToClipboard(ObjectData.Containers.ObjectDataContainer container, 
			Configurations.SketchConfiguration sketchConfig) 
		{
			IntPtr metafile = GetClipboardMetafile(container, sketchConfig);
			// The block is placed on the clipboard under the CF_METAFILEPICT format.
			WinAPI.SetClipboardData(WinAPI.CF_METAFILEPICT, metafile);
		}
    }
}
