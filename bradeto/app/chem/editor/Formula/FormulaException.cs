/*
 * Exception the formula parser throws on input it cannot read.
 */
using System;

namespace bradeto.app.chem.editor.Formula
{

	internal class FormulaException: ApplicationException
	{
		public FormulaException( string message) : base( message)
		{
		}
	}
}
