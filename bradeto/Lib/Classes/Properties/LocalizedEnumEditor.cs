/*
 * Edits enum and bool properties of a property grid through a drop-down list of translated value
 * names. EditValue takes the filter options from the property's bag and fills one reused
 * LocalizedEnumUI through Start. It then shows the list with the editor service, reads Value once
 * the drop-down closes, and calls End. Start sorts the names by value, keeps only those the type's
 * filter conditions allow, and translates each through Translate. It caches the results per enum
 * type in a static table shared by all editors. A click or Enter turns the selected row back into
 * a value and closes the drop-down.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// This editor displays known Enum values in a drop-down listbox.
	/// </summary>
	public class LocalizedEnumEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// The list box shown in the drop-down. Its rows show translated text, so assoc holds, for
		/// each row in order, the integer value of the enum member shown there.
		/// </summary>
		internal class LocalizedEnumUI : System.Windows.Forms.ListBox
		{
			LocalizedEnumEditor editor;
			/// <summary>
			/// Keyed by enum type, each entry is a table from member name to shown text. It is
			/// static, so it outlives any single editor until PropertyUtils.ClearCache empties it.
			/// </summary>
			static internal Hashtable translations = new Hashtable ();
			internal LocalizedEnumUI (LocalizedEnumEditor editor)
			{
				this.editor = editor;
				this.BorderStyle = BorderStyle.None;
			}

			IWindowsFormsEditorService edSvc;
			object value;
			System.Type valueType;
			ArrayList assoc = new ArrayList ();

			public void End ()
			{
				edSvc = null;
				value = null;
			}

			public void Start (IWindowsFormsEditorService edSvc, object value, string[] filterOptions, System.Type valueType)
			{
				this.edSvc = edSvc;
				this.value = value;
				this.valueType = valueType;
				Items.Clear ();
				assoc.Clear ();

				// bool has no enum members, so it borrows LocalizedBool, whose FALSE and TRUE sort
				// to rows 0 and 1.
				System.Type enumType = valueType;
				if (enumType == typeof (bool))
					enumType = typeof (LocalizedBool);

				string[] arrNames = Enum.GetNames (enumType);
				Array arrValues = Enum.GetValues (enumType);

				SortedList sl = new SortedList ();
				int i, nValue;

				// The SortedList orders rows by numeric value: members A=2 and B=1 come out as B,
				// then A. The int casts need an int-based enum, and two names sharing one value
				// make SortedList.Add throw.
				for (i=0; i<arrNames.Length; i++)
				{
					nValue = (int) arrValues.GetValue (i);
					sl.Add (nValue, arrNames[i]);
				}

				sl.Values.CopyTo (arrNames, 0);
				int[] fValues = new int[arrValues.Length];
				sl.Keys.CopyTo (fValues, 0);


				// check rules
				object[] enumConditionAttributes = enumType.GetCustomAttributes (typeof(EnumFilterConditionAttribute), true);
				Hashtable validity = new Hashtable();
				foreach (string name in arrNames)
				{
					// With no filter attributes every name is shown. Otherwise a name is shown
					// only if some attribute whose condition holds for filterOptions lists it.
					validity[name] = enumConditionAttributes.Length == 0;
				}

				foreach (EnumFilterConditionAttribute attr in enumConditionAttributes)
				{
					BooleanExpression bex = new BooleanExpression (attr.Condition);
					if (bex.eval (filterOptions))
					{
						foreach (string name in attr.Values)
						{
							validity[name] = true;
						}
					}
				}

				{
					int lastIndex = 0;
					for (i=0; i<arrNames.Length; i++)
						if ((bool) validity[arrNames[i]])
					{
						string translation = null;
						// The first visit to an enum type only creates its cache table, so
						// Translate runs; later visits reuse the stored text. A name with no
						// translation falls back to the name itself, and that is cached too.
						if (translations[enumType] == null)
							translations[enumType] = new Hashtable ();
						else
						{
							Hashtable enumTrans = (Hashtable) translations[enumType];
							translation = (string) enumTrans[arrNames[i]];
						}

						if (translation == null)
						{
							string trans = editor.Translate (enumType, arrNames[i]);
							translation = (trans != null) ? trans : arrNames[i];
						}
						lastIndex = Items.Add (translation);
						assoc.Add (fValues.GetValue (i));

						((Hashtable)translations[enumType])[arrNames[i]] = translation;


						if (value != null && valueType != typeof (bool)
							&& (int) fValues.GetValue (i) == (int) value)
						{
							SelectedIndex = lastIndex;
						}
					}
					if (value != null && valueType == typeof (bool))
					{
						SelectedIndex = ((bool) value ? 1 : 0);
					}
					// lastIndex is the last row added, so the height fits every row; with no rows
					// added it still gives one row's height.
					this.Height = (lastIndex + 1) * this.ItemHeight;
				}
			}

			public object Value
			{
				get {
					return value;
				}
			}

			protected override void OnClick (EventArgs e)
			{
				base.OnClick (e);
				System.Type enumType = valueType;
				if (enumType == typeof (bool))
				{
					// Row 1 is TRUE, matching the selection made in Start.
					value = (SelectedIndex == 1 ? true : false);
				}
				else
				{
					Array arrValues = Enum.GetValues (enumType);
					// With no row selected, a non-bool value stays as it was passed in.
					if (SelectedIndex >= 0)
						value = Enum.ToObject (enumType, assoc[SelectedIndex]);
				}

				edSvc.CloseDropDown ();
			}

			protected override bool ProcessDialogKey (Keys keyData)
			{
				// User hit the "Enter" key - set value and exit editing mode:
				if (((keyData & Keys.KeyCode) == Keys.Return) && ((keyData & (Keys.Control |Keys.Alt)) == 0))
				{
					OnClick (EventArgs.Empty);
					return true;
				}
				return base.ProcessDialogKey (keyData);
			}
		}

		LocalizedEnumUI enumUI;

		public LocalizedEnumEditor () : base ()
		{
		}

		public virtual string Translate (System.Type Type, string Key)
		{
			// Any failure to load or read the type's resources gives null, which Start treats as
			// no translation.
			try {
				PropertyResourceManager PRM = new PropertyResourceManager (Type);
				if (PRM == null) return null;
				return PRM.GetString (Key);
			} catch (Exception) {}
			return null;
		}

		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override Object EditValue (ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			string[] filterOptions = new string[] {};
			PropertyBag.PropertySpecDescriptor psd = PropertyUtils.GetDescriptor (context);

			filterOptions = psd.Bag.FilterOptions;

			if (provider != null)
			{
				IWindowsFormsEditorService edSvc =
						(IWindowsFormsEditorService) provider.GetService
						(typeof (IWindowsFormsEditorService));
				if (edSvc == null)
					return value;

				// One list box is made per editor and reused; Start clears its rows and
				// associations each time.
				if (enumUI == null)
					enumUI = new LocalizedEnumUI (this);

				// A null value has no type to read, so the property's declared type is used.
				System.Type valueType = ( value != null) ? value.GetType () : psd.PropertyType;

				enumUI.Start (edSvc, value, filterOptions, valueType);

					// Returns once the drop-down closes. Value then holds the chosen value, or the
					// one passed in if nothing was chosen.
					edSvc.DropDownControl (enumUI);

				value = enumUI.Value;
				enumUI.End ();
			}
			return value;
		}

		public override bool GetPaintValueSupported (ITypeDescriptorContext context)
		{
			return false;
		}
	}

	internal enum LocalizedBool
	{
		FALSE = 0,
		TRUE = 1
	}
}
