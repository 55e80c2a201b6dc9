/*
 * Holds a list of warnings, starting empty, and a line counter starting at 1.
 */
using System.Collections;

namespace bradeto.Lib.Classes.Chem.Data.Writers
{
	public class WriteResult
	{
		public ArrayList warnings;
		internal int lastWrittenLine;

		internal WriteResult()
		{
			warnings=new ArrayList();
			lastWrittenLine=1;
		}
	}
}
