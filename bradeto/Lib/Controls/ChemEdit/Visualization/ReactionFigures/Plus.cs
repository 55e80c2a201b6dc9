/*
 * Draws the plus sign of a reaction. Calculate rebuilds two strokes, each PlusLength long and
 * crossing at the plus's position. Draw strokes them with a pen of the configured width in either
 * the object's color or the configured brush. BoundingShape is taken from the same strokes, so it
 * reflects the last Calculate.
 */
using System;
using System.Drawing;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.ReactionFigures
	{
	internal class Plus : AbstractVisualObject
		{
		public Plus(Sketch sketch, PlusData plusData) : base(sketch,plusData){}

		/// <summary>
		/// Move/draw commands rebuilt by each Calculate and replayed by Draw.
		/// </summary>
		private LineActions lineActions = new LineActions();

		public override void Calculate()
			{
			base.Calculate();
			
			// Clearing first stops repeated Calculate calls from piling up strokes.
			lineActions.Clear();

			// Each arm reaches half the length from the center. For example, a length of 10 at
			// (50,50) gives a horizontal stroke from x 45 to 55 and a vertical stroke from y 45 to
			// 55.
			float l=this.Sketch.ReactionConfiguration.PlusLength;
			bradeto.Lib.Classes.Math.Math2D.PointF p=((PlusData)ObjectData).Position;

			lineActions.Add(new LineAction(LineAction.Actions.Move,new System.Drawing.PointF(p.X-.5f*l,p.Y        )));
			lineActions.Add(new LineAction(LineAction.Actions.Draw,new System.Drawing.PointF(p.X+.5f*l,p.Y        )));
			lineActions.Add(new LineAction(LineAction.Actions.Move,new System.Drawing.PointF( p.X       ,p.Y-.5f*l)));
			lineActions.Add(new LineAction(LineAction.Actions.Draw,new System.Drawing.PointF( p.X       ,p.Y+.5f*l)));					
			}

		public override void Draw()
			{
			base.Draw();
			
			Pen pen;
			// An empty object color means the configured plus brush is used, and any other color
			// overrides it.
			if(ObjectData.Color.IsEmpty)
				pen = new Pen(this.Sketch.ReactionConfiguration.PlusBrush,this.Sketch.ReactionConfiguration.PlusWidth);
			else
				pen = new Pen(this.ObjectData.Color,this.Sketch.ReactionConfiguration.PlusWidth);

			lineActions.Draw(DrawGraphics,pen);
			}

		/// <summary>
		/// Built from lineActions, so it is only current after Calculate has run.
		/// </summary>
		public override bradeto.Lib.Controls.ChemEdit.Shapes.IEdgeShaped BoundingShape
			{ get{return new bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle(this.lineActions.BoundingRectangleF);} }
		}
	}
