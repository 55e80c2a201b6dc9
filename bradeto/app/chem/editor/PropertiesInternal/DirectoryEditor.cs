/*
 * Lets a property grid edit a directory path by opening a folder browser seeded with the current
 * string value.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace bradeto.app.chem.editor.PropertiesInternal
{
    class DirectoryEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show a button that opens the dialog.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only string values are edited here; any other type is handed to the base editor
            // unchanged.
            if (value.GetType() != typeof(string)) return base.EditValue(context, provider, value);

            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = (string)value;
            fbd.Description = StringResources.Get("Message.SelectDir");
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                return fbd.SelectedPath;
            }
            // On cancel the original value is returned, so the property stays as it was.
            return value;
        }


    }
}
