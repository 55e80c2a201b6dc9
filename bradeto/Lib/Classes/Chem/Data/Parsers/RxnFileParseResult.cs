using System.Collections;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// Result of RXN file parsing
	/// </summary>
	public class RxnFileParseResult
	{
		/// <summary>
		/// RXN file object
		/// </summary>
		public RxnFile rxnFile;

		/// <summary>
		/// Warning messages stack
		/// </summary>
		public ArrayList warnings;

		/// <summary>
		/// Line number that was parsed last
		/// </summary>
		internal int lastParsedLine;

		/// <summary>
		/// Parsing starts with an empty RxnFile, no warnings and no line parsed.
		/// </summary>
		internal RxnFileParseResult()
		{
			rxnFile = new RxnFile();
			warnings = new ArrayList();
			lastParsedLine = 0;
		}
	}
}
