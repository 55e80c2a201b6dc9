using System.Drawing;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// The visual object of a lone pair: draws two dots side by side.
	/// </summary>
	internal class LonePairAtom : AbstractAtom {
		//
		private RectangleF leftDot = RectangleF.Empty;
		private RectangleF rightDot = RectangleF.Empty;
		//
		public LonePairAtom(Sketch owner, LonePairAtomData atomData)
			: base(owner, atomData) { }
		//
		public override bool ConnectToCenter { get { return false; } }
		/// <summary>
		/// Returns the rectangles of the two dots.
		/// </summary>
		public override IEdgeShaped BoundingShape {
			get {
				MultiRectangle mr = new MultiRectangle();
				mr.Add(leftDot);
				mr.Add(rightDot);
				return mr;
			}
		}
		//
		public override void Calculate() {
			base.Calculate();
			// the dots are twice a bond wide, their centers a double bond distance apart
			float width = 2 * Sketch.BondConfiguration.BondWidth;
			float distance = Sketch.BondConfiguration.DoubleBondDistance;
			float x = AbstractAtomBaseData.Position.X;
			// Shifted up half a width so the dots are vertically centered on the atom position.
			float y = AbstractAtomBaseData.Position.Y - 0.5f * width;
			// The two dots are squares of side w, with their centers d apart and centered on the
			// position. With BondWidth 1 and DoubleBondDistance 4, w is 2. The left dot spans x-3
			// to x-1 and the right dot spans x+1 to x+3.
			leftDot = new RectangleF(x - 0.5f * (distance + width), y, width, width);
			rightDot = new RectangleF(x + 0.5f * (distance - width), y, width, width);
		}
		//
		public override void Draw() {
			base.Draw();
			Brush brush;
			if (IsHotSpot)
				brush = Sketch.AtomConfiguration.HotSpotBrush;
			else if (ObjectData.Color.IsEmpty)
				brush = Sketch.AtomConfiguration.SymbolBrush;
			else
				brush = new SolidBrush(ObjectData.Color);
			DrawGraphics.FillEllipse(brush, leftDot);
			DrawGraphics.FillEllipse(brush, rightDot);
		}
	}
}
