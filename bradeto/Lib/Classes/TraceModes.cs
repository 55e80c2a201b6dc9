/*
 * Integer-backed trace severities, from Debug at zero to Info at five.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace bradeto.Lib.Classes
{
	public enum TraceModes: int
	{
		Debug = 0,
		Fatal = 1,
		Error = 2,
		Warning = 3,
		Success = 4,
		Info = 5
	}
}
