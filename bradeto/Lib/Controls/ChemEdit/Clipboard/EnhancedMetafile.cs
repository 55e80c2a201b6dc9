/*
 * Copies a container's objects to the clipboard as an enhanced metafile, exported with the given
 * sketch settings and placed under the CF_ENHMETAFILE format.
 */
using System;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Clipboard
{
	/// <summary>
	/// Summary description for EnhancedMetafile.
	/// </summary>
	public sealed class EnhancedMetafile
	{
		/// <summary>
		/// Private, so the class is used only through its static method.
		/// </summary>
		private EnhancedMetafile()
		{}

		public static void CopyToClipboard(ObjectDataContainer container, SketchConfiguration sketchConfig)
		{
			IntPtr emf = bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export.EnhancedMetafileExport.Export(container, sketchConfig);
			bradeto.Lib.Classes.Windows.WinAPI.SetClipboardData(bradeto.Lib.Classes.Windows.WinAPI.CF_ENHMETAFILE, emf);
		}
	}
}
