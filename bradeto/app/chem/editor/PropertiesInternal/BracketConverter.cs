/*
 * Rebuilds bracket data after a property-grid edit. CreateInstance chooses the concrete bracket
 * class from the "BracketType" entry and sets the StandardBracketType or
 * StandardConnectableBracketType subtype for the kinds that share a class. It then places the four
 * corners and copies every other writable property of the same name from the dictionary by
 * reflection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor.PropertiesInternal
{
	internal class BracketConverter : LocalizedExpandableObjectConverter
	{
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			AbstractBracketData bracketData = null;
			
			// The "BracketType" entry must be present and of type BracketTypes, or the cast
			// throws; values not listed fall to a plain StandardBracketData with whatever subtype
			// it starts with.
			BracketTypes bracketType = (BracketTypes)propertyValues["BracketType"];
			switch(bracketType) {
				case BracketTypes.SRU:
					bracketData = new SRUBracketData();
					break;

				case BracketTypes.Component:
					bracketData = new ComponentBracketData();
					break;
					
				case BracketTypes.Copolymer:
					bracketData = new CopolymerBracketData();
					break;
					
				case BracketTypes.Multiple:
					bracketData = new MultipleBracketData();
					break;

				case BracketTypes.Anypolymer:
					// Anypolymer, Crosslink, Graft and Modification share
					// StandardConnectableBracketData and differ only in this subtype; Monomer,
					// Mer, Mixture, Formulation and Generic likewise share StandardBracketData.
					StandardConnectableBracketData scBracket = new StandardConnectableBracketData();
					scBracket.StandardConnectableBracketType = StandardConnectableBracketTypes.Anypolymer;
					bracketData = scBracket;
					break;

				case BracketTypes.Crosslink:
					StandardConnectableBracketData connBracket1 = new StandardConnectableBracketData();
					connBracket1.StandardConnectableBracketType = StandardConnectableBracketTypes.Crosslink;
					bracketData = connBracket1;
					break;

				case BracketTypes.Graft:
					StandardConnectableBracketData connBracket2 = new StandardConnectableBracketData();
					connBracket2.StandardConnectableBracketType = StandardConnectableBracketTypes.Graft;
					bracketData = connBracket2;
					break;

				case BracketTypes.Modification:
					StandardConnectableBracketData connBracket3 = new StandardConnectableBracketData();
					connBracket3.StandardConnectableBracketType = StandardConnectableBracketTypes.Modification;
					bracketData = connBracket3;
					break;

				case BracketTypes.Monomer:
					StandardBracketData stdBracket3 = new StandardBracketData();
					stdBracket3.StandardBracketType = StandardBracketTypes.Monomer;
					bracketData = stdBracket3;
					break;

				case BracketTypes.Mer:
					StandardBracketData stdBracket4 = new StandardBracketData();
					stdBracket4.StandardBracketType = StandardBracketTypes.Mer;
					bracketData = stdBracket4;
					break;

				case BracketTypes.Mixture:
					StandardBracketData stdBracket1 = new StandardBracketData();
					stdBracket1.StandardBracketType = StandardBracketTypes.Mixture;
					bracketData = stdBracket1;
					break;

				case BracketTypes.Formulation:
					StandardBracketData stdBracket2 = new StandardBracketData();
					stdBracket2.StandardBracketType = StandardBracketTypes.Formulation;
					bracketData = stdBracket2;
					break;

				case BracketTypes.Generic:
					StandardBracketData stdBracket0 = new StandardBracketData();
					stdBracket0.StandardBracketType = StandardBracketTypes.Generic;
					bracketData = stdBracket0;
					break;

				default:
					bracketData = new StandardBracketData();
					break;
			}

			Type currentType = bracketData.GetType();

			// Missing corner entries become (0,0) through GetPoint; note that SetBracketPositions
			// takes the left corners first: top-left, bottom-left, top-right, bottom-right.
			PointF topLeft = GetPoint(propertyValues, "TopLeft");
			PointF topRight = GetPoint(propertyValues, "TopRight");
			PointF bottomLeft = GetPoint(propertyValues, "BottomLeft");
			PointF bottomRight = GetPoint(propertyValues, "BottomRight");
			bracketData.SetBracketPositions(topLeft, bottomLeft, topRight, bottomRight);

			// First set all properties with the current type
			foreach (string key in propertyValues.Keys) {
				// The subtype keys are skipped so the old subtype still in the dictionary does not
				// overwrite the one chosen in the switch; otherwise changing BracketType from
				// Mixture to Generic would leave the subtype at Mixture.
				if ((key == "StandardBracketType") || (key == "StandardConnectableBracketType")) {
					continue;
				}

				PropertyInfo propInfo = currentType.GetProperty(key);
				if ((propInfo != null) && (propInfo.CanWrite)) {
					propInfo.SetValue(bracketData, propertyValues[key], null);
				}
			}

			return bracketData;
		}

		private PointF GetPoint(IDictionary propertyValues, string key)
		{
			// A key that is present with a null or non-PointF value makes the unboxing cast throw.
			if (propertyValues.Contains(key)) {
				return (PointF)propertyValues[key];
			}
			return default(PointF);
		}

	}
}
