/*
 * Represents a data SGroup holding containment bond IDs, a field description, display information
 * and a data string. Public access is read-only except for the placement type, while internal
 * fields let code in the same assembly fill them in. Defaults are empty strings, zero counts,
 * Attached, Absolute and a space tag character. Clone copies the containment bonds, display
 * information and field description through their own Clone methods.
 */
using System;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
	public class DataSGroup : SGroup, ICloneable
	{
		/// <summary>
		/// Containment bond IDs, read by index through GetContainmentBond.
		/// </summary>
		internal IntCollection cbonds;
		internal DataSGroupFieldDescription dataSGroupFieldDesc;
		internal DataSGroupDisplayInformation dataSGroupDisplayInfo;
		internal string sGroupData;

		internal DataSGroup()
		{
			cbonds = new IntCollection();
			dataSGroupDisplayInfo = new DataSGroupDisplayInformation();
			dataSGroupFieldDesc = new DataSGroupFieldDescription();
			
			// Starts as an empty string rather than null, like the field description strings.
			sGroupData = "";
		}

		public int ContainmentBondCount
		{
			get {return cbonds.Count;}
		}

		public int GetContainmentBond(int index)
		{
			return cbonds[index];
		}

		public DataSGroupFieldDescription DataSGroupFieldDesc
		{
			get {return dataSGroupFieldDesc;}
		}

		public DataSGroupDisplayInformation DataSGroupDisplayInfo
		{
			get {return dataSGroupDisplayInfo;}
		}

		public string SGroupData
		{
			get {return sGroupData;}
		}
		
		public override object Clone()
		{
			DataSGroup ret;
			ret = (DataSGroup) base.Clone();
			// Both nested objects get fresh instances, so changing the copy's display information
			// or field description leaves this group's unchanged.
			ret.cbonds = (IntCollection) cbonds.Clone();
			ret.dataSGroupDisplayInfo = (DataSGroupDisplayInformation) dataSGroupDisplayInfo.Clone();
			ret.dataSGroupFieldDesc = (DataSGroupFieldDescription) dataSGroupFieldDesc.Clone();
			ret.sGroupData = sGroupData;
			return ret;
		}

		/// <summary>
		/// Describes the data field as five strings (name, type, info, query type and query
		/// operator) that start empty and are publicly read-only.
		/// </summary>
		public class DataSGroupFieldDescription : ICloneable
		{			
			internal string fieldName;
			internal string fieldType;
			internal string fieldInfo;
			internal string queryType;
			internal string queryOperator;

			public DataSGroupFieldDescription()
			{
				fieldName = "";
				fieldType = "";
				fieldInfo = "";
				queryType = "";
				queryOperator = "";
			}

			public string FieldName
			{
				get {return fieldName;}
			}

			public string FieldType
			{
				get {return fieldType;}
			}

			public string FieldInfo
			{
				get {return fieldInfo;}
			}

			public string QueryType
			{
				get {return queryType;}
			}

			public string QueryOperator
			{
				get {return queryOperator;}
			}

			/// <summary>
			/// Builds a new description and copies all five strings; strings are immutable, so
			/// sharing them is enough.
			/// </summary>
			public virtual object Clone()
			{
				DataSGroupFieldDescription ret;
				ret = new DataSGroupFieldDescription();
				ret.fieldInfo = fieldInfo;
				ret.fieldName = fieldName;
				ret.fieldType = fieldType;
				ret.queryOperator = queryOperator;
				ret.queryType = queryType;
				return ret;
			}
		}

		public class DataSGroupDisplayInformation : ICloneable
		{			
			public enum DataDisplayTypes
			{
				Attached,
				Detached
			}

			public enum PlacementTypes
			{
				Absolute,
				Relative
			}

			internal Point pos;
			internal DataDisplayTypes dataDisplayType;
			internal PlacementTypes placementType;
			internal bool displayUnits;
			internal int numberOfCharacters;
			internal char tagCharacter;
			internal int daspPos;

			public DataSGroupDisplayInformation()
			{
				daspPos = 0;
				dataDisplayType = DataDisplayTypes.Attached;
				displayUnits = false;
				numberOfCharacters = 0;
				placementType = PlacementTypes.Absolute;
				pos = new Point();
				// The tag character starts as a space rather than the default char.
				tagCharacter = ' ';
			}

			public Point Position
			{
				get {return pos;}
			}

			public DataDisplayTypes DataDisplayType
			{
				get {return dataDisplayType;}
			}

			public PlacementTypes PlacementType
			{
				get {return placementType;}
				set {placementType = value;}
			}

			public bool DisplayUnits
			{
				get {return displayUnits;}
			}

			public int NumberOfCharactersToDisplay
			{
				get {return numberOfCharacters;}
			}

			public char TagCharacter
			{
				get {return tagCharacter;}
			}

			public int DASPPos
			{
				get {return daspPos;}
			}

			/// <summary>
			/// Copies all seven fields into a new instance.
			/// </summary>
			public virtual object Clone()
			{
				DataSGroupDisplayInformation ret;
				ret = new DataSGroupDisplayInformation();
				ret.daspPos = daspPos;
				ret.dataDisplayType = dataDisplayType;
				ret.displayUnits = displayUnits;
				ret.numberOfCharacters = numberOfCharacters;
				ret.placementType = placementType;
				ret.pos = pos;
				ret.tagCharacter = tagCharacter;
				return ret;
			}
		}
	}
}
