namespace bradeto.Lib.Controls.ChemEdit.Tools.AtomTypingTool
{
    /// <summary>
    /// Describes the AtomTypingEnded events.
    /// </summary>
    internal delegate void AtomTypingEndedEventHandler(object sender, AtomTypingEndedEventArgs e);
}
