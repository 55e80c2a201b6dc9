namespace bradeto.app.chem.editor
{
    /// <summary>
    /// The side of the main window the property panel is docked at.
    /// </summary>
    public enum LeftRight
    {
        Left,
        Right
    }
}
