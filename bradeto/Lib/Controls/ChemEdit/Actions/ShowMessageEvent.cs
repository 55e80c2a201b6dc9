namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Asks the user interface to show a message an action gives.
	/// </summary>
	public delegate void ShowMessageEvent(object Sender, string Message);
}
