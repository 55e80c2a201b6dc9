/*
 * Draws a highlight as four separate lines traced around the bounding rectangle of the highlight
 * shape, with the supplied line drawing deciding how each edge is rendered. The two constructors
 * differ only in whether object data is passed to the base. Both reject a missing line drawing, so
 * Draw can use it without a check.
 */
namespace bradeto.Lib.Controls.ChemEdit.Highlights
{
	using System;
	using System.Drawing;
	using bradeto.Lib.Controls.ChemEdit.ObjectData;
	using bradeto.Lib.Controls.ChemEdit.Tools;
	using bradeto.Lib.Controls.ChemEdit.Shapes;
	using bradeto.Lib.Controls.ChemEdit.Visualization.General;
	using DH = bradeto.Lib.Drawing.DrawingHelpers;
	using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;
	
	/// <summary>
	/// Standard highlight with lines
	/// </summary>
	internal class StandardLinedHighlight : StandardHighlight
	{
		private ILineDrawing _LineDrawing;

		public StandardLinedHighlight(IEditor editor, IEdgeShaped highlightShape, ILineDrawing lineDrawing) : base(editor, highlightShape)
		{
			if (lineDrawing == null)
			{
				throw new ArgumentNullException("LineDrawing may not be null");
			}

			this._LineDrawing = lineDrawing;
		}

		public StandardLinedHighlight(IEditor editor, IEdgeShaped highlightShape, AbstractObjectData objectData, ILineDrawing lineDrawing) : base(editor, highlightShape, objectData)
		{
			if (lineDrawing == null)
			{
				throw new ArgumentNullException("LineDrawing may not be null");
			}

			this._LineDrawing = lineDrawing;
		}

		public ILineDrawing LineDrawing { get { return this._LineDrawing; } }

		public override void Draw(Graphics g, Pen Pen)
		{
			if (g == null || Pen == null)
			{
				return;
			}

			// All four edges add their actions to this one collection, which is drawn with the
			// given pen in a single call after the last edge.
			DH.LineActions lineActions = new DH.LineActions();

			Rectangle r = this.HighlightShape.BoundingRectangle;
			// Each edge hands over its endpoints and center, in the order top, left, bottom,
			// right.
			this._LineDrawing.Create(r.TopLine.P1, r.TopLine.P2, r.TopLine.Center, lineActions);
			this._LineDrawing.Create(r.LeftLine.P1, r.LeftLine.P2, r.LeftLine.Center, lineActions);
			this._LineDrawing.Create(r.BottomLine.P1, r.BottomLine.P2, r.BottomLine.Center, lineActions);
			this._LineDrawing.Create(r.RightLine.P1, r.RightLine.P2, r.RightLine.Center, lineActions);
			lineActions.Draw(g, Pen);
		}
	}
}
