/*
 * Converts the enhanced metafile built by EnhancedMetafileExport into an old-style Windows
 * metafile handle. GetWinMetaFileBits is called twice, first for the byte count and then to fill a
 * buffer, and SetMetaFileBitsEx builds the result from those bytes. The display DC and the
 * enhanced metafile are released before the handle is returned.
 */
using System;
using System.Drawing.Imaging;
using Windows = bradeto.Lib.Classes.Windows;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export
{
	internal sealed class WindowsMetafileExport
	{
		// methods --------------------

		private WindowsMetafileExport ()
		{
		}

		// public
		unsafe public static IntPtr Export (ObjectDataContainer container, SketchConfiguration sketchConfig)
		{
			IntPtr metaFile_1 = EnhancedMetafileExport.Export (container, sketchConfig);
			//must go through screen device to get the same result
			IntPtr sDC = Windows.WinAPI.CreateDC ("DISPLAY", null, null,IntPtr.Zero);
			// With a null buffer the call returns only the byte count needed, which sizes the
			// array and is passed unchanged to both later calls.
			uint Ar = Windows.WinAPI.GetWinMetaFileBits(metaFile_1,0,null ,8,sDC );
			byte[] Data_1=new byte[Ar];
			IntPtr meta=IntPtr.Zero ;

			// Pinning keeps the array's address fixed while the native calls write and read it.
			fixed(byte *pData_1=Data_1)
			{
				Windows.WinAPI.GetWinMetaFileBits(metaFile_1,Ar,pData_1 ,8,sDC );
				meta = Windows.WinAPI.SetMetaFileBitsEx(Ar,pData_1);
			}
			Windows.WinAPI.DeleteDC(sDC);
			Windows.WinAPI.DeleteEnhMetaFile(metaFile_1);
			return meta;// delete at end of application
		}
	}
} // namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export
