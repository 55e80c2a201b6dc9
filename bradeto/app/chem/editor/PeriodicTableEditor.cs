using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System;
using System.Drawing.Design;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// UITypeEditor, welche den Dialog für die Auswahl eines oder mehrerer Elemente handelt.
	/// </summary>
	public class PeriodicTableEditor : UITypeEditor
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public PeriodicTableEditor()
		{
		}

		/// <summary>
		/// Gets the editor style used by the EditValue method.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information. </param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;   // A modal dialog should be used.
		}

		/// <summary>
		/// Edits the specified value using the editor style indicated by GetEditStyle.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Four value types are handled. PSEAtom and PSEAtomData open the dialog in single
			// mode; AtomListMembers and AtomListData open it in list mode. For any other value
			// nothing is set on the form, and the value is returned unchanged.
			FormPeriodicTable form = new FormPeriodicTable();
			PSEAtomData.PSEAtom pseatom=null;
			PSEAtomData pseatomdata=null;

			if (value == null)
			{	// value is null when the property is a sub-property
				PropertyBag.PropertySpecDescriptor pdesc = PropertyUtils.GetDescriptor(context);
				// Reads the current value through the descriptor, from the wrapped base object.
				value = pdesc.GetValue(pdesc.Item.BaseObject);
			}

			AtomListData.AtomListMembers atomlistdata=null;
			AtomListData atomlist=null;
			if(value is PSEAtomData.PSEAtom)
			{
				pseatom= (PSEAtomData.PSEAtom)value;
				form.SelectedAtoms = new string[] {pseatom.AtomSymbol};
				form.IsAtomList = false;
			}
			else if(value is PSEAtomData)
			{
				pseatomdata = (PSEAtomData)value;
				form.SelectedAtoms = new string[] {pseatomdata.Atom.AtomSymbol};
				form.IsAtomList = false;
			}
			else if(value is AtomListData.AtomListMembers)
			{
				//Liste
				atomlistdata = (AtomListData.AtomListMembers)value;
				ArrayList selected = new ArrayList();
				foreach (int member in atomlistdata.Members)
				{
					selected.Add(PSE.GetAtomSymbol(member));
				}
				form.IsAtomList = true;
				form.SelectedAtoms = (string[])selected.ToArray(typeof(string));
			}
			else if(value is AtomListData)
			{
				atomlist = (AtomListData)value;
				ArrayList selected = new ArrayList();
				foreach (int member in atomlist.Members.Members)
				{
					selected.Add(PSE.GetAtomSymbol(member));
				}
				form.IsAtomList = true;
				form.SelectedAtoms = (string[])selected.ToArray(typeof(string));
			}

			if (form.ShowDialog() == DialogResult.OK)
			{
				if (!form.IsAtomList)
				{
					// In single mode only the first selected symbol is used.
					int psei = PSE.GetPSEIndex(form.SelectedAtoms[0]);
					// A PSEAtomData is changed in place and the same instance is returned. A
					// PSEAtom is replaced by a new instance that carries only the index, so no
					// other field of the old atom is kept.
					if (pseatomdata != null)
					{
						pseatomdata.Atom.PSEIndex = psei;
						return pseatomdata;
					}
					else if (pseatom != null)
					{
						pseatom = new PSEAtomData.PSEAtom();
						pseatom.PSEIndex = psei;
						return pseatom;
					}
				}
				else
				{
					//Liste
					if (atomlist != null)
					{
						// The AtomListData keeps its identity and only its Members are replaced. A
						// bare AtomListMembers value is instead returned as a new instance.
						ArrayList l = new ArrayList();
						string[] selected = form.SelectedAtoms;
						foreach (string s in selected)
						{
							l.Add(PSE.GetPSEIndex(s));
						}
						atomlist.Members = new AtomListData.AtomListMembers((int[])l.ToArray(typeof(int)));
						return atomlist;
					}
					else if (atomlistdata != null)
					{
						ArrayList l = new ArrayList();
						string[] selected = form.SelectedAtoms;
						foreach (string s in selected)
						{
							l.Add(PSE.GetPSEIndex(s));
						}
						atomlistdata = new AtomListData.AtomListMembers((int[])l.ToArray(typeof(int)));
						return atomlistdata;
					}
				}
			}

			// After Cancel, or when no branch matched, the value is returned as read, including
			// one fetched above for a sub-property.
			return value;
		}

	}
}
