using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Containers
{
	/// <summary>
	/// The sketch's container of all visual objects: draws them, those with the higher
	/// drawing priority first, and on screen only those inside the sketch's clip rectangle.
	/// </summary>
	internal class VisualObjectContainer : AbstractVisualObjectContainer
	{
		public VisualObjectContainer(Sketch sketch, ObjectDataContainer dataContainer) :
			base(sketch, dataContainer)
		{}

		/// <summary>
		/// A freshly sorted copy on every call; ArrayList.Sort is unstable, so equal priorities
		/// draw in no fixed order.
		/// </summary>
		private ArrayList DrawingOrder
		{
			get
			{
				ArrayList result = new ArrayList(ContainedVisualObjects);
				result.Sort(new DrawingPriorityComparer());
				return result;
			}
		}

		public override void Draw()
		{
			bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle clipRect = Sketch.ClipRect;
			foreach (AbstractVisualObject obj in DrawingOrder)
			{
				// Skipped only if a clip rectangle exists and the object's invalidation rectangle
				// lies outside it.
				if (clipRect != null && obj.BoundingRectangle != null && !clipRect.Intersects(obj.InvalidationRectangle))
					continue;
				obj.Draw();
			}
		}

		/// <summary>
		/// Draws all visual objects on the sketch's drawing graphics, e.g. a printer page.
		/// </summary>
		public void Print()
		{
			foreach (AbstractVisualObject obj in DrawingOrder)
				obj.Draw();
		}

		private class DrawingPriorityComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				// Comparing y against x reverses the order, so the higher DrawingPriority comes
				// first.
				return ((AbstractVisualObject)y).DrawingPriority.CompareTo(((AbstractVisualObject)x).DrawingPriority);
			}
		}
	}
}
