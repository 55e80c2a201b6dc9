/*
 * Lists the causes an import can report, mostly invalid or missing content or missing referenced
 * objects.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer
{
	/// <summary>
	/// Why an import failed.
	/// </summary>
	public enum ImportReasons
	{
		InvalidContent,
		RequiredDataMissing,
		VersionNotSupported,
		InvalidChemistryStructure,
		AtomMissing,
		BondMissing,
		BracketMissing,
		ObjectMissing,
		InnerException,
		Internal
	}
}
