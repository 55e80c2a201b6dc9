/*
 * Splits a formula string into tokens one at a time: numbers, element symbols, the arrow -->, plus
 * signs and '*' molecule separators. The parser always holds one current token, read ahead by the
 * constructor and by each call to Next. The parse methods inspect CurrentToken and call Next to
 * consume it. Any other character, spaces included, throws FormulaException.
 */
using System;

namespace bradeto.app.chem.editor.Formula
{
	////////////////////////////////////////////////////////////////////////
	//
	//Parser
	//
	///////////////////////////////////////////////////////////////////////

	internal class Token
	{
		private string s;
		private TokenType type;
		public Token(string s, TokenType type)
		{
			this.s = s;
			this.type = type;
		}
		public string Value
		{
			get
			{
				return s;
			}
		}
		public TokenType Type
		{
			get
			{
				return type;
			}
		}
	}

	internal class Parser
	{
        /// <summary>
        /// Index of the next unread character; it already points past the current token.
        /// </summary>
        int currentPos;
        string formula;
        Token currentToken;

		public Parser(string formula)
		{
			currentPos = 0;
			this.formula = formula;
            this.Next();
		}
		
        public bool EOL
		{
			get
			{
				// Becomes true once every character has been read, which can already hold while
				// CurrentToken is still the last token, not yet consumed.
				return currentPos >= formula.Length;
			}
		}

        public string SubStr(int count)
		{
			// Returns an empty string when fewer than count characters remain, so the arrow test
			// fails near the end of input.
			if (currentPos + count <= formula.Length)
			{
				return formula.Substring(currentPos, count);
			}
			else
			{
				return "";
			}
		}

		private void Advance()
		{
			currentPos++;
		}

		public char CurrentChar
		{
			get
			{
				// The null character ends the digit and letter loops at the end of input.
				if (this.EOL) return '\0';
				return formula[currentPos];
			}
		}

        public Token CurrentToken
        {
            get
            {
                return currentToken;
            }
        }

        public int CurrentPos
        {
            get
            {
                return this.currentPos;
            }
        }

        #region logic

		public Token Next()
		{
			if (this.EOL)
			{
                // At the end of input, every further call returns an EOL token.
                currentToken = new Token("", TokenType.EOL);
				return currentToken;
			}
            
			string buf = "";
			if (char.IsDigit(this.CurrentChar))
			{
				do
				{
					buf += this.CurrentChar;
					this.Advance();
				} while (char.IsDigit(this.CurrentChar));
                currentToken = new Token(buf, TokenType.Number);
				return currentToken;
			}

			// A symbol is one uppercase letter plus any lowercase letters after it, so Cl is one
			// token and CO is two.
			if (char.IsLetter(this.CurrentChar) && char.IsUpper(this.CurrentChar))
			{
				do
				{
					buf += this.CurrentChar;
					this.Advance();
				} while (char.IsLetter(this.CurrentChar) && char.IsLower(this.CurrentChar));
                currentToken = new Token(buf, TokenType.Symbol);
                return currentToken;
			}

			if (this.SubStr(3) == "-->")
			{
                currentToken = new Token("-->", TokenType.Arrow);
				this.Advance();
				this.Advance();
				this.Advance();
				return currentToken;
			}
            
			if (this.CurrentChar == '+')
			{
                currentToken = new Token(this.CurrentChar.ToString(), TokenType.Plus);
				this.Advance();
				return currentToken;
			}

			if (this.CurrentChar == '*')
			{
                currentToken = new Token(this.CurrentChar.ToString(), TokenType.MoleculeSeparator);
				this.Advance();
				return currentToken;
			}

			// Reached for whitespace, a lowercase first letter, a lone '-', and any other
			// character.
			throw new FormulaException("Unrecognized character");
		}
		#endregion


	}
}
