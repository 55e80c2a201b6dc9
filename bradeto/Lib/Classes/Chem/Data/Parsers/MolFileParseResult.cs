using System.Collections;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// lastParsedLine starts at 0 and counts every line read, header lines included.
	/// </summary>
	public class MolFileParseResult
	{
		public MolFile molFile;	//parse result of the molfile
		public ArrayList warnings;	//warnings caused by the parsing process

		internal int lastParsedLine;	//line where the parsing has stopped, required for exception processing and  multi-file streams

		internal MolFileParseResult()
		{
			molFile = new MolFile();
			warnings = new ArrayList();
			lastParsedLine = 0;
		}
	}
}
