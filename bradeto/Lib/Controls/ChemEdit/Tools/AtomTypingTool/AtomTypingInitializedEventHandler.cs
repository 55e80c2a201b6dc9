using System;

namespace bradeto.Lib.Controls.ChemEdit.Tools.AtomTypingTool
{
    /// <summary>
    /// Describes the AtomTypingInitialized events.
    /// </summary>
    internal delegate void AtomTypingInitializedEventHandler(object sender, EventArgs e);
}
