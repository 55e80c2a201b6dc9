using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor.PropertiesInternal
{
  internal class PointFConverter : bradeto.Lib.Classes.Math.Math2D.PointFConverter 
  {
    public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
    {
      if (destinationType == typeof(string) && value is PointF)
      {
        PointF pt = (PointF)value;

        if (culture == null) 
          culture = CultureInfo.CurrentCulture;
      
        // The separator follows the culture: en-US gives "1.50, 2.00" and de-DE gives "1,50;
        // 2,00".
        string sep = culture.TextInfo.ListSeparator + " ";
        
        NumberFormatInfo nf = culture.NumberFormat;
      
        String[] list = new String[2];
        int i = 0;
        // "N2" rounds to two decimals and adds group separators, so 1234.567 becomes "1,234.57" in
        // en-US.
        list[i++] = pt.X.ToString ("N2" , nf);
        list[i++] = pt.Y.ToString ("N2" , nf);
        return String.Join (sep, list);
      }
      
      // Other values or targets fall back to the base converter.
      return base.ConvertTo (context, culture, value, destinationType);
    }
    
    public override PropertyDescriptorCollection GetProperties (ITypeDescriptorContext context, 
                                                                object value, Attribute[] attributes) 
    {
      // The map is keyed by type, so every Single property of the value is edited through
      // FixedSingleConverter.
      Hashtable Converters = new Hashtable ();
      // Replace the convert typ from single to fixedsingle
      Converters[typeof (Single)] = typeof (FixedSingleConverter);   
      // The properties bag = converters + object (values and propertyname)
      PropertyBag PBag = new PropertyBag (Converters, (Hashtable) null, (string[]) null);
      // Init the property bag
      PBag.addObject (value);
      // Whe have to remove the non visible property ('Null')
      ArrayList Properties = new ArrayList ();
      PropertyDescriptor Tmp;
      foreach (PropertySpec CProp in PBag.Properties) 
      {
        // Get the descriptor for a property and replace this
        Tmp = CProp.getDescriptor (PBag);
        // Is this property visible?
        if (CProp.Name != "Null") 
        {
          // Yes, than add it
          Properties.Add (Tmp);
        }
      }
      
      // And give it back
      PropertyDescriptor[] Return = (PropertyDescriptor[]) Properties.ToArray (typeof (PropertyDescriptor));
      return new PropertyDescriptorCollection (Return);
    }
  }
}
