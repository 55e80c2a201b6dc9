using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using bradeto.Lib.Classes;

using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
	/// <summary>
	/// Abstract tool data base class.
	/// </summary>
	public abstract class ToolData
	{
		/// <summary>
		/// Create an instance of a <see cref="ToolData"/>.
		/// </summary>
		protected ToolData()
		{
		}
	}

}
