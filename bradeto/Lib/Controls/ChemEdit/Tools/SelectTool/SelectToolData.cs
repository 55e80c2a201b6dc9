namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
  /// <summary>
  /// Description of the SelectToolData class, a SelectToolData ToolSpecifics child object.
  /// </summary>
  public class SelectToolData : ToolData
  {
    /// <summary>
    /// Adds no settings of its own beyond those of ToolData.
    /// </summary>
    public SelectToolData()
    {
    }
  }
}
