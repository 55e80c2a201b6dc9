namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Raised when the embedded (OLE) editor hands its sketch back to the container
	/// (MainForm.OnUpdateContainer): Data is what MainForm.GetInternalData() gives.
	/// </summary>
	public delegate void UpdateContainerEvent(object Sender, string Data);
}
