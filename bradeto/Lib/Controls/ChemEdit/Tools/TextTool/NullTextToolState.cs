namespace bradeto.Lib.Controls.ChemEdit.Tools.TextTool
{
    /// <summary>
    /// The text tool's state while it does nothing: it belongs to no tool and reacts to nothing.
    /// </summary>
    internal class NullTextToolState : AbstractTextToolState
    {
        /// <summary>
        /// With no tool, TextTool is null, so EndEditing returns at once.
        /// </summary>
        public NullTextToolState() : base(null) {}
    }
}
