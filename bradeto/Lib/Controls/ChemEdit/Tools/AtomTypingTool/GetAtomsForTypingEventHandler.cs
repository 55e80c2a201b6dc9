namespace bradeto.Lib.Controls.ChemEdit.Tools.AtomTypingTool
{
    /// <summary>
    /// Describes the GetAtomsForTyping events.
    /// </summary>
    internal delegate void GetAtomsForTypingEventHandler(object sender, GetAtomsForTypingEventArgs e);
}
