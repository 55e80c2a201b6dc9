namespace bradeto.Lib.Controls.ChemEdit.Highlights
{
	using System.Drawing;
	using bradeto.Lib.Controls.ChemEdit.ObjectData;
	using bradeto.Lib.Controls.ChemEdit.Tools;
	using bradeto.Lib.Controls.ChemEdit.Shapes;

	/// <summary>
	/// A highlight that frames its shape with the editor's highlight color and width; it may
	/// stand for an object data.
	/// </summary>
	internal class StandardHighlight : AbstractHighlight
	{
		private AbstractObjectData _ObjectData = null;

		public StandardHighlight(IEditor editor, IEdgeShaped highlightShape) : base(editor, highlightShape)
		{
		}

		public StandardHighlight(IEditor editor, IEdgeShaped highlightShape, AbstractObjectData objectData) : base(editor, highlightShape)
		{
			this._ObjectData = objectData;
		}

		/// <summary>The highlighted object data, or null.</summary>
		public AbstractObjectData ObjectData { get { return this._ObjectData; } }

		public override void Draw(Graphics g)
		{
			// A new pen is made on every call with the current highlight color and width, and it
			// is disposed after drawing.
			using (Pen pen = new Pen(Editor.EditConfiguration.HighlightColor, Editor.EditConfiguration.HighlightBorderWidth))
			{
				Draw(g, pen);
			}
		}

		public override void Draw(Graphics g, Pen Pen)
		{
			// A null graphics or pen draws nothing instead of throwing.
			if (g == null || Pen == null)
			{
				return;
			}

			this.HighlightShape.Frame(g, Pen);
		}
	}
}
