/*
 * Parses a molfile from a file or a string. Three header lines are read first, then the connection
 * table is handed to ConTableParser on the same reader. Parser state lives in fields set by
 * ParseMolStream, and both static entry points create a new parser for each call. GetLine counts
 * lines in the shared result and collects the raw header text, which becomes the molfile's
 * original string.
 */
using System;
using System.IO;
using System.Text;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	public class MolFileParser
	{
		TextReader reader;
		MolFileParseResult result;
		StringBuilder orgString;

		internal MolFileParser() {}

		public static MolFileParseResult ParseMolFile(string filename)
		{
			StreamReader sr;
			try
			{
				sr = new StreamReader(filename);
			}
			catch (Exception)
			{
				throw new ParserException(ParserException.Exceptions.FileNotFound, filename);
			}

			MolFileParseResult pr;
			pr = new MolFileParseResult();
			MolFileParser p;
			p = new MolFileParser();
			p.ParseMolStream(sr, pr);

			sr.Close();

			return pr;
		}

		public static MolFileParseResult ParseMolString(string molstring)
		{
			TextReader reader;
			reader = new StringReader(molstring);
			MolFileParseResult result;
			result = new MolFileParseResult();
			MolFileParser parser;
			parser = new MolFileParser();
			parser.ParseMolStream(reader, result);

			return result;
		}

		internal void ParseMolStream(TextReader reader, MolFileParseResult result)
		{
			this.reader = reader;
			this.result = result;

			InitParser();
			ParseMolFileHeader();
			ParseConTable();
		}

		void InitParser()
		{
			orgString = new StringBuilder();
		}

		void ParseMolFileHeader()
		{
			string line;

			if (!GetLine(out line))
			{
				throw new ParserException(ParserException.Exceptions.NoMolfileStart);
			}

			// A first line starting with $MDL is rejected as an RG file rather than taken as a
			// molecule name.
			if (Strings.CompareNoCase(Strings.Substring(line, 0, 4), "$MDL") == 0)
			{
				throw new ParserException(ParserException.Exceptions.FileIsRGFile);
			}

			line = line.Trim();
			if (line.Length > 0)
			{
				result.molFile.moleculeName = line;
			}

			if (!GetLine(out line))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);
			}

			string s;
			// Line two is fixed-column: 0-1 initials, 2-9 program name, 10-19 date, 20-21
			// dimensional code, 22-23 and 24-33 scaling factors, 34-45 energy.
			s = Strings.Substring(line, 0, 2).Trim();
			if (s.Length > 0)
			{
				result.molFile.initials = s;
			}

			s = Strings.Substring(line, 2, 8).Trim();
			if (s.Length > 0)
			{
				result.molFile.programName = s;
			}

			if (line.Length >= 20)
			{
				result.molFile.date.ParseOldMolRxnFileData(line.Substring(10, 10));
			}

			s = Strings.Substring(line, 20, 2).Trim();
			if (s.Length > 0)
			{
				result.molFile.dimensionalCode = s;
			}
			if (line.Length >= 24)
			{
				result.molFile.scalingFactor1 = Strings.ParseInt(line.Substring(22, 2));
			}
			if (line.Length >= 34)
			{
				result.molFile.scalingFactor2 = Strings.ParseDouble(line.Substring(24, 10));
			}
			if (line.Length >= 46)
			{
				result.molFile.energy = Strings.ParseDouble(line.Substring(34, 12));
			}
			if (line.Length >= 52)
			{
				int i;
				i = Strings.ParseInt(line.Substring(46, 6));
			}

			if (!GetLine(out line))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);
			}

			line = line.Trim();
			if (line.Length > 0)
			{
				result.molFile.comment = line;
			}

			// Only the three header lines are captured here, because the connection table lines
			// are read by ConTableParser, not through GetLine.
			result.molFile.orgString = orgString.ToString();
		}

		void ParseConTable()
		{
			//read ConTable
			ConTableParser parser;
			ConTableParseResult cpr;
			cpr = new ConTableParseResult();
			parser = new ConTableParser();
			// The line count is handed over and then taken back, so lastParsedLine keeps counting
			// across both parsers.
			cpr.lastParsedLine = result.lastParsedLine;
			parser.ParseConTableStream(reader, cpr);

			result.molFile.conTable = cpr.conTable;

			result.warnings.AddRange(cpr.warnings);

			result.lastParsedLine = cpr.lastParsedLine;
		}

		bool GetLine(out string line)
		{
			line = reader.ReadLine();
			if (line == null)
			{
				return false;
			}

			orgString.Append(line);
			orgString.Append(System.Environment.NewLine);
			// Counts only lines actually read; at end of input nothing is appended and false is
			// returned.
			result.lastParsedLine ++;

			return true;
		}
	}
}
