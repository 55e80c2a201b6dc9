/*
 * Expandable converter for text data that reports instance creation as unsupported, so edits to
 * child properties are applied to the existing object.
 */
using System.ComponentModel;
using static bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor.PropertiesInternal
{
    /// <summary>
    ///	TextConverter
    /// </summary>
    internal class TextConverter : LocalizedExpandableObjectConverter
    {
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}
