using bradeto.Lib.Drawing.DrawingHelpers;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	/// <summary>
	/// A piece of a laid out formula (a text, a separator, an arrow or a container of such pieces).
	/// Its <see cref="IRectangleFBounded.BoundingRectangleF"/> is valid after <see cref="Set"/>.
	/// </summary>
	internal interface IFormulaItem : IRectangleFBounded
	{
		/// <summary>
		/// Places the item with its left side at <paramref name="x"/> on the line <paramref name="y"/> of its row.
		/// </summary>
		void Set(Graphics g, FormulaMassConfiguration conf, float x, float y);

		/// <summary>
		/// Draws the item where the last <see cref="Set"/> has placed it.
		/// </summary>
		void Draw(Graphics g, FormulaMassConfiguration conf);
	}
}
