using System;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Utils
{
	internal static class VisualizationHelper
	{
		/// <summary>
		/// "Shortens" the length of a vector so it maps exactly the outer bounds of an atom depending on the start point
		/// </summary>
		/// <param name="StartPoint">The vectors start point</param>
		/// <param name="Atom">The atom to calculate the vector distance for</param>
		/// <param name="Sketch">The sketch where the atom resides</param>
		/// <returns></returns>
		public static float GetConnectorAtomDistance(PointF StartPoint, AbstractAtomBaseData Atom, Sketch Sketch)
		{
			// Zero is returned when the atom or sketch is missing. GetAtomConnectorEndpoints
			// treats a non-positive length as failure.
			if (Atom == null || Sketch == null)
			{
				return 0;
			}

			//We set the vector end point at 2 * the distance between the start point and the atoms position
			float VectorLength = (float)System.Math.Sqrt((System.Math.Pow((StartPoint.X - Atom.Position.X), 2)
														+ System.Math.Pow((StartPoint.Y - Atom.Position.Y), 2))
														) * 2;

			// The line is twice the centre distance long, so it runs past the atom's centre and
			// through its shape.
			VectorF Direction = new VectorF(StartPoint, Atom.Position);
			LineF Line = new LineF(StartPoint, Direction, VectorLength);

			AbstractAtom AtomShape = (AbstractAtom)Sketch.GetVisualObjectOf(Atom);
			if (AtomShape == null)
			{
				//Can't cast atom shape so use the vector length as fall back value
				Line.Length = (float)System.Math.Sqrt(
								System.Math.Pow(StartPoint.X - Atom.Position.X, 2)
								+
								System.Math.Pow(StartPoint.Y - Atom.Position.Y, 2)
								);
			}
			else
			{
				//set the vector length to the exact distance where the linesegment ends on the atom shape
				IEdgeShaped edges = AtomShape.BoundingShape;
				// Every intersecting edge overwrites Length. Later edges are tested against the
				// already shortened line, and the last hit wins.
				for (int Index = 0; Index < edges.EdgeCount; Index++)
				{
					LineF CurrentEdge = edges.GetEdge(Index);
					if (CurrentEdge.Intersects(Line))
					{
						PointF IntersectionPoint = CurrentEdge.Intersection(Line);
						float VectorDistance = (float)System.Math.Sqrt(
							System.Math.Pow(StartPoint.X - IntersectionPoint.X, 2)
							+ System.Math.Pow(StartPoint.Y - IntersectionPoint.Y, 2)
							);

						//"Shorten" the line segment length only by the intersection distance
						Line.Length = VectorDistance;
					}
				} 
			}

			// The configured gap keeps the bond off the atom symbol. The result can be zero or
			// negative when the start point lies close to the atom.
			return Line.Length - Sketch.BondConfiguration.AtomSymbolDistance;
		}

		/// <summary>
		/// Gets the start point, end point and reference point for an atom connector including both atom shapes in the calculation
		/// </summary>
		/// <param name="Atom1">The first atom in the connector</param>
		/// <param name="Atom2">The last atom in the connector</param>
		/// <param name="Sketch">The sketch where the atoms resides (needed to retrieve configuration data)</param>
		/// <param name="StartPoint">Output: The connectors start point</param>
		/// <param name="EndPoint">Output: The connectors end point</param>
		/// <param name="ReferencePoint">Output: The connectors reference point (at half the distance between both end points)</param>
		/// <returns>Indicates wheter this method has finished successfully</returns>
		public static bool GetAtomConnectorEndpoints(AbstractAtomBaseData Atom1, AbstractAtomBaseData Atom2, Sketch Sketch, out PointF StartPoint, out PointF EndPoint, out PointF ReferencePoint)
		{
			StartPoint = new PointF();
			EndPoint = new PointF();
			ReferencePoint = new PointF();
			
			if (Atom1 == null || Atom2 == null || Sketch == null)
			{
				return false;
			}

			// The connector is first aimed from Atom2 to Atom1 and trimmed at Atom1's shape,
			// giving EndPoint. The start is then trimmed from that EndPoint back toward Atom2, so
			// the order of the two passes matters.
			StartPoint = Atom2.Position;
			EndPoint = Atom1.Position;

			VectorF Temp = new VectorF(StartPoint, EndPoint);
			Temp = (VectorF)Temp.LengthVector(GetConnectorAtomDistance(StartPoint, Atom1, Sketch));
			// A non-positive length means the shapes and gaps leave no room for a connector.
			if (Temp.Length <= 0) return false;
			EndPoint = Atom2.Position + Temp;
			Temp = (VectorF)Temp.LengthVector(GetConnectorAtomDistance(EndPoint, Atom2, Sketch));

			if (Temp.Length <= 0) return false;
			StartPoint = EndPoint - Temp;

			// The midpoint of the trimmed segment is StartPoint plus half of Temp.
			ReferencePoint = StartPoint + Temp.LengthVector(Temp.Length / 2); ;
			return true;
		}
	}
}
