/*
 * Integer-backed key kinds: none, short or long.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace bradeto.Lib.Classes
{
	public enum KeyTypes: int
	{
		None = 0,
		ShortKey = 1,
		LongKey = 2
	}

}
