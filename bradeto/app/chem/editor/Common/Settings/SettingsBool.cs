namespace bradeto.app.chem.editor.Common.Settings
{
    /// <summary>
    /// A yes/no setting that can be left to the edition: Default is resolved when the
    /// setting is read (e.g. AppSettings.SilentTemplateSelect: True for AccordDraw, else False).
    /// </summary>
    public enum SettingsBool
    {
        False,
        True,
        /// <summary>
        /// Resolved when the setting is read, to True or False by edition.
        /// </summary>
        Default
    }
}
