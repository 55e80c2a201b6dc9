/*
 * Lists the causes an export can report, from NoError and general failures to specific problems
 * with the reaction arrow and brackets.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer
{
	/// <summary>
	/// Why an export failed.
	/// </summary>
	public enum ExportReasons
	{
		NoError,
		Unknown,
		InternalError,
		InnerException,
		WriterException,
		NeedExactlyOneArrow,
		CouldNotDetermineReactantsAndProducts,
		AtomWithoutFragmentDetected,
		BracketInsideConnectedToOutside,
		DifferentCrossingBondCount,
		EqualCrossingBonds,
		TooManyCrossingBonds,
		InvalidBracketNesting,
		NoBondRouteBetweenBrackets
	}
}
