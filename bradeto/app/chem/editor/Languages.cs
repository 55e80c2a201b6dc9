namespace bradeto.app.chem.editor
{
    /// <summary>
    /// The languages of the user interface: the names are the two-letter ISO codes of the
    /// UI culture, the help files (drataTix.&lt;language&gt;.chm) and the template folders.
    /// </summary>
    public enum Languages
    {
        /// <summary>
        /// Renaming a member changes the culture, help file and template folder used.
        /// </summary>
        en,
        de,
        fr
    }
}
