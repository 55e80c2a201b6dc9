/*
 * Groups three editable defaults, an atom data object, a bond data object and a bond length, under
 * one property-grid category, with StandardBondData as the property a grid selects first.
 */
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Classes.Chem;

namespace bradeto.Lib.Controls.ChemEdit.Tools.ChainTool
{
	/// <summary>
	/// Fasst die Variablen für das ChainToolStuff zusammen.
	/// </summary>
	[DefaultPropertyAttribute ("StandardBondData")]
	public class ChainToolData : ToolData
	{
		#region Local Variables
		/// <summary>
		/// Starts as a PSEAtomData although the property is typed as AbstractAtomBaseData, so the
		/// setter can swap in any other atom kind.
		/// </summary>
		private AbstractAtomBaseData standardAtomData = new PSEAtomData();
		private BondData standardBondData = new BondData();
		/// <summary>
		/// Must stay equal to the DefaultValue on StandardBondLength, or the grid will show the
		/// untouched value as changed.
		/// </summary>
		private float standardBondLength = 22.5F;
		#endregion

		#region Constructors
		public ChainToolData() 
		{
		}
		#endregion 

		#region Properties
		[Description("The data to use for newly created atoms.")]
		[Category ("Tool data")]
		[TypeConverter (typeof (ExpandableObjectConverter))]
		public AbstractAtomBaseData StandardAtomData 
		{
			get { return standardAtomData; }
			// Stores the reference as given, with no null check and no change event; the grid
			// edits the nested object in place through ExpandableObjectConverter.
			set { standardAtomData = value; }
		}

		[Description("The data to use for newly created bonds.")]
		[Category ("Tool data")]
		[TypeConverter (typeof (ExpandableObjectConverter))]
		public BondData StandardBondData 
		{
			get { return standardBondData; }
			set { standardBondData = value; }
		}

		[Description("The standard bond length in point.")]
		[Category ("Tool data")]
		[TypeConverter (typeof (FixedSingleConverter))]
		[DefaultValue (22.5F)]
		public float StandardBondLength 
		{
			get { return standardBondLength; }
			set { standardBondLength = value; }
		}

		#endregion
	}
}
