/*
 * Holds the bond tool's settings: the atom data and bond data used as defaults for newly created
 * atoms and bonds, and the standard bond length in points. The two data objects appear in the
 * property grid as expandable entries. Every setter stores the value as given, with no copy and no
 * change event.
 */
using System.ComponentModel;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool
	{
	[DefaultProperty("StandardBondData")]
	public class BondToolData : ToolData
		{
		private AbstractAtomBaseData standardAtomData=new PSEAtomData();
		private BondData standardBondData=new BondData();
		/// <summary>
		/// The initial value of 22.5 matches the DefaultValue attribute. The setter itself assigns
		/// any value without checking it.
		/// </summary>
		private float standardBondLength=22.5f;

		public BondToolData()
			{
			}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Tool data")]
		[Description("The data to use for newly created atoms.")]
		public AbstractAtomBaseData StandardAtomData
			{
			get
				{
				return standardAtomData;
				}
			// Only the reference is stored, so later changes to the passed object show up here
			// too.
			set
				{
				standardAtomData=value;
				}
			}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Tool data")]
		[Description("The data to use for newly created bonds.")]
		public BondData StandardBondData
			{
			get
				{
				return standardBondData;
				}
			set
				{
				standardBondData=value;
				}
			}

		[TypeConverter(typeof(FixedSingleConverter))]
		[RangeCheck(Min=2d,Max=600d)]
		[Category("Tool data")]
		[DefaultValue(22.5f)]
		[Description("The standard bond length in point.")]
		public float StandardBondLength
			{
			get
				{
				return standardBondLength;
				}
			set
				{
				standardBondLength=value;
				}
			}
		}
	}
