using System;
using System.Globalization;
using System.IO;
using System.Text;

using bradeto.Lib.Classes.Chem.Data.Parsers.Tokens;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// Represents an exception that was thrown by the <code>V3000Scanner</code>.
	/// </summary>
	internal class V3000ScannerException: ApplicationException
	{
		/// <summary>
		/// Describes the reasons for an exception.
		/// </summary>
		internal enum Reasons
		{
			/// <summary>
			/// No error.
			/// </summary>
			NoError = 0,

			/// <summary>
			/// An end tag was found while scanning.
			/// </summary>
			EndTag = 1,

			/// <summary>
			/// The file ended while scanning.
			/// </summary>
			FileEnd = 2,

			/// <summary>
			/// The line does not start with the required tag.
			/// </summary>
			InvalidLine = 3
		}

		internal Reasons reason;

		/// <summary>
		/// Constructs the exception and sets its reason as specified.
		/// </summary>
		/// <param name="reason">The reason for the exception.</param>
		internal V3000ScannerException(Reasons reason)
		{
			this.reason=reason;
		}
	}

	/// <summary>
	/// An V3000 Scanner. It scans tokens from a reader and
	/// provides some functions to process these tokens. 
	/// </summary>
	internal class V3000Scanner
	{
		/// <summary>
		/// Raw text of every line read, each with Environment.NewLine appended. CutOriginalString
		/// removes text from its front.
		/// </summary>
		private StringBuilder orgString;
		private TextReader reader;
		private int line;
		private V3000Token token;
		/// <summary>
		/// The current line including its line break. linePosition indexes into it and starts at 7,
		/// past the "M  V30 " prefix.
		/// </summary>
		private string actualLine;
		private int linePosition;
		private char actualChar;

		#region Methods

		/// <summary>
		/// Constructs a new scanner that reads from the textreader.
		/// </summary>
		/// <param name="reader">The TextReader to scan from.</param>
		internal V3000Scanner(TextReader reader, int actualLine)
		{
			this.reader=reader;
			line=actualLine;
			this.actualLine=null;
			linePosition=0;
			actualChar='\0';
			orgString=new StringBuilder();
			token=null;
			// Reads the first token so that ActualToken is valid straight after construction.
			Advance();
		}

		/// <summary>
		/// Provides the next token or a flag constant that indicates the end of the scan.
		/// </summary>
		/// <returns>The next token that was read.</returns>
		internal V3000Token Advance()
		{          
			try
			{
				SkipWhitespace();
				// Unlike SimpleScanner, the next character is read at once, which may already load
				// the following line into orgString.
				if (actualChar=='\n')
				{
					token=new V3000FlagToken(V3000FlagToken.Flags.LineEnd, line, linePosition);
					NextChar();
					return token;
				}
				else
				{
					token=ScanInteger(new StringBuilder(), line, linePosition);
				}
			}
			catch (V3000ScannerException e)
			{
				// Scanner exceptions become flag tokens at the current position, so callers test
				// ActualToken instead of catching.
				switch (e.reason)
				{
					case V3000ScannerException.Reasons.EndTag:
						token=new V3000FlagToken(V3000FlagToken.Flags.EndTag, line, linePosition);
						break;
					case V3000ScannerException.Reasons.FileEnd:
						token=new V3000FlagToken(V3000FlagToken.Flags.FileEnd, line, linePosition);
						break;
					case V3000ScannerException.Reasons.InvalidLine:
						token=new V3000FlagToken(V3000FlagToken.Flags.InvalidLineStart, line, linePosition);
						break;
				}
			}
			return token;
		}


		/// <summary>
		/// Reads the next token. If an integer token is found it is returned as int32 or as double if it does not fit into an integer.
		/// </summary>
		/// <param name="scannedYet">Contains the characters that were scanned so far.</param>
		/// <param name="line">The line, where the token was found.</param>
		/// <param name="column">The column, where the token was found.</param>
		/// <returns>The scanned token.</returns>
		private V3000Token ScanInteger(StringBuilder scannedYet, int line, int column)
		{
			// Falls through integer, then double, then string, list or pair. "12" is an integer,
			// "1e3" is a double, and "99999999999" is a double because int.Parse overflows.
			const string integerChars="-+0123456789";

			while (!IsDelimiter(actualChar))
			{
				if (integerChars.IndexOf(actualChar)==-1)
				{
					return ScanDouble(scannedYet, line, column);
				}
				scannedYet.Append(actualChar);
				NextChar();
			}
			int i;
			try
			{
				i=int.Parse(scannedYet.ToString(), NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				return ScanDouble(scannedYet, line, column);
			}
			V3000Token token=new V3000IntegerToken(i, line, column, scannedYet.ToString());
			return token;
		}

		/// <summary>
		/// Reads the next token. If a double token is found it is returned as double else it is returned as string.
		/// </summary>
		/// <param name="scannedYet">Contains the characters that were scanned so far.</param>
		/// <param name="line">The line, where the token was found.</param>
		/// <param name="column">The column, where the token was found.</param>
		/// <returns>The scanned token.</returns>
		private V3000Token ScanDouble(StringBuilder scannedYet, int line, int column)
		{
			const string doubleChars="-+0123456789.eE";

			while (!IsDelimiter(actualChar))
			{
				if (doubleChars.IndexOf(actualChar)==-1)
				{
					return ScanString(scannedYet, line, column);
				}
				scannedYet.Append(actualChar);
				NextChar();
			}
			double d;
			if (!double.TryParse(scannedYet.ToString(), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
			{
				return ScanString(scannedYet, line, column);
			}
			V3000Token token=new V3000DoubleToken(d, line, column, scannedYet.ToString());
			return token;
		}

		/// <summary>
		/// Reads the next token. 
		/// </summary>
		/// <param name="scannedYet">Contains the characters that were scanned so far.</param>
		/// <param name="line">The line, where the token was found.</param>
		/// <param name="column">The column, where the token was found.</param>
		/// <returns>The scanned token.</returns>
		private V3000Token ScanString(StringBuilder scannedYet, int line, int column)
		{
			// A list is recognised only when '(' is the very first character of the token.
			if (scannedYet.Length==0 && actualChar=='(')
			{
				return ScanList(scannedYet, line, column);
			}
			bool nextIsDelimiter=false;
			do
			{
				// Quoting works as in SimpleScanner. nextIsDelimiter is true inside quotes, the
				// opening quote is dropped, and a doubled quote yields one quote.
				if (actualChar=='"')
				{
					NextChar();
					if (actualChar=='"')
					{
						scannedYet.Append(actualChar);
						NextChar();
					}
					else
					{
						if (!nextIsDelimiter)
						{
							if (scannedYet.Length!=0)
							{
								SkipInvalidToken();
								return new V3000FlagToken(V3000FlagToken.Flags.Invalid, line, column);
							}
							nextIsDelimiter=true;
							scannedYet.Append(actualChar);
							NextChar();
						}
						else
						{
							nextIsDelimiter=false;
						}
					}
				}
				else
				{
					// An unquoted '=' makes a pair such as CFG=2, with the text before it as the
					// name.
					if (actualChar=='=' && !nextIsDelimiter)
					{
						return ScanPair(scannedYet, line, column);
					}
					if ((!IsWhitespace(actualChar)) || nextIsDelimiter)
					{
						scannedYet.Append(actualChar);
						NextChar();
					}
				}
			}
			while (!IsDelimiter(actualChar) || nextIsDelimiter);
			V3000Token token=new V3000StringToken(scannedYet.ToString(), line, column);
			return token;
		}

		/// <summary>
		/// Reads the next token. The next token consists of a list of integers.
		/// </summary>
		/// <param name="scannedYet">Contains the characters that were scanned so far.</param>
		/// <param name="line">The line, where the token was found.</param>
		/// <param name="column">The column, where the token was found.</param>
		/// <returns>The scanned token.</returns>
		private V3000Token ScanList(StringBuilder scannedYet, int line, int column)
		{
			if (actualChar!='(')
			{
				SkipInvalidToken();
				return new V3000FlagToken(V3000FlagToken.Flags.Invalid, line, column);
			}
			NextChar();
			// "(3 1 2 5)" gives a list of four integers. ')' counts as a delimiter, so each
			// element ends before it, and the final NextChar consumes it.
			V3000ListToken token=new V3000ListToken(line, column);
			do
			{
				if (IsWhitespace(actualChar))
				{
					SkipWhitespace();
				}
				if (actualChar!=')')
				{
					V3000Token tk=ScanInteger(new StringBuilder(), line, linePosition);
					token.AddToken(tk);
				}
			}
			while (actualChar!=')');
			NextChar();
			return token;
		}
		
		/// <summary>
		/// Reads the next token. The next token consists of a name followed by "=" and an integer.
		/// </summary>
		/// <param name="scannedYet">Contains the characters that were scanned so far.</param>
		/// <param name="line">The line, where the token was found.</param>
		/// <param name="column">The column, where the token was found.</param>
		/// <returns>The scanned token.</returns>
		private V3000Token ScanPair(StringBuilder scannedYet, int line, int column)
		{
			if (actualChar!='=')
			{
				SkipInvalidToken();
				return new V3000FlagToken(V3000FlagToken.Flags.Invalid, line, column);
			}
			NextChar();
			string name=scannedYet.ToString();
			// The value goes through the same integer, double, string chain, so it can itself be a
			// list, as in ATOMS=(1 3). Only an Invalid flag is passed on without a pair around it.
			V3000Token token=ScanInteger(new StringBuilder(), line, linePosition);
			if ((token is V3000FlagToken) && ((V3000FlagToken)token).flag==V3000FlagToken.Flags.Invalid)
			{
				return token;
			}
			V3000PairToken pair=new V3000PairToken(name, token, line, column);
			return pair;
		}

		/// <summary>
		/// Checks if the character is a delimiter.
		/// </summary>
		/// <param name="ch">The character to check.</param>
		/// <returns>True if the character is a delimiter character.</returns>
		private bool IsDelimiter(char ch)
		{
			// ')' ends a token, so list elements stop before the closing bracket.
			return !(" )\t\r\n".IndexOf(ch)==-1);
		}

		/// <summary>
		/// Checks if the character is a whitespace.
		/// </summary>
		/// <param name="ch">The character to check.</param>
		/// <returns>True if the character is a whitespace.</returns>
		private bool IsWhitespace(char ch)
		{
			return !(" \t\r".IndexOf(ch)==-1);
		}

		/// <summary>
		/// Skips over whitespaces to another real character.
		/// </summary>
		private void SkipWhitespace()
		{
			if ((!IsWhitespace(actualChar)) && actualChar!='\0')
			{
				return;
			}
			do
			{
				NextChar();
			}
			while(IsWhitespace(actualChar));
		}

		/// <summary>
		/// Skips all characters until a whitespace is found.
		/// </summary>
		private void SkipInvalidToken()
		{
			while (!IsWhitespace(actualChar))
			{
				NextChar();
			}
		}

		/// <summary>
		/// Reads the next character, moving on to the following V30 line where needed.
		/// </summary>
		private void NextChar()
		{
			// Refills when nothing is buffered. A line whose first six characters are M  END in
			// any case ends the scan with EndTag, and any other line without the exact "M  V30 "
			// prefix gives InvalidLine. Both checks apply only to a fresh line.
			while (actualLine==null || linePosition>=actualLine.Length)
			{
				// Cleared so that no stale character survives if the refill throws.
				actualChar='\0';
				if (!ReadNextLine())
				{
					throw new V3000ScannerException(V3000ScannerException.Reasons.FileEnd);
				}
				linePosition=1;
				if (Strings.CompareNoCase(Strings.Substring(actualLine, 0, 6), "M  END")==0)
				{
					throw new V3000ScannerException(V3000ScannerException.Reasons.EndTag);
				}
				if (actualLine.Length<7 || actualLine.Substring(0, 7)!="M  V30 ")
				{
					throw new V3000ScannerException(V3000ScannerException.Reasons.InvalidLine);
				}
				// Skips the 7-character prefix.
				linePosition=7;
			}

			// A '-' as the last character of a line continues onto the next V30 line and is never
			// returned. With "\r\n", "M  V30 A -" is buffered as 12 characters and the '-' sits at
			// 12 - 2 - 1 = 9. The continuation line is checked only for the prefix.
			while (linePosition==actualLine.Length-Environment.NewLine.Length-1 && actualLine[linePosition]=='-')
			{
				actualChar='\0';
				if (!ReadNextLine())
				{
					throw new V3000ScannerException(V3000ScannerException.Reasons.FileEnd);
				}
				linePosition=1;
				if (actualLine.Length<7 || actualLine.Substring(0, 7)!="M  V30 ")
				{
					throw new V3000ScannerException(V3000ScannerException.Reasons.InvalidLine);
				}
				linePosition=7;
			}
			actualChar=actualLine[linePosition];
			linePosition++;
		}

		/// <summary>
		/// Reads the next line.
		/// </summary>
		/// <returns>Returns a true if there was a line.</returns>
		private bool ReadNextLine()
		{
			actualLine=reader.ReadLine();
			if (actualLine==null)
			{
				return false;
			}
			// Each buffered line ends in '\n' whatever the input used, which is what produces
			// LineEnd tokens. A '\r' before it is treated as whitespace.
			actualLine+=Environment.NewLine;
			orgString.Append(actualLine);
			line++;
			return true;
		}
		#endregion


		#region Accessors (Get, Set)

		/// <summary>
		/// Provides the original text that was scanned so far.
		/// </summary>
		internal string OriginalString
		{
			get 
			{ 
				return orgString.ToString();
			}
		}

		/// <summary>
		/// Returns the scanned contents and clean scanned data up to
		/// the last linebreak.
		/// </summary>
		internal string CutOriginalString()
		{
			string str=OriginalString;
			int last=-1;
			if (str.Length>0)
			{
				// The final character is excluded so that the most recent line, which ends in
				// '\n', is kept. For the buffer "M  V30 COUNTS 1 1\r\nM  V30 BEGIN REACTANT\r\n",
				// this returns the COUNTS line and keeps the BEGIN line.
				last=str.Substring(0, str.Length-1).LastIndexOf('\n');
			}
			if (last==-1)
			{
				// With one line or none buffered, nothing is cut and the buffer is kept.
				return "";
			}
			string ret=str.Substring(0, last+1);
			if (str.Length>last+1)
			{
				orgString.Remove(0, last+1);
			}
			else
			{
				orgString=new StringBuilder();
			}
			return ret;
		}

		/// <summary>
		/// The current line number to read from the molfile.
		/// </summary>
		internal int Line
		{
			get 
			{ 
				return line;
			}
		}

		/// <summary>
		/// The actual token that was read by the <code>Advance()</code> method.
		/// </summary>
		internal V3000Token ActualToken
		{
			get
			{
				return token;
			}
		}
		#endregion
	}
}
