using System.Collections.Generic;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	/// <summary>
	/// A row of formula items (a fragment, a molecule, a reaction), laid out from left to right
	/// on one line.
	/// </summary>
	internal abstract class FormulaContainer : IFormulaItem
	{
		private List<IFormulaItem> items = new List<IFormulaItem>();
		private float x;
		private float y;

		/// <summary>
		/// The items of this container, from left to right.
		/// </summary>
		public List<IFormulaItem> Items
		{
			get
			{
				return this.items;
			}
		}

		#region IFormulaItem Members

		/// <summary>
		/// Places the items one after the other, starting at <paramref name="x"/>, all on the line <paramref name="y"/>.
		/// </summary>
		public virtual void Set(Graphics g, FormulaMassConfiguration conf, float x, float y)
		{
			// Kept so that an empty container still reports where it was placed.
			this.x = x;
			this.y = y;
			foreach (IFormulaItem item in this.items)
			{
				// Each item is Set before its width is read, because its bounds are valid only
				// after Set. The items abut with no space between them.
				item.Set(g, conf, x, y);
				x += item.BoundingRectangleF.Width;
			}
		}

		/// <summary>
		/// Draws all items.
		/// </summary>
		public virtual void Draw(Graphics g, FormulaMassConfiguration conf)
		{
			foreach (IFormulaItem item in this.items)
			{
				item.Draw(g, conf);
			}
		}

		#endregion

		#region IRectangleFBounded Members

		/// <summary>
		/// The union of the items' rectangles; an empty container is a point at its position.
		/// </summary>
		public virtual RectangleF BoundingRectangleF
		{
			get
			{
				if (this.items.Count == 0)
				{
					// Before any Set, this is a point at 0,0.
					return new RectangleF(this.x, this.y, 0, 0);
				}
				RectangleF recF = this.items[0].BoundingRectangleF;
				for (int i = 1; i < this.items.Count; i++)
				{
					recF = RectangleF.Union(recF, this.items[i].BoundingRectangleF);
				}
				return recF;
			}
		}

		#endregion
	}
}
