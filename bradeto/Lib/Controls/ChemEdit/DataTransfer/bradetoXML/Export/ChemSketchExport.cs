#region Using Directives


using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export
{
	/// <summary>
	/// A export filter that exports molecule structures onto the ChemSketch format.
	/// </summary>
	internal sealed class ChemSketchExport
	{
		/// <summary>
		/// Private constructor that prevents from instantiation.
		/// </summary>
		private ChemSketchExport()
		{
		}

		/// <summary>
		/// This entry point always produces the V2 format and passes the container through
		/// unchanged.
		/// </summary>
		public static string Export(ObjectDataContainer container)
		{
			return V2.ChemSketchExport.Export(container);
        }
    }
}
