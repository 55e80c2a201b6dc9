/*
 * Shows Windows Forms open and save dialogs for chemistry files and turns the user's choice into a
 * FileFormatInfo. FileFormats supplies the filter strings. Each method fills in a localized
 * default caption when none is given and preselects the first filter. After OK it passes the
 * chosen file name and filter index back to FileFormats to resolve the format, and a cancelled
 * dialog yields null. The parameterless overloads pass an empty caption.
 */
using bradeto.app.chem.editor.Resources;
using System.IO;
using System.Windows.Forms;

namespace bradeto.app.chem.editor.Files
{
	public sealed class FileDialogs 
	{
		/// <summary>
		/// Private constructor, because the class is used only through its static methods.
		/// </summary>
		private FileDialogs()
		{
		}

		public static FileFormatInfo OpenChemistry(string Caption)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.CheckFileExists = true;
						
			int defaultExtensionIndex = 0;
			string filter = FileFormats.OpenChemistryFilter(out defaultExtensionIndex);
			ofd.Filter = filter;
			// FilterIndex is one-based in Windows Forms, so 1 selects the first filter.
			ofd.FilterIndex =1;
            if (string.IsNullOrEmpty(Caption))
            {
				Caption = Resources.Files.Get("Caption.OpenSketch");
            }
			ofd.Title = Caption;
						
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				// This is the filter the user ended on, still one-based, and FileFormats uses it
				// to tell which format was picked.
				int introducedNameIndex = ofd.FilterIndex;
				
				string fileName = ofd.FileName;				
				return FileFormats.GetOpenChemistryFile( fileName, introducedNameIndex );
			}
			return null;
		}

        public static FileFormatInfo OpenChemistry()
        {
            return OpenChemistry(string.Empty);
        }

		public static FileFormatInfo SaveChemistry(string DefaultName, string Title)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.AddExtension = true;
			sfd.CheckPathExists = true;
			sfd.OverwritePrompt = true;
            if (string.IsNullOrEmpty(Title))
            {
				Title = Resources.Files.Get("Caption.SaveSketch");
            }
			sfd.Title = Title;
			int defaultExtensionIndex = 0;
			string filter = FileFormats.SaveChemistryFilter(out defaultExtensionIndex);
			sfd.Filter = filter;
			sfd.FilterIndex = 1;
			// The directory and extension are stripped, so AddExtension makes the dialog append
			// the selected filter's extension; a default of dir\benzene.mol shows as benzene.
			string defaultFileNameWithoutExt = Path.GetFileNameWithoutExtension(DefaultName);
			sfd.FileName = defaultFileNameWithoutExt;

			if (sfd.ShowDialog() == DialogResult.OK)
			{
				int introducedNameIndex = sfd.FilterIndex;
				
				string fileName1 = sfd.FileName;
				return FileFormats.GetSaveChemistryFile( fileName1, introducedNameIndex );
			}
			return null;
		}
        public static FileFormatInfo SaveChemistry(string DefaultName)
        {
            return SaveChemistry(DefaultName, string.Empty);
        }
	}
	
}
