using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BracketTool
{
	/// <summary>
	/// Data for the bracket tool.
	/// </summary>
	[DefaultProperty("StandardBracketData")]
	public class BracketToolData : ToolData
	{
		#region fields
		/// <summary>
		/// Newly created brackets take their settings from this instance. The setter stores the
		/// given reference, so the caller and the tool share one object.
		/// </summary>
		private AbstractBracketData standardBracketData = new StandardBracketData();
		/// <summary>
		/// Keep this equal to the DefaultValue on StructureDistance. The property grid compares
		/// against it to show the value as changed and to reset it.
		/// </summary>
		private float structureDistance = 10.0f;
		#endregion

		#region constructor/destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="BracketToolData"/> class.
		/// </summary>
		public BracketToolData()
		{
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the bracket data to use for newly created brackets.
		/// </summary>
		/// <value>The bracket data to use for newly created brackets.</value>
		[TypeConverter (typeof (ExpandableObjectConverter))]
		[Category ("Tool data")]
		[Description ("The bracket data to use for newly created brackets.")]
		public AbstractBracketData StandardBracketData
		{
			get { return standardBracketData; }
			set { standardBracketData = value; }
		}

		/// <summary>
		/// Gets or sets the distance the bracket is to keep to a structure.
		/// </summary>
		/// <value>The distance the bracket is to keep to a structure.</value>
		[DefaultValue (10.0f)]
		[Description ("The distance the bracket is to keep to a structure.")]
		[Category ("Tool data")]
		public float StructureDistance
		{
			get { return structureDistance; }
			set { structureDistance = value; }
		}
		#endregion
	}
}
