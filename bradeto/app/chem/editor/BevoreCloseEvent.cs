using System;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Raised before the embedded (OLE) editor closes (MainForm.OnBeforeClose).
	/// </summary>
	public delegate void BevoreCloseEvent(object Sender, EventArgs e);
}
