using bradeto.Lib.Controls.ChemEdit;
using bradeto.app.chem.editor.Files;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Reads a chemistry file the editor cannot read itself (the Accord formats).
	/// </summary>
	/// <param name="File">The file and its format, as chosen in the open dialog; the handler may correct the format.</param>
	/// <param name="ChemData">The chemistry read, in <paramref name="ResultFormat"/>.</param>
	/// <param name="ResultFormat">The format of <paramref name="ChemData"/>.</param>
	/// <returns>true if the handler has read the file, false if the file is left to the editor.</returns>
	public delegate bool ImportUnknownFileEvent(FileFormatInfo File, out string ChemData, out ImportableFormats ResultFormat);
}
