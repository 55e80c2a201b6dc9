using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.ArrowTool;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Classes.Windows;

namespace bradeto.Lib.Controls.ChemEdit.Tools.ArrowTool
{
	/// <summary>
	/// Data for tools of type ArrowTool
	/// </summary>
	[DefaultProperty("ArrowLength")]
	public class ArrowToolData : ToolData
	{
		#region Constructors

		#region ArrowToolData

		/// <summary>
		/// constructor of ArrowToolData
		/// </summary>
		public ArrowToolData() : base() 
		{
		}
		#endregion

		#endregion
		
		#region Members

		#region ArrowLength

		/// <summary>
		/// Must stay equal to DefaultValue(60F) so the property grid treats 60 as unchanged.
		/// RangeCheck declares 8 to 600, but the setter stores any value it is given.
		/// </summary>
		private float arrowLength = 60;
		///<summary>
		///The length of newly created arrows
		///</summary>
		[Category("Tool data"),
		 Description("The length of newly created arrows"),
		 DefaultValue(60F),
		 TypeConverter(typeof(FixedSingleConverter)),
		 RangeCheck(Min=8, Max=600)]
		public float ArrowLength
		{
			get { return arrowLength; }
			set { arrowLength = value; }
		}
		#endregion
	
		#endregion
	}
}
