/*
 * Edits a file-path string in a property grid through a modal open-file dialog that offers the
 * help-file formats, with the one FileFormats reports as default preselected. The dialog starts at
 * the current path, and the value changes only when the user confirms a file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

using bradeto.app.chem.editor.Files;

namespace bradeto.app.chem.editor.PropertiesInternal
{
    class HelpFileEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only a non-null string counts as a path; anything else goes to the base editor,
            // which hands the value back unedited.
            if (value == null || value.GetType() != typeof(string)) return base.EditValue(context, provider, value);

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            int defaultIndex;
            ofd.Filter = FileFormats.GetHelpFilesFilter(out defaultIndex);
            ofd.FilterIndex = defaultIndex;
            string fileName = (string)value;
            if (fileName.Length > 0)
            {
                string folder = Path.GetDirectoryName(fileName);
                // The folder becomes the start folder only if it still exists, yet the file name
                // is preset either way.
                if (Directory.Exists(folder))
                    ofd.InitialDirectory = folder;
                ofd.FileName = Path.GetFileName(fileName);
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                return ofd.FileName;
            }
            return value;
        }


    }
}
