using System;
using System.Drawing;
using System.Collections;

namespace bradeto.Lib.Drawing.DrawingHelpers
{
	/// <summary>
	/// A single move or draw action of a line drawing.
	/// </summary>
	[Serializable]
	public class LineAction : ICloneable
	{
		public enum Actions
		{
			/// <summary>
			/// Move the current position to the specified coordinates.
			/// </summary>
			Move,

			/// <summary>
			/// Draw a line from the current position to the specified coordinates.
			/// </summary>
			Draw
		};

		/// <summary>
		/// These fields are read directly by LineActions for drawing and bounds.
		/// </summary>
		internal Actions action;
		internal float x;
		internal float y;

		/// <summary>
		/// Instantiates an object of this class.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public LineAction(Actions action, float x, float y)
		{
			this.action = action;
			this.x = x;
			this.y = y;
		}

		public LineAction(Actions action, PointF p) : this(action, p.X, p.Y)
		{
		}

		/// <summary>
		/// Clones the LineAction object.
		/// <see cref="System.ICloneable"/>
		/// </summary>
		/// <returns>Clone of the LineAction object.</returns>
		public object Clone()
		{
			// All fields are values, so a new instance with the same values is a full copy.
			return new LineAction(action, x, y);
		}

	}

	/// <summary>
	/// A collection of line actions that can be drawn.
	/// </summary>
	[Serializable]
	public class LineActions : IRectangleFBounded
	{
		/// <summary>
		/// Holds only LineAction items; Draw and BoundingRectangleF cast every element.
		/// </summary>
		private ArrayList lineActions;

		public LineActions()
		{
			lineActions = new ArrayList();

		}

		/// <summary>
		/// Adds an action to the collection.
		/// </summary>
		/// <param name="lineAction">LineAction to add.</param>
		public void Add(LineAction lineAction)
		{
			lineActions.Add(lineAction);
		}

		/// <summary>
		/// Clears all line actions.
		/// </summary>
		public void Clear()
		{
			lineActions.Clear();
		}

		/// <summary>
		/// Draws the line actions.
		/// </summary>
		/// <param name="g">The Graphics object.</param>
		/// <param name="pen">The pen to use for drawing.</param>
		public void Draw(Graphics g, Pen pen)
		{
			// Each Move ends the current polyline and starts a new one at its point. Draws append
			// points to it. For example, Move(0,0) Draw(1,0) Move(5,5) Draw(6,6) gives two
			// separate segments. If the first action is a Draw, the line simply starts at its
			// point.
			int i = 0;
			ArrayList points = new ArrayList();
			for(; i < lineActions.Count; i++)
			{
				LineAction action = (LineAction)lineActions[i];

				switch(action.action)
				{
					case LineAction.Actions.Move:
						// If we already have some points, first draw
						// those.
						if(points.Count > 0)
						{
							PointF[] linePoints = new PointF[points.Count];
							for(int j = 0; j < linePoints.Length; j++)
								linePoints[j] = (PointF)points[j];
							// DrawLines needs at least two points, so a Move with no following
							// Draw draws nothing.
							if(linePoints.Length > 1)
								g.DrawLines(pen, linePoints);
							
							// And clear the points in the array.
							points.Clear();
						}
						// Push the start of a new series of points.
						points.Add(new PointF(action.x, action.y));
						break;

					case LineAction.Actions.Draw:
						// Just add a point to the points array.
						points.Add(new PointF(action.x, action.y));
						break;
				}
			}

			// Draw the remaining points, if any.
			if(points.Count > 0)
			{
				PointF[] linePoints = new PointF[points.Count];
				for(int j = 0; j < linePoints.Length; j++)
					linePoints[j] = (PointF)points[j];
				if(linePoints.Length > 1)
					g.DrawLines(pen, linePoints);
			}
		}

		#region Properties

		#region BoundingRectangleF

		/// <summary>
		/// Retrieves the bounding rectangle.
		/// <see cref="IRectangleFBounded.BoundingRectangleF"/>
		/// </summary>
		public RectangleF BoundingRectangleF
		{
			get
			{
				// Move points count as well, including ones that draw nothing, such as a trailing
				// Move.
				if(lineActions.Count == 0)
					return RectangleF.Empty;

				// The extremes are seeded from the first action, not from zero, so the origin is
				// not pulled into the bounds.
				LineAction action = (LineAction)lineActions[0];
				float minX = action.x;
				float minY = action.y;
				float maxX = action.x;
				float maxY = action.y;

				foreach(LineAction la in lineActions)
				{
					if(la.x < minX)
						minX = la.x;
					if(la.x > maxX)
						maxX = la.x;
					if(la.y < minY)
						minY = la.y;
					if(la.y > maxY)
						maxY = la.y;
				}

				return new RectangleF(minX, minY, maxX - minX, maxY - minY);
			}
		}

		#endregion // BoundingRectangleF

		#region Count

		/// <summary>
		/// Retrieves the number of actions.
		/// </summary>
		public int Count
		{
			get{ return lineActions.Count; }
		}

		#endregion // Count

		#endregion // Properties

	}
}
