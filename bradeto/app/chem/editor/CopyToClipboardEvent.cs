namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Raised instead of the editor's own copy when a host takes over the clipboard
	/// (MainForm.OnCopy): Data is what MainForm.GetCopyData() gives.
	/// </summary>
	public delegate void CopyToClipboardEvent(object Sender, string Data);
}
