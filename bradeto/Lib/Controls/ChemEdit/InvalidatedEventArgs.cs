using System;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit
{
	internal delegate void InvalidatedEventHandler(object sender, InvalidatedEventArgs e);

	/// <summary>
	/// Data of the <see cref="Sketch.Invalidated"/> event: the area of the sketch to draw anew.
	/// </summary>
	internal class InvalidatedEventArgs : EventArgs
	{
		private Sketch sketch;
		private Rectangle rectangle;

		/// <summary>
		/// Both values are stored as passed, without null checks, and cannot be replaced
		/// afterwards.
		/// </summary>
		public InvalidatedEventArgs(Sketch sketch, Rectangle rectangle)
		{
			this.sketch = sketch;
			this.rectangle = rectangle;
		}

		/// <summary>The sketch that was invalidated.</summary>
		public Sketch Sketch
		{
			get { return sketch; }
		}

		/// <summary>The invalidated area, in sketch coordinates.</summary>
		public Rectangle Rectangle
		{
			get { return rectangle; }
		}
	}
}
