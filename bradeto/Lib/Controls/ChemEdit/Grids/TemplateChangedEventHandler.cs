using System;

namespace bradeto.Lib.Controls.ChemEdit.Grids
{
	/// <summary>
	/// Handles the TemplateChanged event of a <see cref="TemplateGrid"/>.
	/// </summary>
	public delegate void TemplateChangedEventHandler(object sender, EventArgs e);
}
