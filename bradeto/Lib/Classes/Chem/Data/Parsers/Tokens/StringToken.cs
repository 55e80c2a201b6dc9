/*
 * Token holding a text value; IsString(s) matches when Strings.CompareNoCase returns 0 for s and
 * the value.
 */
namespace bradeto.Lib.Classes.Chem.Data.Parsers.Tokens
{
	internal class StringToken : SimpleToken
	{
		internal string value;

		internal StringToken(string value, int line, int column) : base(line, column)
		{
			this.value = value;
		}

		internal override bool IsString()
		{
			return true;
		}

		internal override bool IsString(string s)
		{
			return Strings.CompareNoCase(s, value) == 0;
		}
	}
}
