/*
 * Adds no members to ToolData and serves as the mapping tool's own type.
 */
namespace bradeto.Lib.Controls.ChemEdit.Tools.MappingTool {
    public class MappingToolData : ToolData {
    }
}
