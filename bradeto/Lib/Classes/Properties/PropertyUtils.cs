/*
 * Static helpers for the property grid. They find the PropertyBag descriptor behind a grid item,
 * clear the translation caches, and open the help topic for the selected property.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace bradeto.Lib.Classes.Properties
{
	public class PropertyUtils
	{
		public static PropertyBag.PropertySpecDescriptor GetDescriptor (ITypeDescriptorContext context)
		{
			return GetDescriptor (context.PropertyDescriptor);
		}


		/// <summary>
		/// An exact PropertySpecDescriptor is returned as is. Any other descriptor type is read
		/// through its indexed Item property at index 0, and null comes back when it has none.
		/// </summary>
		public static PropertyBag.PropertySpecDescriptor GetDescriptor (PropertyDescriptor descriptor)
		{
			PropertyBag.PropertySpecDescriptor psd = null;
			System.Type type = descriptor.GetType ();
			if (type == typeof(PropertyBag.PropertySpecDescriptor))
			{
				psd = (PropertyBag.PropertySpecDescriptor) descriptor;
			}
			else
			{
				System.Reflection.PropertyInfo pinfo = type.GetProperty ("Item");
				if (pinfo != null)
					psd = (PropertyBag.PropertySpecDescriptor) pinfo.GetValue (descriptor, new object[]{0});
			}
			return psd;
		}

		/// <summary>
		/// Empties the four static translation caches, so later lookups translate anew.
		/// </summary>
		public static void ClearCache ()
		{
			GlobalizedCategoryAttribute.translation.Clear ();
			PropertyBag.PropertySpecDescriptor.ClearCache ();
			LocalizedEnumConverter.translationTable.Clear ();
			LocalizedEnumEditor.LocalizedEnumUI.translations.Clear ();
		}

		static string helpNamespace = "";
		public static string HelpNamespace
		{
			get { return helpNamespace; }
			set { helpNamespace = value; }
		}

		/// <summary>
		/// Raised in place of showing help when the help file is missing. Add and remove lock on
		/// the type so that concurrent subscriptions do not drop each other's handlers.
		/// </summary>
		private static EventHandler helpNamespaceNotExists = null;

		public static event EventHandler HelpNamespaceNotExists
		{
			add
			{
				lock(typeof(PropertyUtils))
				{
					helpNamespaceNotExists = (EventHandler)
						Delegate.Combine(helpNamespaceNotExists, value);
				}
			}
			remove
			{
				lock(typeof(PropertyUtils))
				{
					helpNamespaceNotExists = (EventHandler)
						Delegate.Remove(helpNamespaceNotExists, value);
				}
			}
		}


		public static void HelpRequested (object sender, HelpEventArgs e)
		{
			try
			{
					// These early returns skip setting e.Handled, which is set only after help is
					// shown or an exception is swallowed.
					if (!File.Exists (helpNamespace))
					{
						if (helpNamespaceNotExists != null)
						{
							helpNamespaceNotExists.Invoke (sender, e);
						}
						return;
					}

				if (!(sender is PropertyGrid))
					return;

				PropertyGrid source = (PropertyGrid) sender;
				GridItem item = ((PropertyGrid)sender).SelectedGridItem;
				PropertyBag.PropertySpecDescriptor psd = GetDescriptor (item.PropertyDescriptor);

				// The topic name is the object's full type name, a dot, the property name and
				// .htm: property Size on type App.Shape gives App.Shape.Size.htm.
				string helpDoc = psd.Item.BaseObject.GetType ().ToString () + "." +
					psd.Name + ".htm";

				Help.ShowHelp (source, helpNamespace, HelpNavigator.Topic, helpDoc);
			}
			catch
			{}
			e.Handled = true;
		}
	}
}
