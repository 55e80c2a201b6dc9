/// Internal class SimpleScanner

using System;
using System.IO;
using System.Text;
using bradeto.Lib.Classes.Chem.Data.Parsers.Tokens;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// This exception is used as a signal about the scanning was unable to continue.
	/// </summary>
	internal class SimpleScannerException : ApplicationException
	{
		internal Reasons reason;

		internal SimpleScannerException(Reasons reason)
		{
			this.reason = reason;
		}

		/// <summary>
		/// Different reasons which lead to the scan exception.
		/// </summary>
		internal enum Reasons
		{
			NoError = 0,
			FileEnd = 1
		}
	}

	/// <summary>
	/// This is a simple scanner that reads a file and generates simple string tokens based on whitespaces.
	/// </summary>
	internal class SimpleScanner
	{
		/// <summary>
		/// Every character read, line breaks included, in input order; exposed as OriginalString.
		/// </summary>
		private StringBuilder orgString;
		private TextReader reader;
		private int line;
		private SimpleToken token;
		private int linePosition;
		private char actualChar;
		/// <summary>
		/// Set after a line end, or after a token cut short by end of input, so the next character
		/// is fetched only on the following Advance.
		/// </summary>
		private bool readNext;

		internal SimpleScanner(TextReader reader, int actualLine)
		{
			this.reader = reader;
			this.line = actualLine;
			this.linePosition = 0;
			this.actualChar = '\0';
			this.readNext = false;
			orgString = new StringBuilder();
			// Reads the first token so that ActualToken is valid straight after construction.
			Advance();
		}

		/// <summary>
		/// Advances the scanner.
		/// </summary>
		/// <returns>Returns the actual token.</returns>
		internal SimpleToken Advance()
		{
			StringBuilder scanned = null;
			int startLine = line;
			try
			{
				// Delaying the read keeps the reader exactly after the line feed when the caller
				// stops at a LineEnd token, so the caller can switch to ReadLine.
				if (readNext)
				{
					readNext = false;
					NextChar();
				}
				SkipWhitespace();
				if (actualChar == '\n')
				{
					token = new FlagToken(FlagToken.Flags.LineEnd, line, linePosition);
					readNext = true;
					return token;
				}
				scanned = new StringBuilder();
				startLine = line;
				token = ScanString(scanned, line, linePosition);
			}
			catch (SimpleScannerException ex)
			{
                // End of input inside a token still returns the partial text. readNext makes the
                // next call hit the end again and return FileEnd.
                if (ex.reason == SimpleScannerException.Reasons.FileEnd)
                {
					if (scanned != null && scanned.Length > 0)
					{
						token = new StringToken(scanned.ToString(), startLine, linePosition);
						readNext = true;
					}
					else
					{
						token = new FlagToken(FlagToken.Flags.FileEnd, line, linePosition);
					}
				}
			}
			return token;
		}

		/// <summary>
		/// Scans the rest of a string if the beginning of the string has already read.
		/// </summary>
		/// <param name="scannedYet">A StringBuilder instance with the string which has been scanned yet.</param>
		/// <param name="line">The line where this string started.</param>
		/// <param name="column">The column in the calling string where this string started.</param>
		/// <returns>Returns a simple string token.</returns>
		private SimpleToken ScanString(StringBuilder scannedYet, int line, int column)
		{
			bool string_is_quoted = false;
			do
			{
				// A quote opens only at the start of a token and is dropped, and a doubled quote
				// gives one literal quote, so "a ""b""" yields a "b". A quote after other
				// characters gives an Invalid token.
				if (actualChar == '"')
				{
					NextChar();
					if (actualChar == '"')
					{
                        scannedYet.Append(actualChar);
						NextChar();
					}
					else if (!string_is_quoted)
					{
						if (scannedYet.Length != 0)
						{
							SkipInvalidToken();
							return new FlagToken(FlagToken.Flags.Invalid, line, column);
						}
						else
						{
							string_is_quoted = true;
							scannedYet.Append(actualChar);
							NextChar();
						}
					}
					else
					{
						string_is_quoted = false;
					}
				}
				else if (!IsWhitespace(actualChar) || string_is_quoted)
				{
					scannedYet.Append(actualChar);
					NextChar();
				}
			}
			while (!(IsDelimiter(actualChar) && !string_is_quoted));
			return new StringToken(scannedYet.ToString(), line, column);
		}

		/// <summary>
		/// Checks whether a character is a delimiter or not.
		/// </summary>
		/// <param name="ch">Character to test whether it's a delimiter or not.</param>
		/// <returns>Returns true if the specified character is a delimiter, otherwise false.</returns>
		private bool IsDelimiter(char ch)
		{
			return " \t\r\n".IndexOf(ch) != -1;
		}

		/// <summary>
		/// Checks whether a character is a whitespace or not.
		/// </summary>
		/// <param name="ch">Character to test whether it's a whitespace or not.</param>
		/// <returns>Returns true if the specified character is a whitespace, otherwise false.</returns>
		private bool IsWhitespace(char ch)
		{
			// A line feed is a delimiter but not whitespace, so it ends a token and is reported as
			// its own LineEnd token.
			return " \t\r".IndexOf(ch) != -1;
		}

		/// <summary>
		/// Skips whitespace by reading the next char.
		/// </summary>
		private void SkipWhitespace()
		{
			// The initial '\0' forces a first read.
			if (!IsWhitespace(actualChar) && actualChar != '\0')
			{
				return;
			}
			do
			{
				NextChar();
			}
			while (IsWhitespace(actualChar));
		}

		/// <summary>
		/// Skips all chars upon the next whitespace.
		/// </summary>
		private void SkipInvalidToken()
		{
			while (!IsDelimiter(actualChar))
			{
				NextChar();
			}
		}

		/// <summary>
		/// Reads the next char.
		/// </summary>
		private void NextChar()
		{
			int result = reader.Read();
			if (result == -1)
			{
				throw new SimpleScannerException(SimpleScannerException.Reasons.FileEnd);
			}
			actualChar = (char) result;
            orgString.Append(actualChar);
			if (actualChar == '\n')
			{
				line++;
			}
		}

		/// <summary>
		/// Gets the string which has been read by the scanner.
		/// </summary>
		internal string OriginalString
		{
			get
			{
				return orgString.ToString();
			}
		}

		internal int Line
        {
			get
			{
				return line;
			}
		}

		internal SimpleToken ActualToken
		{
			get
			{
				return token;
			}
		}

	}
}
