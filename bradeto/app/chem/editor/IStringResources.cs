namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Marks the application window as the owner of the application's texts (StringResources).
	/// No caller asks anything of it through this interface.
	/// </summary>
	public interface IStringResources
	{
	}
}
