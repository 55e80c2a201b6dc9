using System;

namespace bradeto.Lib.Controls.ChemEdit.Grids
{
	public delegate void GridClickedEventHandler(object sender, GridClickedEventArgs e);

	/// <summary>
	/// Arguments of GridClicked-events.
	/// </summary>
	public class GridClickedEventArgs : EventArgs
	{
		private int index;

		/// <summary>
		/// Only code in this assembly can create these arguments, and the index cannot change
		/// afterwards.
		/// </summary>
		internal GridClickedEventArgs(int index)
		{
			this.index = index;
		}

		/// <summary>
		/// Gets the index of the clicked cell.
		/// </summary>
		public int Index
		{
			get { return index; }
		}
	}
}
