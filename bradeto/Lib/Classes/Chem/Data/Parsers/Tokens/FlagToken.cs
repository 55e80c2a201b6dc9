/*
 * Token marking a line end, the end of input, or an invalid position; an Invalid flag answers
 * false to both end checks.
 */
using System;

namespace bradeto.Lib.Classes.Chem.Data.Parsers.Tokens
{
	internal class FlagToken : SimpleToken
	{
		internal enum Flags
		{
			LineEnd,
			FileEnd,
			Invalid
		}

		Flags flag;

		internal FlagToken(Flags flag, int line, int column) : base(line, column)
		{
			this.flag = flag;
		}

		internal override bool IsFileEnd()
		{
			return flag == Flags.FileEnd;
		}

		internal override bool IsLineEnd()
		{
			return flag == Flags.LineEnd;
		}
	}
}
