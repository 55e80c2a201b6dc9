using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.Tools;
using System.Drawing;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Classes.Math;
using PointF = System.Drawing.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Utils {
	/// <summary>
	/// Abstract base class for atom merging previewers.
	/// </summary>
	internal abstract class AtomMergingPreviewerBase {
		//
		private IEditor editor;
		private List<AtomMergePair> atomMergePairs = new List<AtomMergePair>();
		/// <summary>
		/// Holds one four-point array per entry of atomMergePairs, in the same order, so each
		/// spline matches its pair.
		/// </summary>
		private List<PointF[]> atomMergePoints = new List<PointF[]>();
		private const float splineDist = 8;
		private float maxDist;
		//
		/// <summary>
		/// The implementaion of thsi method determines all pairs of atoms to be merged.
		/// </summary>
		/// <returns>A list of AtomMergePairs.</returns>
		protected abstract List<AtomMergePair> GetAtomMergePairs();
		/// <summary>
		/// Provides access to the IEditor instance.
		/// </summary>
		protected IEditor Editor { get { return editor; } }
		/// <summary>
		/// Gets the maxDist to use in the implementation.
		/// </summary>
		protected float MaxDist { get { return maxDist; } }
		/// <summary>
		/// Provides access to the list of atom merge pairs.
		/// </summary>
		public List<AtomMergePair> AtomMergePairs { get { return atomMergePairs; } }
		//
		protected AtomMergingPreviewerBase(IEditor editor, float maxDist) {
			this.editor = editor;
			this.maxDist = maxDist;
		}
		//
		public void SetMergePairs() {
			// Repaints the old splines' areas before the points are dropped; the call after
			// rebuilding repaints the new ones.
			InvalidateAtomMergePoints();
			atomMergePoints.Clear();
			//
			atomMergePairs = GetAtomMergePairs();
			foreach (AtomMergePair amp in atomMergePairs)
				atomMergePoints.Add(GetPointsForPair(amp));
			//
			InvalidateAtomMergePoints();
		}
		/// <summary>
		/// Only the drawn points are cleared; AtomMergePairs still returns the last computed pairs.
		/// </summary>
		public void Clear() {
			InvalidateAtomMergePoints();
			atomMergePoints.Clear();
		}
		/// <summary>
		/// Returns four points to draw a spline connecting two atoms.
		/// </summary>
		/// <param name="pair">The pair of atoms to be highlighted by a spline.</param>
		/// <returns>A PointF[4] array of PointF instances.</returns>
		private PointF[] GetPointsForPair(AtomMergePair pair) {
			PointF[] points = new PointF[4];
			LineF line = new LineF(pair.KeepAtom.Position, pair.RemoveAtom.Position);
			VectorF ortho1, ortho2, vec;
			// Atoms at the same position give a zero vector, so fixed 8-unit offsets are used
			// instead of scaling it.
			if (line.V.Length > 0) {
				vec = line.V.LengthVector(splineDist);
				ortho1 = vec.AngleVector(MathRoutines.Deg2Rad(135));
				ortho2 = vec.AngleVector(MathRoutines.Deg2Rad(225));
			} else {
				ortho1 = new VectorF(0, splineDist);
				ortho2 = new VectorF(splineDist, 0);
			}
			// The offsets are added at P1 and subtracted at P2, so the four points straddle both
			// atoms and the curve encloses them.
			points[0] = (line.P1 + ortho1).DrawingPoint;
			points[1] = (line.P1 + ortho2).DrawingPoint;
			points[2] = (line.P2 - ortho1).DrawingPoint;
			points[3] = (line.P2 - ortho2).DrawingPoint;
			return points;
		}
		/// <summary>
		/// Invalidates the surrounding area of all atoms to be merged.
		/// </summary>
		public void InvalidateAtomMergePoints() {
			foreach (PointF[] cps in atomMergePoints) {
				Rectangle rect = GetBoundingRectangleOf(cps);
				// A closed curve with tension 1 can bulge past its control points, so the area is
				// padded by 20 beyond their bounds.
				rect.Inflate(20);
				editor.Invalidate(rect);
			}
		}
		/// <summary>
		/// Returns the Rectangle enclosing an array of PointF objects.
		/// </summary>
		/// <param name="points">The array of points.</param>
		/// <returns>The rectangle enclosing all points.</returns>
		private Rectangle GetBoundingRectangleOf(PointF[] points) {
			// Arrays here always hold four points; an empty array would keep the MaxValue/MinValue
			// seeds and give a meaningless rectangle.
			float left = float.MaxValue, right = float.MinValue,
				top = float.MaxValue, bottom = float.MinValue;
			foreach (PointF pt in points) {
				if (pt.X < left) left = pt.X;
				if (pt.Y < top) top = pt.Y;
				if (pt.X > right) right = pt.X;
				if (pt.Y > bottom) bottom = pt.Y;
			}
			return new Rectangle(left, top, right - left, bottom - top);
		}
		/// <summary>
		/// Draws the spline to connect, indicating to merge the two atoms within the pair.
		/// </summary>
		/// <param name="g"></param>
		public void DrawMergeSplines(Graphics g) {
			Pen p = new Pen(editor.EditConfiguration.HighlightColor, 1);
			foreach (PointF[] cps in atomMergePoints)
				g.DrawClosedCurve(p, cps, 1, System.Drawing.Drawing2D.FillMode.Winding);
		}
	}
}
