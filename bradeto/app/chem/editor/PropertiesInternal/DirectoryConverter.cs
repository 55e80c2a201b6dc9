/*
 * Both overrides defer straight to TypeConverter, so conversion behaves exactly as in the base
 * class.
 */
using System;
using System.ComponentModel;

namespace bradeto.app.chem.editor.PropertiesInternal
{
    class DirectoryConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }


    }
}
