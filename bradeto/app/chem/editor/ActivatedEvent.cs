using System;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Raised when the editor window is activated (MainForm.OnWindowActivated).
	/// </summary>
	public delegate void ActivatedEvent(object Sender, EventArgs e);
}
