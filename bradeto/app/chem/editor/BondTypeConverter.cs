using System;
using System.ComponentModel;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Converts bond type values to and from localized strings
	/// </summary>
	public class BondTypeConverter : LocalizedEnumConverter
	{
		/// <summary>
		/// Only BondTypes values go through the bond translator; any other enum uses the base
		/// conversion.
		/// </summary>
		protected override string Translate(object Value)
		{
			if (Value.GetType() == typeof(BondTypes)) {
				return BondTypeTranslator.Translate(Value.ToString());
			} else {
				return base.Translate(Value);
			}
		}
	}
}
