using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;


namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	/// <summary>
	/// An abstract base class for all <see cref="SelectTool"/> tool states. 
	/// </summary>
	internal abstract class AbstractSelectToolState : AbstractToolState 
	{
		/// <summary>
		/// Create an instance of a <see cref="AbstractToolState"/>.
		/// </summary>
		/// <param name="selectTool">The select</param>
		protected AbstractSelectToolState(SelectTool selectTool) : base (selectTool) {}

		/// <summary>
		/// The select tool instance.
		/// </summary>
		protected SelectTool SelectTool 
		{
			// Uses as, so this returns null instead of throwing when the parent is not a
			// SelectTool.
			get {return ParentTool as SelectTool;}
		}
	}
}
