using System.Collections;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// The caller seeds lastParsedLine, so line numbers continue from the sections read before the
	/// table.
	/// </summary>
	internal class ConTableParseResult
	{
		internal ConTable conTable;	//parse result of the contable
		internal ArrayList warnings;	//warnings caused by the parsing process

		internal int lastParsedLine;	//line where the parsing has stopped, required for exception processing and multi-file streams

		internal ConTableParseResult()
		{
			conTable = new ConTable();
			warnings = new ArrayList();
			lastParsedLine = 0;
		}
	}
}
