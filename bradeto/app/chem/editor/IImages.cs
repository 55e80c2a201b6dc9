namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Marks the application window as the owner of the application's images (the action images).
	/// No caller asks anything of it through this interface.
	/// </summary>
	public interface IImages
	{
	}
}
