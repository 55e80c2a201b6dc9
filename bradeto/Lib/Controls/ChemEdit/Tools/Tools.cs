/*
 * Defines the kinds of tool events and the set of editor tools as plain enums with implicit
 * values.
 */
namespace bradeto.Lib.Controls.ChemEdit.Tools
{
    /// <summary>
    /// Unspecified comes first, so it has value 0 and is what an unset field of this type holds.
    /// </summary>
    public enum ToolEventTypes { Unspecified, TemplateAdded, DoubleClick, MouseUp, PSESelector, Cancelled }

    /// <summary>
    /// Members are numbered by position from SelectTool at 0, so inserting one shifts every later
    /// value.
    /// </summary>
    public enum Tools
    {
        SelectTool,
        SelectMoleculeTool,
        RubberTool,
        AtomTool,
        BondTool,
        BondTopologyTool,
        ChainTool,
        BracketTool,
        PlusTool,
        ArrowTool,
        MappingTool,
        TextTool,
        TemplateTool,
        HotSpotTool,
        HotSpotChangeTool,
        ChargeIncreaseTool,
        ChargeDecreaseTool,
        AtomTypingTool,
        MetalBondTool
    }
}
