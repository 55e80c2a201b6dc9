using System;

namespace bradeto.Lib.Controls.ChemEdit
{
	/// <summary>
	/// Raised by a sketch after it has been calculated; handlers read the calculated sketch from
	/// e.Sketch.
	/// </summary>
	internal delegate void SketchCalculatedEventHandler(object sender, SketchCalculatedEventArgs e);

	/// <summary>
	/// Data of the <see cref="Sketch.Calculated"/> event.
	/// </summary>
	internal class SketchCalculatedEventArgs : EventArgs
	{
		private Sketch sketch;

		public SketchCalculatedEventArgs(Sketch sketch)
		{
			this.sketch = sketch;
		}

		/// <summary>The sketch that was calculated.</summary>
		public Sketch Sketch
		{
			get { return sketch; }
		}
	}
}
