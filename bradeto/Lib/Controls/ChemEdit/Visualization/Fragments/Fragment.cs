using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Fragments
{
	/// <summary>
	/// The visual object of a fragment: draws nothing of its own; its shape is the area of its
	/// atoms and bonds (a chiral flag is placed beside it).
	/// </summary>
	internal class Fragment : AbstractVisualObject
	{
		public Fragment(Sketch sketch, FragmentData fragmentData) : base(sketch, fragmentData)
		{
		}

		private FragmentData FragmentData { get { return (FragmentData)this.ObjectData; } }

		/// <summary>Fragments are calculated after their atoms and bonds.</summary>
		public override int CalculationOrder { get { return 3; } }

		/// <summary>The mouse picks a fragment's atoms and bonds, never the fragment (its center distance is the least).</summary>
		public override IEdgeShaped AboveShape { get { return new EmptyShape(); } }

		/// <summary>
		/// Union of the bounding rectangles of the fragment's atom and bond visuals; an empty
		/// rectangle when there are none.
		/// </summary>
		public override IEdgeShaped BoundingShape
		{
			get
			{
				Rectangle result = new Rectangle();
				System.Collections.Generic.List<AbstractObjectData> parts = this.FragmentData.FragmentAtomsAndBonds;
				if (parts == null)
					return result;
				foreach (AbstractObjectData part in parts)
				{
					// Parts with no visual object are skipped rather than failing.
					AbstractVisualObject visual = this.Sketch.GetVisualObjectOf(part);
					if (visual != null)
						result = result.Union(visual.BoundingRectangle);
				}
				return result;
			}
		}
	}
}
