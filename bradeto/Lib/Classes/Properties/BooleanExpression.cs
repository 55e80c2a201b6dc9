using System;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// A condition over option names, such as "!AccordDraw" or "AccordDraw &amp; !NoPositions":
	/// a name holds when it is one of the given options; "!" negates, "&amp;" and "|" join, parentheses group.
	/// </summary>
	public class BooleanExpression
	{
		private string expression;
		private string[] options;
		private int pos;

		public BooleanExpression(string expression)
		{
			this.expression = expression;
		}

		/// <summary>
		/// Evaluates the expression against the options.
		/// </summary>
		public bool eval(string[] options)
		{
			// A null option list counts as empty, so every name is false. An empty or blank
			// condition throws, as no name is found.
			this.options = options != null ? options : new string[0];
			pos = 0;
			bool result = Or();
			Skip();
			// Text left after a complete expression, as in "A B", throws.
			if (pos < expression.Length)
				throw new FormatException("Unexpected '" + expression[pos] + "' in condition: " + expression);
			return result;
		}

		private bool Or()
		{
			bool result = And();
			// "&" binds tighter than "|": "A | B & C" is A | (B & C). And() is called before
			// combining, so each operand is parsed even once the result is known.
			while (Next('|'))
				result = And() | result;
			return result;
		}

		private bool And()
		{
			bool result = Not();
			while (Next('&'))
				result = Not() & result;
			return result;
		}

		private bool Not()
		{
			if (Next('!'))
				return !Not();
			if (Next('('))
			{
				bool result = Or();
				if (!Next(')'))
					throw new FormatException("Missing ')' in condition: " + expression);
				return result;
			}

			// Names are letters, digits, '_' and '.', compared exactly with the options.
			Skip();
			int start = pos;
			while (pos < expression.Length && (Char.IsLetterOrDigit(expression[pos]) || expression[pos] == '_' || expression[pos] == '.'))
				pos++;
			if (pos == start)
				throw new FormatException("Missing name in condition: " + expression);
			return Array.IndexOf(options, expression.Substring(start, pos - start)) >= 0;
		}

		private bool Next(char c)
		{
			Skip();
			if (pos < expression.Length && expression[pos] == c)
			{
				pos++;
				return true;
			}
			return false;
		}

		private void Skip()
		{
			while (pos < expression.Length && Char.IsWhiteSpace(expression[pos]))
				pos++;
		}
	}
}
