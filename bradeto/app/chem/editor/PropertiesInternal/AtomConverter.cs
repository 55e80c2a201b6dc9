/*
 * Property-grid converters for atom data. AtomConverter rebuilds an atom object after a
 * sub-property edit by picking the concrete data class from the "AtomType" entry and copying every
 * other matching writable property onto it by reflection. PSEAtomConverter, AtomListConverter and
 * AtomListMemberConverter turn element symbols, bracketed atom lists and comma-separated member
 * lists into text and back, using PSE for symbol and index lookups. Text that cannot be converted
 * is replaced by the property's default value taken from its PropertyBag descriptor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Specialized;
using System.Globalization;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor.PropertiesInternal
{
	/// <summary>
	/// Thrown by parseAtomList for malformed text; AtomListConverter.ConvertFrom catches every
	/// exception, so it does not leave the converter.
	/// </summary>
	internal class ParseException: ApplicationException
	{
		public ParseException() {
		}
	}
	
	internal class AtomConverter : LocalizedExpandableObjectConverter
	{
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// The dictionary must hold an "AtomType" entry of type AtomTypes, or the unboxing cast
			// throws; values not listed in the switch produce PSEAtomData.
			AtomTypes atomType = (AtomTypes)propertyValues["AtomType"];
			AbstractAtomBaseData atomData = null;
			switch(atomType) {
				case AtomTypes.AtomList:
					atomData = new AtomListData();
					break;
				case AtomTypes.NonPSEAtom:
					atomData = new NonPSEAtomData();
					break;
				case AtomTypes.QueryAtom:
					atomData = new QueryAtomData();
					break;
				case AtomTypes.RGroup:
					atomData = new RGroupAtomData();
					break;
				case AtomTypes.LonePair:
					atomData = new LonePairAtomData();
					break;
				case AtomTypes.StarAtom:
					atomData = new StarAtomData();
					break;
				default: //case AtomData.AtomTypes.PSE
					atomData = new PSEAtomData();
					break;
			}

			Type currentType = atomData.GetType();

			// First set all properties with the current type
			foreach (string key in propertyValues.Keys) {
				PropertyInfo propInfo = currentType.GetProperty(key);
				if ((propInfo != null) && (propInfo.CanWrite)) {
					propInfo.SetValue(atomData, propertyValues[key], null);
				}
			}

			return atomData;
		}
	}

	// converters for the single properties of atom data types
	// Translate type <-> string here
	
	internal class PSEAtomConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			PSEAtomData.PSEAtom atom = (PSEAtomData.PSEAtom)value;
			return atom.AtomSymbol;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string symbol = (string)value;
			// An index of 0 means the symbol is unknown; the edit is then replaced by the
			// property's default value instead of raising an error.
			int atomType = PSE.GetPSEIndex(symbol);
			if (atomType != 0) {
				return new PSEAtomData.PSEAtom(atomType);
			} else {					
				PropertyBag.PropertySpecDescriptor desc = PropertyUtils.GetDescriptor(context);
				return desc.Item.DefaultValue;
			}
		}
	}

	/// <summary>
	/// Inherits AtomConverter's CreateInstance and adds only the conversion between the list and
	/// its text form.
	/// </summary>
	internal class AtomListConverter : AtomConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// converts to string and converting back to AtomListData
			return true;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			AtomListData atomList = null;
			try {
				// A value that is not AtomListData makes the cast throw, and the base converter
				// handles it instead.
				atomList = (AtomListData)value;
			}
			catch {
				return base.ConvertTo(context, culture, value, destinationType);
			}

			ArrayList pseSymbols = new ArrayList();
			foreach (int pse in atomList.Members.Members) {
				pseSymbols.Add(PSE.GetAtomSymbol(pse));
			}
			string[] pseSymbolsStr = (string[])pseSymbols.ToArray(typeof(string));
			// Members with symbols C and N become "[C,N]" for a normal list and "NOT[C,N]" for a
			// NotList.
			string prefix = (atomList.AtomListType == bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomListTypes.NotList) ? "NOT" : "";
			return prefix + "[" + String.Join(",", pseSymbolsStr) + "]";
		}

		/// <summary>
		/// Accepts "[A,B]" or "NOT[A,B]" with NOT in any case; text shorter than 3 characters, or
		/// shorter than 6 for the NOT form, throws. Characters are collected one at a time into a
		/// symbol until ',' or ']'; an empty symbol, as in "[C,,N]" or "[C,]", or a missing ']'
		/// throws ParseException, and anything after the first ']' is ignored. Symbols are not
		/// trimmed, and those for which PSE returns no positive index are dropped instead of
		/// rejected, so the resulting member list can be empty.
		/// </summary>
		private AtomListData parseAtomList(string s)
		{
			AtomListData result = new AtomListData();

			if (s.Length < 3) {
				throw new ParseException();
			}
			if (s[0] == '[') {
				result.AtomListType = AtomListTypes.NormalList;
				s = s.Substring(1);
			} else if (s.Length >= 6 && s.Substring(0, 4).ToUpper() == "NOT[") {
				result.AtomListType = AtomListTypes.NotList;
				s = s.Substring(4);
			} else {
				throw new ParseException();
			}
			string currSymbol = "";
			StringCollection symbols = new StringCollection();
			while (s.Length > 0) {
				if (s[0] == ']') {
					if (currSymbol.Length == 0) {
						throw new ParseException();
					}
					symbols.Add(currSymbol);
					ArrayList pseIDs = new ArrayList();
					foreach (string symbol in symbols) {
						int pseID = PSE.GetPSEIndex(symbol);
						if (pseID > 0) {
							pseIDs.Add(pseID);
						}
					}
					int[] pseIDsArray = new int[pseIDs.Count];
					pseIDs.CopyTo(pseIDsArray);
					result.Members = new AtomListData.AtomListMembers(pseIDsArray);
					return result;
				}
				if (s[0] == ',') {
					if (currSymbol.Length == 0) {
						throw new ParseException();
					}
					symbols.Add(currSymbol);
					currSymbol = "";
				} else {
					currSymbol += s[0];
				}
				s = s.Substring(1);
			}
			throw new ParseException(); // not terminated
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			try {
				string atomListStr = (string)value;
				AtomListData atomListData = parseAtomList(atomListStr);
				return atomListData;
			}
			catch {
				// Any failure, whether a non-string value or a ParseException, returns the
				// property's default value instead.
				PropertyBag.PropertySpecDescriptor desc = PropertyUtils.GetDescriptor(context);
				return desc.Item.DefaultValue;
			}
		}
	}

	internal class AtomListMemberConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// converts to string and converting back to AtomListData.AtomListMember
			return true;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// source type is AtomListData.AtomListMembers
			
			AtomListData.AtomListMembers atomList = (AtomListData.AtomListMembers)value;
			ArrayList pseSymbols = new ArrayList();
			foreach (int pse in atomList.Members) {
				pseSymbols.Add(PSE.GetAtomSymbol(pse));
			}
			string[] pseSymbolsStr = (string[])pseSymbols.ToArray(typeof(string));
			return String.Join(",", pseSymbolsStr);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Blank input, or any symbol whose index is 0, rejects the whole edit and returns the
			// default value. Each piece is trimmed, so spaces after commas are accepted here, and
			// only an index of exactly 0 counts as invalid, unlike the positive-index check in
			// parseAtomList.
			bool error = false; //if true, return defaultvalue
			ArrayList membersList = new ArrayList();
			string val = (string)value;
			if (val.Trim() == "") { 
				error = true; 
			}
			string[] symbols = val.Split(new char[]{','}); 
			foreach (string symbol in symbols) {
				int pseID = PSE.GetPSEIndex(symbol.Trim());
				if (pseID == 0) {
					error = true;
					break;
				}
				membersList.Add(pseID);
			}			
			if (!error) {
				// ToArray(typeof(int)) works because the list holds only boxed ints.
				return new AtomListData.AtomListMembers((int[])membersList.ToArray(typeof(int)));
			} else {
				PropertyBag.PropertySpecDescriptor desc = PropertyUtils.GetDescriptor(context);
				return desc.Item.DefaultValue;
			}
		}
	}
}
