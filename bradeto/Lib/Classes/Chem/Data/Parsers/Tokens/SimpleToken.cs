/*
 * Base for parser tokens that carry their source line and column. IsString and the end checks
 * default to false for subclasses to override. IsAnyEnd combines the two end checks.
 */
namespace bradeto.Lib.Classes.Chem.Data.Parsers.Tokens
{
	internal abstract class SimpleToken
	{
		internal int line;
		internal int column;

		protected SimpleToken(int line, int column)
		{
			this.line = line;
			this.column = column;
		}

		internal virtual bool IsString()
		{
			return false;
		}

		internal virtual bool IsLineEnd()
		{
			return false;
		}

		internal virtual bool IsFileEnd()
		{
			return false;
		}

		internal virtual bool IsAnyEnd()
		{
			return IsLineEnd() || IsFileEnd();
		}

		internal virtual bool IsString(string s)
		{
			return false;
		}
	}
}
