/*
 * Reads a reaction file in the RXN format, either V2000 or V3000, from a file or a string into an
 * RxnFileParseResult holding the reaction, warnings and the last parsed line number.
 * ParseRxnStream resets the counts and parses the header, which reads the $RXN line, name,
 * timestamp, comment and counts. It then takes the V2000 or V3000 body path, depending on the flag
 * the header set. The V2000 body hands each $MOL block to MolFileParser on the same reader, while
 * the V3000 body walks a shared V3000Scanner through BEGIN/END REACTANT and PRODUCT blocks using
 * ConTableParser. Raw text is gathered into actOrgString and flushed as segments into orgStrings,
 * and the line counter is handed to each sub-parser and taken back.
 */
using System;
using System.Text;
using System.IO;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Writers;
using bradeto.Lib.Classes.Chem.Data.Parsers.Tokens;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	///	to call for parsing of RXN-files
	/// </summary>
	public class RxnFileParser
	{
		/// <summary>
		/// Shared with MolFileParser in the V2000 body, so the reader's position after each
		/// sub-parse is where this parser continues.
		/// </summary>
		private TextReader reader;
		private RxnFileParseResult result;
		/// <summary>
		/// Created in the header only for V3000 input; the V2000 path never sets it.
		/// </summary>
		private V3000Scanner scanner;

		/// <summary>
		/// Filled from the counts line; the body loops run exactly this many times, and zero skips
		/// the block entirely.
		/// </summary>
		internal int reactantNo;
		internal int productNo;
		internal bool isV3000;

		/// <summary>
		/// Instances are only made by the static entry points, which give each parse a fresh parser
		/// and result.
		/// </summary>
		internal RxnFileParser()
		{}

		/// <summary>
		/// parses a RXN-file
		/// </summary>
		/// <param name="filename"> name of the RXN-file </param>
		/// <returns> the parsing result. </returns>
		public static RxnFileParseResult ParseRxnFile(string filename)
		{
			StreamReader streamReader;
			try
			{
				// Any failure to open the file, not only a missing one, is reported as
				// FileNotFound with the file name.
				streamReader = new StreamReader(filename);
			}
			catch (Exception)
			{
				throw new ParserException(ParserException.Exceptions.FileNotFound, filename);
			}

			RxnFileParseResult result = new RxnFileParseResult();
			RxnFileParser parser = new RxnFileParser();

			parser.ParseRxnStream(streamReader, result);
			streamReader.Close();

			return result;
		}

		/// <summary>
		/// parses a string in the RXN-format (V2000 or V3000).
		/// </summary>
		/// <param name="rxnstring"> the RXN-string to be parsed. </param>
		/// <returns> the parsing result object </returns>
		public static RxnFileParseResult ParseRxnString(string rxnstring)
		{
			StringReader streamReader = new System.IO.StringReader(rxnstring);
			RxnFileParseResult result = new RxnFileParseResult();
			RxnFileParser parser = new RxnFileParser();

			parser.ParseRxnStream(streamReader, result);

			return result;
		}

		/// <summary>
		/// The header must run first, because it sets isV3000, both counts and, for V3000, the
		/// scanner that the body relies on.
		/// </summary>
		internal void ParseRxnStream(TextReader reader, RxnFileParseResult result)
		{
			this.reader = reader;
			this.result = result;

			InitParser();
			ParseRxnFileHeader();
			
			if (!isV3000)
			{
				ParseRxnFileBody();
				return;
			}
			
			ParseRxnV3000FileBody();
		}

		internal void ParseRxnFileHeader()
		{
			string act_line;
			// actOrgString collects the raw header text and is flushed as the first orgStrings
			// segment at the end of this method.
			RxnFile file = result.rxnFile;

			file.actOrgString = new StringBuilder();

			// parse first line
			SimpleScanner scanner = new SimpleScanner(reader, result.lastParsedLine);

			// The first line must be "$RXN", optionally followed by "V3000", and nothing else;
			// e.g. "$RXN V3000" selects the V3000 path.
			SimpleToken token = scanner.ActualToken;

			if (!token.IsString("$RXN"))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			token = scanner.Advance();

			if (token.IsString("V3000"))
			{
				isV3000 = true;
				token = scanner.Advance();
			}

			if (!token.IsLineEnd())
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			// This line was consumed by the SimpleScanner and not by GetLine, so the line number
			// and raw text are copied from the scanner here.
			result.lastParsedLine = scanner.Line;
			file.actOrgString.Append(scanner.OriginalString);

			// parse header
			if (!GetLine(out act_line))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			// A blank name line is accepted and leaves reactionName unchanged.
			act_line = act_line.Trim();

			if (act_line.Length > 0)
				file.reactionName = act_line;

			// parse timestamp
			if (!GetLine(out act_line))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			// The timestamp line is fixed-column; columns 0 to 5 hold the initials.
			string initials = Strings.Substring(act_line, 0, 6).Trim();

			if (initials.Length > 0)
				file.initials = initials;

			MolRxnFileDate newDate = new MolRxnFileDate();

			// The newer layout is tried first with a 12-character date at column 15. If it parses,
			// the program name is columns 6 to 14 and the registry number starts at column 27.
			// Otherwise the older 10-character date at column 16 is used, with the name at 6 to 15
			// and the registry number from 26.
			if (newDate.ParseNewMolRxnFileData(Strings.Substring(act_line, 15, 12)))	//new format
			{
				file.date = newDate;
				file.programName = Strings.Substring(act_line, 6, 9);
				file.registryNumber = Strings.ParseInt(Strings.Substring(act_line, 27),0);
			}
			else
			{
				file.date.ParseOldMolRxnFileData(Strings.Substring(act_line, 16, 10));
				file.programName = Strings.Substring(act_line, 6, 10);
				file.registryNumber = Strings.ParseInt(Strings.Substring(act_line, 26),0);
			}

			// parse comment
			if (!GetLine(out act_line))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);
			act_line = act_line.Trim();
			if (act_line.Length > 0)
				file.comment = act_line;

			// next section is parsed v2000 (V2000) or v3000 (if V3000)

			if (isV3000)
				this.scanner = new V3000Scanner(this.reader, result.lastParsedLine);
			
			if (!isV3000)
				ParseRxnCountsLine();
			else
			{
				ParseRxnV3000CountsLine();
				// The V3000 counts line was read by the scanner, so its raw text is cut from the
				// scanner and added to the header segment.
				file.actOrgString.Append(this.scanner.CutOriginalString());
			}

			// add RxnFileHeader to orgString-Collection
			file.orgStrings.Add(file.actOrgString.ToString());
			// A new builder starts the body's raw text, separate from the header segment.
			file.actOrgString = new StringBuilder();
		}

		private void ParseRxnCountsLine()
		{
			string act_line;

			if (!GetLine(out act_line))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			// Reactants are read from columns 0 to 2 and products from columns 3 to 5, so "  2  1"
			// gives 2 reactants and 1 product.
			Strings.GetIntFromStringLength(act_line, 0, 3, out reactantNo);
			Strings.GetIntFromStringLength(act_line, 3, 3, out productNo);

			// Zero in both only adds a warning; parsing continues and the body reads no molecules.
			if (reactantNo == 0 && productNo == 0)
			result.warnings.Add(
				new ParserWarning(ParserWarning.Warnings.NeitherReactantsNorProducts, result.lastParsedLine, 1));
		}

		private void ParseRxnV3000CountsLine()
		{
			V3000Token token = scanner.ActualToken;

			if(!token.IsString("COUNTS"))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			token = scanner.Advance();

			// The line must be "COUNTS", then two integers, then the line end; anything else is an
			// invalid format.
			if(!token.GetInt(out reactantNo))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			token = scanner.Advance();

			if(!token.GetInt(out productNo))
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			token = scanner.Advance();

			if (!token.IsLineEnd())
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

			// Moves to the first token of the next line, which the V3000 body reads as
			// ActualToken.
			scanner.Advance();

			if (reactantNo == 0 && productNo == 0)
				result.warnings.Add(new ParserWarning(ParserWarning.Warnings.NeitherReactantsNorProducts, result.lastParsedLine, 1));
		}

		private void ParseRxnFileBody()
		{
			int i;
			string act_line;
			RxnFile file = result.rxnFile;

			// parse reactants
			for (i = 0; i < reactantNo; i++)
			{
				// Every molecule must start with a line equal to "$MOL", compared
				// case-insensitively; reaching the end of input first is an error.
				if (!GetLine(out act_line))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				if (Strings.CompareNoCase(act_line, "$MOL") != 0)
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				// add $MDL-tag to original string collection
				file.orgStrings.Add(file.actOrgString.ToString());
				file.actOrgString = new StringBuilder();

				// parse mol file
				MolFileParseResult parseResult = new MolFileParseResult();
				parseResult.lastParsedLine = result.lastParsedLine;
				MolFileParser parser = new MolFileParser();

				// MolFileParser reads its lines straight from the shared reader, so they are not
				// added to actOrgString. Its line counter is seeded here and copied back
				// afterwards so that warning line numbers keep running.
				parser.ParseMolStream(reader, parseResult);
				file.reactants.Add(parseResult.molFile);
				result.warnings.AddRange(parseResult.warnings);

				// add $mdl-tag as last string to orgString-Collection (Ending-tag)
				file.orgStrings.Add(file.actOrgString.ToString());
				file.actOrgString = new StringBuilder();

				// increase lastParsedLine
				result.lastParsedLine = parseResult.lastParsedLine;
			}

			// parse products
			for (i = 0; i < productNo; i++)
			{
				// Products follow the same $MOL framing as reactants and are added to the products
				// list.
				if (!GetLine(out act_line))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				if (Strings.CompareNoCase(act_line, "$MOL") != 0)
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				// add $MDL-tag to original string collection
				file.orgStrings.Add(file.actOrgString.ToString());
				file.actOrgString = new StringBuilder();

				// parse mol file
				MolFileParseResult parseResult = new MolFileParseResult();
				parseResult.lastParsedLine = result.lastParsedLine;
				MolFileParser parser = new MolFileParser();

				parser.ParseMolStream(reader, parseResult);
				file.products.Add(parseResult.molFile);

				result.warnings.AddRange(parseResult.warnings);

				// add $mdl-tag as last string to orgString-Collection (Ending-tag)
				file.orgStrings.Add(file.actOrgString.ToString());
				file.actOrgString = new StringBuilder();

				// increase lastParsedLine
				result.lastParsedLine = parseResult.lastParsedLine;
			}
		}

		private void ParseRxnV3000FileBody()
		{
			int i;
			V3000Token token = scanner.ActualToken;
			RxnFile file = result.rxnFile;

			// parse reactants

			if(reactantNo > 0)
			{
				token = scanner.ActualToken;

				if (!token.IsString("BEGIN"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				if(!token.IsString("REACTANT"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				if(!token.IsAnyEnd())
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();
			}

			for(i = 0; i < reactantNo; i++)
			{
				// add "begin reactant"-tag to original string collection
				file.orgStrings.Add(scanner.CutOriginalString());
				file.actOrgString = new StringBuilder();

				ConTableParser parser = new ConTableParser();
				ConTableParseResult parseResult = new ConTableParseResult();

				parseResult.lastParsedLine = result.lastParsedLine;

				// ConTableParser advances the shared scanner past one connection table.
				parser.ParseConTableInV3000Rxn(scanner, parseResult);

				MolFile molfile = new MolFile();
				molfile.conTable = parseResult.conTable;
				molfile.orgString = scanner.CutOriginalString();
				string ctabString = string.Empty;
				// The raw text cut from the scanner is kept only when the writer produces an empty
				// string; otherwise the regenerated molfile text replaces it.
				MolFileWriter.WriteMolString(out ctabString, molfile);

				if (ctabString != string.Empty)
					molfile.orgString = ctabString;

				file.reactants.Add(molfile);
				result.warnings.AddRange(parseResult.warnings);

				result.lastParsedLine = parseResult.lastParsedLine;

				// After the last reactant no cut is made, so the remaining text goes into the
				// segment cut with the END REACTANT line.
				if (i != reactantNo - 1)
				{
					// add "end reactant-" tag as last string to orgString-Collection
					file.orgStrings.Add(scanner.CutOriginalString());
					file.actOrgString = new System.Text.StringBuilder();
				}
			}

			if(reactantNo > 0)
			{
				token = scanner.ActualToken;

				if (!token.IsString("END"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				if(!token.IsString("REACTANT"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				if (!token.IsLineEnd())
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				// add "end reactant"-tag as last string to orgString-Collection
				file.orgStrings.Add(scanner.CutOriginalString());
				file.actOrgString = new System.Text.StringBuilder();
			}

			// parse products
			if(productNo > 0)
			{
				// begin products is mandatory
				token = scanner.ActualToken;

				// When products were declared, the BEGIN PRODUCT line is required, with nothing
				// after the keyword.
				if (!token.IsString("BEGIN"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();


				if(!token.IsString("PRODUCT"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				if(!token.IsLineEnd())
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();
			}

			for(i = 0; i < productNo; i++)
			{
				// add "begin product"-tag to original string collection
				file.orgStrings.Add(scanner.CutOriginalString());
				file.actOrgString = new StringBuilder();

				ConTableParser parser = new ConTableParser();
				ConTableParseResult parseResult = new ConTableParseResult();

				parseResult.lastParsedLine = result.lastParsedLine;

				parser.ParseConTableInV3000Rxn(scanner, parseResult);

				MolFile molfile = new MolFile();
				molfile.conTable = parseResult.conTable;
				molfile.orgString = scanner.CutOriginalString();	// this might produce contradiction regarding original strings
				string ctabString = string.Empty;

				MolFileWriter.WriteMolString(out ctabString, molfile);

				if (ctabString != string.Empty)
					molfile.orgString = ctabString;

				file.products.Add(molfile);
				result.warnings.AddRange(parseResult.warnings);

				result.lastParsedLine = parseResult.lastParsedLine;

				// As with reactants, the last product's trailing text joins the END PRODUCT
				// segment.
				if (i != productNo - 1)
				{
					// add "end product"-tag as last line of original strings collection
					file.orgStrings.Add(scanner.CutOriginalString());
					file.actOrgString = new System.Text.StringBuilder();
				}
			}

			if(productNo > 0)
			{
				token = scanner.ActualToken;

				if(!token.IsString("END"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				if(!token.IsString("PRODUCT"))
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);

				token = scanner.Advance();

				if (!token.IsAnyEnd())
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat);
					
				token = scanner.Advance();

				// add "end product"-tag as last string to orgString-Collection
				file.orgStrings.Add(scanner.CutOriginalString());
				file.actOrgString = new System.Text.StringBuilder();
			}
			
			// Any tokens after the product block are skipped until an end tag, the end of input or
			// an invalid line.
			while(!(token.IsEndTag() || token.IsFileEnd() || token.IsInvalidLine()))
				token = scanner.Advance();
			
			// $END-Line

			// add last line to orgStrings-Collection
			file.orgStrings.Add(scanner.OriginalString);
			result.lastParsedLine = scanner.Line;
		}

		private void InitParser()
		{
			// Resetting these lets the stream parser run from a clean state each time.
			reactantNo = 0;
			productNo = 0;
			isV3000 = false;
		}

		/// <summary>
		/// Returns false at the end of input. Otherwise it appends the line and a newline to
		/// actOrgString and counts it, so only lines read through here reach the raw text and the
		/// line counter.
		/// </summary>
		private bool GetLine(out string line)
		{
			line = reader.ReadLine();

			if (line == null)
				return false;

			result.rxnFile.actOrgString.Append(line);
			result.rxnFile.actOrgString.Append(System.Environment.NewLine);

			result.lastParsedLine++;

			return true;
		}
	}
}
