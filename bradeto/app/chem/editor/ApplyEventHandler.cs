namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Handles the Apply of the <see cref="SettingsDlg"/>: the sender is the dialog, whose
	/// <see cref="SettingsDlg.Settings"/> hold the settings to take over.
	/// </summary>
	public delegate void ApplyEventHandler(object sender, ApplyEventArgs e);
}
