namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Marks the application window as the one that refers the property grid to its help
	/// (MainForm: PropertyUtils.HelpNamespace, PropertyUtils.HelpRequested).
	/// No caller asks anything of it through this interface.
	/// </summary>
	public interface IAppPropertyHelpReferences
	{
	}
}
