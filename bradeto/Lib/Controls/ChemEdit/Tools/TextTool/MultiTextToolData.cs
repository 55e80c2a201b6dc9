using System.ComponentModel;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TextTool
{
	/// <summary>
	/// Class holding the tool data of the text tool.
	/// </summary>
	[DefaultProperty("StandardTextData")]
	public class MultiTextToolData : ToolData 
	{
		/// <summary>
		/// Created once and exposed without a setter, so property grid edits change this instance
		/// in place; the converter shows its sub-properties.
		/// </summary>
		private MultiTextData standardTextData = new MultiTextData();
		
		/// <summary>
		/// Cerate an instance of a <see cref="MultiTextToolData"/>.
		/// </summary>
		public MultiTextToolData()
		{
		}
		
		/// <summary>
		/// The standard text data of the text tool.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The standard text data")]
		[Category("Tool data")]
		public MultiTextData StandardTextData 
		{
			get  {return standardTextData;}
		}
	}
}
