using System;

using bradeto.app.chem.editor.Files;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// The application's access to the Accord SDK (AccordDraw edition only). The class behind it,
	/// bradeto.app.chem.editor.Accord, is loaded by AccordFactory.Create; it takes the licence
	/// string in its constructor. The methods give false on failure; LastError() then tells why.
	/// </summary>
	public interface IAccordInterface
	{
		/// <summary>
		/// True if the SDK was loaded and initialized.
		/// </summary>
		bool OK();

		/// <summary>
		/// The text of the last error, empty if there was none; reading it clears it.
		/// </summary>
		string LastError();

		/// <summary>
		/// Checks the licence of a product. StatusCode: 0 unknown error, 1 no licence to check,
		/// 2 licence missing, 3 valid but expiring within WarningDays (ExpireDaysCount days left),
		/// 4 expired.
		/// </summary>
		bool CheckLicense(string ProductCode, string ProductName, string LicenceName, int WarningDays,
			out int ExpireDaysCount, out int StatusCode);

		/// <summary>
		/// Opens the SDK session the other calls work in.
		/// </summary>
		bool OpenSession();

		/// <summary>
		/// Reads a file of the given format (or of the format the SDK detects, if DetectType)
		/// as Accord XML chemistry; StreamType is the format the file was read as.
		/// </summary>
		bool ImportAsAccordXmlChemistry(string FileName, FileTypes Format, bool DetectType,
			out string XmlChemistry, out bool IsText, out FileTypes StreamType);

		/// <summary>
		/// Writes Accord XML chemistry into a file of the given format.
		/// </summary>
		bool ExportFromAccordXmlChemistry(string FileName, FileTypes Format, string XmlChemistry);

		/// <summary>
		/// Converts clipboard data of the named clipboard format to Accord XML chemistry.
		/// </summary>
		bool ConvertToAccordXmlChemistry(byte[] Data, string Format, out string XmlChemistry, out bool IsText);

		/// <summary>
		/// Converts Accord XML chemistry to clipboard data of the named clipboard format.
		/// </summary>
		bool ConvertFromAccordXmlChemistry(string XmlChemistry, string Format, out byte[] Data);

		/// <summary>
		/// Reads the chemistry on the clipboard, in any format the SDK knows, as Accord XML chemistry.
		/// </summary>
		bool PasteToAccordXmlChemistry(out string XmlChemistry, out bool IsText);

		/// <summary>
		/// Cleans (lays out) Accord XML chemistry; CleanMode selects the kind of cleaning.
		/// </summary>
		bool CleanAccordXmlChemistry(string XmlChemistry, int CleanMode, out string CleanedXmlChemistry);

		/// <summary>
		/// Passes the editor's Accord XML through the SDK to the Accord XML the embedding host gets
		/// (MainForm.GetAccordXmlData hands Result on).
		/// </summary>
		bool RefreshAccordXml(string XmlChemistry, out string Result);
	}
}
