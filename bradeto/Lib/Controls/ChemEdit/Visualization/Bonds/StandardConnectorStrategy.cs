/*
 * Works out where a bond's drawn end meets an atom, returning ConnectingInfo objects of front, ray
 * or arrow shape. GetConnectionInfo picks the calculation from the bond end's runtime type, then
 * from the atom's ConnectToCenter flag. Center variants build points around the atom position and
 * may pull them onto neighbouring bonds. Border variants use GetAlpha to move a segment as wide as
 * the bond end along its center ray until it meets the atom's bounding shape. Angle, direction and
 * bisector helpers orient both bonds from their shared atom.
 */
using System;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Summary description for StandardConnectorStrategy.
	/// </summary>
	internal class StandardConnectorStrategy : IConnectorStrategy
	{
		#region IConnectorStrategy Member
		public ConnectingInfo GetConnectionInfo(AbstractAtom atom, BondEnd bondEnd)
		{
			// A bond end of any other type yields null, so callers must handle a missing result.
			if (bondEnd is BondEndFront)
				return GetConnectingInfoFront(atom, (BondEndFront) bondEnd);
			else if (bondEnd is BondEndRays)
				return GetConnectingInfoRays(atom, (BondEndRays) bondEnd);
			else if (bondEnd is BondEndArrow)
				return GetConnectingInfoArrow(atom, (BondEndArrow) bondEnd);
			else
				return null;
		}
		#endregion

		# region Calc Front Endings

		/// <summary>
		/// Calculates the connecting points at a front bond end.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoFront GetConnectingInfoFront(AbstractAtom atom, BondEndFront bondEnd)
		{
			if (atom.ConnectToCenter)
				return GetConnectingInfoFrontToCenter(atom, bondEnd);
			else
				return GetConnectingInfoFrontToBorder(atom, bondEnd);
		}

		/// <summary>
		/// Calculates the front bond connectors to the center of the atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoFront GetConnectingInfoFrontToCenter(AbstractAtom atom, BondEndFront bondEnd)
		{
			// 1. calc connecting points
			float d = 0.5f * bondEnd.FrontWidth;
			// v is the front's half width turned 90° from the center ray. With a FrontWidth of 4,
			// p1 and p2 lie 2 units either side of the atom position.
			VectorF v = bondEnd.CenterRay.Direction.AngleVector(MathRoutines.Deg2Rad(90f)).LengthVector(d);
			PointF p1 = atom.AbstractAtomBaseData.Position + v;
			PointF p2 = atom.AbstractAtomBaseData.Position - v;
			PointF pc = atom.AbstractAtomBaseData.Position;

			// Without ToBond adaption the unadjusted corner points are returned, with the adapted
			// flag false.
			if (bondEnd.AdaptionType != BondAdaptionType.ToBond)
				return new ConnectingInfoFront(pc, false, p2, p1);

			// 2. adapt connecting points to visible bonds
			AbstractBond clockwiseBond, anticlockwiseBond;
			atom.GetAdaptableAdjacentBondsTo(bondEnd.Bond, out clockwiseBond, out anticlockwiseBond);

			// A neighbour is used only when the angle to it lies between 30° and 160° inclusive. A
			// missing neighbour, or one sharing no atom (angle 0), is skipped.
			bool adaptClockwise = clockwiseBond != null && MathRoutines.InRangeClosed(30, 160, BondAngleClockwise(bondEnd.Bond, clockwiseBond));
			bool adaptAnticlockwise = anticlockwiseBond != null && MathRoutines.InRangeClosed(30, 160, BondAngleAnticlockwise(bondEnd.Bond, anticlockwiseBond));
			bool adapted = false;

			if (adaptClockwise)
			{
				// The corner ray runs from the center ray's base point through p2. p2 moves to
				// where that ray meets the clockwise neighbour bond, and stays put if they do not
				// meet.
				RayF r1 = new RayF(bondEnd.CenterRay.BasePoint, p2);
				RayF r2 = GetBondRayFromCommonFigure(bondEnd.Bond, clockwiseBond);
				adapted = r1.Intersects(r2, ref p2);
			}
			bool adapted2 = false;

			if (adaptAnticlockwise)
			{
				// Same step for the other side, moving p1 onto the anticlockwise neighbour bond.
				RayF r1 = new RayF(bondEnd.CenterRay.BasePoint, p1);
				RayF r2 = GetBondRayFromCommonFigure(bondEnd.Bond, anticlockwiseBond);
				adapted2 = r1.Intersects(r2, ref p1);
			}
			// adapted is true if either side found an intersection. Note the corner order: p2,
			// then p1.
			return new ConnectingInfoFront(pc, adapted || adapted2, p2, p1);
		}

		/// <summary>
		/// Calculates the front bond connectors to the specified border.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoFront GetConnectingInfoFrontToBorder(AbstractAtom atom, BondEndFront bondEnd)
		{
			// 1. calc connecting points
			float d = 0.5f * bondEnd.FrontWidth;
			VectorF v = bondEnd.CenterRay.Direction.AngleVector(MathRoutines.Deg2Rad(90f)).LengthVector(d);
			// p1 is one edge of the front. deltaL = -2v reaches the other edge, so GetAlpha moves
			// the whole front width, not just the center line.
			PointF p1 = bondEnd.CenterRay.BasePoint + v;
			VectorF d1l = bondEnd.CenterRay.Direction;
			VectorF deltaL = -2f * v;
			float alpha = this.GetAlpha(p1, d1l, deltaL, atom.BoundingShape, bondEnd.FigureDistance);
			// The center point and both corners are moved alpha times the direction, so the front
			// stops where its wide edge first meets the atom's border.
			PointF p2 = bondEnd.CenterRay.BasePoint + alpha * d1l - v;
			PointF p3 = bondEnd.CenterRay.BasePoint + alpha * d1l + v;
			PointF pc = bondEnd.CenterRay.BasePoint + alpha * d1l;

			return new ConnectingInfoFront(pc, false, p2, p3);
		}

		# endregion

		#region Calc Ray Endings
		
		/// <summary>
		/// Calculates the ray bond end connecting points.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoRays GetConnectingInfoRays(AbstractAtom atom, BondEndRays bondEnd)
		{
			if (atom.ConnectToCenter)
				return GetConnectingInfoRaysToCenter(atom, bondEnd);
			else
				return GetConnectingInfoRaysToBorder(atom, bondEnd);
		}

		/// <summary>
		/// Calculates the connecting points for bond end with rays, deriving from a given atom position.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoRays GetConnectingInfoRaysToCenter(AbstractAtom atom, BondEndRays bondEnd)
		{		
			// 1. calc connecting points
			ConnectingInfoRays cips = new ConnectingInfoRays(atom.AbstractAtomBaseData.Position);
			// Each additional ray is cut by the line through the atom position at right angles to
			// the center ray.
			StraightLineF line = new StraightLineF(atom.AbstractAtomBaseData.Position, bondEnd.CenterRay.Direction.AngleVector(MathRoutines.Deg2Rad(90f)));
			AbstractBond b1, b2;
			foreach (RayF ray in bondEnd.AdditionalRays)
			{
				PointF p = ray.Intersection(line);


				switch (bondEnd.AdaptionType)
				{
					case BondAdaptionType.None:
						// nothing
						break;
					case BondAdaptionType.ToBond:
						// Neighbours are looked up again for each ray; ToBond uses the adaptable
						// adjacent bonds, while Bisector below uses all adjacent bonds.
						atom.GetAdaptableAdjacentBondsTo(bondEnd.Bond, out b1, out b2);
						p = this.AdaptToBond(p, ray, bondEnd, b1, b2);
						break;
					case BondAdaptionType.Bisector:
						atom.GetAdjacentBondsTo(bondEnd.Bond, out b1, out b2);
						p = this.AdaptToBisector(p, ray, bondEnd, b1, b2);						
						break;
				}
				cips.AddConnectingPoint(p);
			}
			return cips;
		}

		/// <summary>
		/// Calculates the connecting points for bond end with rays, deriving from a given atom boundaries.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoRays GetConnectingInfoRaysToBorder(AbstractAtom atom, BondEndRays bondEnd)
		{
			// 1. calc connecting points
			VectorF d1;
			// A zero-length center ray has no usable direction, so a fixed upward offset (0, -1)
			// is used, and the connection line below is vertical to match.
			if (bondEnd.CenterRay.Direction.Length == 0f)
				d1 = new VectorF(0, -1);
			else
				d1 = bondEnd.CenterRay.Direction.AngleVector(MathRoutines.Deg2Rad(270f));

			// The offset has length RayWidth and deltaL spans twice that, so the moved segment
			// covers RayWidth on each side of the center ray.
			d1 = d1.LengthVector(bondEnd.RayWidth);
			PointF p1 = bondEnd.CenterRay.BasePoint + d1;
			VectorF d1l = bondEnd.CenterRay.Direction;
			VectorF deltaL = -2f * d1;
			float alpha = this.GetAlpha(p1, d1l, deltaL, atom.BoundingShape, bondEnd.FigureDistance);
			PointF pc = bondEnd.CenterRay.BasePoint + alpha * d1l;

			ConnectingInfoRays ci = new ConnectingInfoRays(pc);
			StraightLineF connectionLine;
			// The connection line goes through the border point pc, at right angles to the center
			// ray, so every ray ends on one common line.
			if (bondEnd.CenterRay.Direction.Length == 0f)
				connectionLine = new StraightLineF(pc, new VectorF(0, 1));
			else
				connectionLine = new StraightLineF(pc, bondEnd.CenterRay.Direction.AngleVector(MathRoutines.Deg2Rad(90f)));
			foreach (RayF ray in bondEnd.AdditionalRays)
			{
				PointF p = ray.BasePoint;
				// If a ray does not meet the connection line, its connecting point stays at the
				// ray's own base point.
				ray.Intersects(connectionLine, ref p);
				ci.AddConnectingPoint(p);
			}
			return ci;
		}
		#endregion

		/// <summary>
		/// Moves a ray's connecting point onto neighbouring bonds whose angle to this bond lies
		/// between 30° and 160° inclusive. If both sides qualify and both meet the ray, the
		/// anticlockwise result replaces the clockwise one.
		/// </summary>
		private PointF AdaptToBond(PointF p, RayF ray, BondEndRays bondEnd, AbstractBond clockwiseBond, AbstractBond anticlockwiseBond)
		{
			PointF adaptedPoint = p;

			bool checkClockwise = clockwiseBond != null && MathRoutines.InRangeClosed(30, 160, BondAngleClockwise(bondEnd.Bond, clockwiseBond));
			bool checkAnticlockwise = anticlockwiseBond != null && MathRoutines.InRangeClosed(30, 160, BondAngleAnticlockwise(bondEnd.Bond, anticlockwiseBond));

			if (checkClockwise)
			{
				RayF bondRay = this.GetBondRayFromCommonFigure(bondEnd.Bond, clockwiseBond);
				bondRay.Intersects(ray, ref adaptedPoint);
			}

			if (checkAnticlockwise)
			{
				RayF bondRay = this.GetBondRayFromCommonFigure(bondEnd.Bond, anticlockwiseBond);
				bondRay.Intersects(ray, ref adaptedPoint);
			}
			return adaptedPoint;
		}

		/// <summary>
		/// Adapts a connecting point to the bisecting of two bonds.
		/// </summary>
		/// <param name="p"></param>
		/// <param name="ray"></param>
		/// <param name="bondEnd"></param>
		/// <param name="clockwiseBond"></param>
		/// <param name="anticlockwiseBond"></param>
		/// <returns></returns>
		private PointF AdaptToBisector(PointF p, RayF ray, BondEndRays bondEnd, AbstractBond clockwiseBond, AbstractBond anticlockwiseBond)
		{
			PointF adaptedPoint = p;
			// length is the ray's length up to its unadapted point; a bisector point is taken only
			// if it is closer to the ray's base than that.
			float length = (p - ray.BasePoint).Length;

			// This range is wider than in AdaptToBond: 45° to 180° inclusive.
			bool checkClockwise = clockwiseBond != null && MathRoutines.InRangeClosed(45, 180, BondAngleClockwise(bondEnd.Bond, clockwiseBond));
			bool checkAnticlockwise = anticlockwiseBond != null && MathRoutines.InRangeClosed(45, 180, BondAngleAnticlockwise(bondEnd.Bond, anticlockwiseBond));

			if (checkClockwise)
			{
				RayF bondRay = GetBondRayFromCommonFigure(bondEnd.Bond, clockwiseBond);
				PointF intersection = PointF.Null;
				// The bisector is tried only when the ray actually crosses the neighbouring bond.
				bool result = bondRay.Intersects(ray, ref intersection);
				if (result)
				{
					RayF bisectorRay = GetBisectorRay(bondEnd.Bond, clockwiseBond);
					// If the ray misses the bisector, intersection keeps the bond crossing point,
					// and that point is then subject to the same length test.
					ray.Intersects(bisectorRay, ref intersection);
					if ((intersection - ray.BasePoint).Length < length)
					{
						adaptedPoint = intersection;
					}
				}
			}

			// Each side is measured against the original length, not the clockwise result, so when
			// both sides pass, the anticlockwise point wins.
			if (checkAnticlockwise)
			{
				RayF bondRay = GetBondRayFromCommonFigure(bondEnd.Bond, anticlockwiseBond);
				PointF intersection = PointF.Null;
				bool result = bondRay.Intersects(ray, ref intersection);
				if (result)
				{
					RayF bisectorRay = GetBisectorRay(bondEnd.Bond, anticlockwiseBond);
					ray.Intersects(bisectorRay, ref intersection);
					if ((intersection - ray.BasePoint).Length < length)
					{
						adaptedPoint = intersection;
					}
				}
			}
			return adaptedPoint;
		}

		protected float BondAngleClockwise(AbstractBond bond1, AbstractBond bond2)
		{
			VectorF firstVector, secondVector;
			GetVectorsFromCommonFigure(bond1, bond2, out firstVector, out secondVector);

			// Bonds without a shared atom give null vectors and an angle of 0, which is outside
			// every adaption range, so nothing is adapted.
			if (firstVector.IsNullVector || secondVector.IsNullVector)
				return 0f;

			return MathRoutines.Rad2Deg(firstVector.AngleTo(secondVector));
		}

		protected float BondAngleAnticlockwise(AbstractBond bond1, AbstractBond bond2)
		{
			// Example: a clockwise angle of 120° gives 240° anticlockwise, which fails the
			// 30°–160° test.
			return 360f - this.BondAngleClockwise(bond1, bond2);
		}

		protected void GetVectorsFromCommonFigure(AbstractBond bond1, AbstractBond bond2, out VectorF vector1, out VectorF vector2)
		{
			vector1 = VectorF.Null;
			vector2 = VectorF.Null;
			// Flips a bond's line vector when the shared atom is that bond's SecondAtom, so both
			// vectors are oriented the same way with respect to the shared atom.
			if (bond1.FirstAtom == bond2.FirstAtom)
			{
				vector1 = bond1.BondLine.V;
				vector2 = bond2.BondLine.V;
			}
			else if (bond1.FirstAtom == bond2.SecondAtom)
			{
				vector1 = bond1.BondLine.V;
				vector2 = -bond2.BondLine.V;
			}
			else if (bond1.SecondAtom == bond2.FirstAtom)
			{
				vector1 = -bond1.BondLine.V;
				vector2 = bond2.BondLine.V;
			}
			else if (bond1.SecondAtom == bond2.SecondAtom)
			{
				vector1 = -bond1.BondLine.V;
				vector2 = -bond2.BondLine.V;
			}
		}

		private RayF GetBondRayFromCommonFigure(AbstractBond bond1, AbstractBond bond2)
		{
			// The returned ray runs along bond2 and starts at bond2's end that is shared with
			// bond1.
			if (bond1.FirstAtom == bond2.FirstAtom || bond1.SecondAtom == bond2.FirstAtom)
				return new RayF(bond2.BondLine.P1, bond2.BondLine.P2);
			if (bond1.FirstAtom == bond2.SecondAtom || bond2.SecondAtom == bond2.SecondAtom)
				return new RayF(bond2.BondLine.P2, bond2.BondLine.P1);

			return null;
		}

		private RayF GetBisectorRay(AbstractBond bond1, AbstractBond bond2)
		{
			RayF ray1 = null;
			RayF ray2 = null;
			// Both rays start at the shared atom, in the same pattern as
			// GetVectorsFromCommonFigure.
			if (bond1.FirstAtom == bond2.FirstAtom)
			{
				ray1 = new RayF(bond1.BondLine.P1, bond1.BondLine.P2);
				ray2 = new RayF(bond2.BondLine.P1, bond2.BondLine.P2);
			}
			else if (bond1.FirstAtom == bond2.SecondAtom)
			{
				ray1 = new RayF(bond1.BondLine.P1, bond1.BondLine.P2);
				ray2 = new RayF(bond2.BondLine.P2, bond2.BondLine.P1);
			}
			else if (bond1.SecondAtom == bond2.FirstAtom)
			{
				ray1 = new RayF(bond1.BondLine.P2, bond1.BondLine.P1);
				ray2 = new RayF(bond2.BondLine.P1, bond2.BondLine.P2);
			}
			else if (bond1.SecondAtom == bond2.SecondAtom)
			{
				ray1 = new RayF(bond1.BondLine.P2, bond1.BondLine.P1);
				ray2 = new RayF(bond2.BondLine.P2, bond2.BondLine.P1);
			}
			float angle = ray1.Direction.AngleTo(ray2.Direction);
			VectorF v = VectorF.Null;
			// For an angle up to 180°, ray1 is turned by half of it (90° gives 45°). For a larger
			// angle, 180° more is added: 270° gives 135° + 180° = 315°, which bisects the smaller
			// 90° gap on the other side.
			if (angle <= MathRoutines.Deg2Rad(180f))
				v = ray1.Direction.AngleVector(0.5f * angle);
			else
				v = ray1.Direction.AngleVector(0.5f * angle + MathRoutines.Deg2Rad(180f));
			return new RayF(ray1.BasePoint, v);
		}

		/// <summary>
		/// Calculates the factor where the given line (ab, cd) intersects with the edge of a given IEdgeShaped instance.
		/// </summary>
		/// <param name="ab">Support vector of the line.</param>
		/// <param name="cd">Direction vector of the line.</param>
		/// <param name="shaped">The IEdgeShaped instance to calc the edge for.</param>
		/// <returns>The factor till the first intersection.</returns>
		private float GetAlpha(PointF ab, VectorF cd, VectorF ef, IEdgeShaped shaped, float distance)
		{
			// With no bounding shape, alpha is 0, so border points stay at the center ray's base
			// point.
			if (shaped == null)
				return 0;
			// für jede Kante des Shapes test bestimmen wir den kleinstmöglichen alpha wert
			float alpha = float.MaxValue;
			// For each edge, four contacts are tested: each side line of the moving segment
			// against the edge, and the moving segment against each end of the edge. The smallest
			// factor over all edges is kept.
			for (int i = 0; i < shaped.EdgeCount; i++)
			{
				LineF l = shaped.GetEdge(i);
				PointF gh = l.P1;
				VectorF ij = new VectorF(l.P1, l.P2);
				float a = ab.X;
				float b = ab.Y;
				float c = cd.X;
				float d = cd.Y;
				float e = ef.X;
				float f = ef.Y;
				float g = gh.X;
				float h = gh.Y;
				float i1 = ij.X;
				float j = ij.Y;
				// o1 is the cross product of the edge and the direction; when it is zero they are
				// parallel and the side line tests are skipped.
				float o1 = i1 * d - j * c;
				float o2 = c * f - e * d;

				if (o1 != 0)
				{
					// o is the position along the edge where the side line from ab crosses it;
					// only 0 to 1 lies on the edge itself.
					float o = (c * (h - b) - d * (g - a)) / o1;
					if (o >= 0 && o <= 1)
					{
						float alphaTemp = (j * (a - g) - i1 * (b - h)) / o1;
						if (alphaTemp < alpha)
							alpha = alphaTemp;
					}
					// The same test for the second side line, which starts at ab + ef.
					o = (c * (h - b - f) - d * (g - a - e)) / o1;
					if (o >= 0 && o <= 1)
					{
						float alphaTemp = (j * (a + e - g) - i1 * (b + f - h)) / o1;
						if (alphaTemp < alpha)
							alpha = alphaTemp;
					}
				}

				// o3 is the position along the segment from ab to ab + ef at which it reaches the
				// edge's start point gh. If ef is parallel to cd, o2 is zero, float division gives
				// infinity or NaN, and the range test rejects the candidate.
				float o3 = (c * (h - b) - d * (g - a)) / o2;
				if (o3 >= 0 && o3 <= 1)
				{
					float alphaTemp = (f * (g - a) - e * (h - b)) / o2;
					if (alphaTemp < alpha)
						alpha = alphaTemp;
				}

				// The same test for the edge's end point gh + ij.
				o3 = (c * (h + j - b) - d * (g + i1 - a)) / o2;
				if (o3 >= 0 && o3 <= 1)
				{
					float alphaTemp = (f * (g + i1 - a) - e * (h + j - b)) / o2;
					if (alphaTemp < alpha)
						alpha = alphaTemp;
				}
			}

			// Pulls the result back by distance, measured in units of the direction vector. The
			// cap of 1 means the point never goes past one full direction vector, including when
			// no edge was hit and alpha stayed near float.MaxValue.
			alpha -= distance / cd.Length;
			return (float) Math.Min(1, alpha);
		}

		#region Old Stuff

		/// <summary>
		/// Calculates the connecting points for an arrow bond.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoArrow GetConnectingInfoArrow(AbstractAtom atom, BondEndArrow bondEnd)
		{
			if (atom.ConnectToCenter)
				return GetConnectingInfoArrowToCenter(atom, bondEnd);
			else
				return GetConnectingInfoArrowToBorder(atom, bondEnd);
		}

		/// <summary>
		/// Calculates the arrow bond end connectors with respect to an atom by a given position.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoArrow GetConnectingInfoArrowToCenter(AbstractAtom atom, BondEndArrow bondEnd)
		{			
			// 1. calc connecting points
			VectorF dlv = bondEnd.CenterRay.Direction.LengthVector(bondEnd.HeadLength);
			// Example: with HeadLength 8 and HeadWidth 6, the head corners lie 8 units back from
			// the atom position and 3 units to each side.
			float l2 = 0.5f * bondEnd.HeadWidth;
			VectorF dwv = bondEnd.CenterRay.Direction.AngleVector(MathRoutines.Deg2Rad(90f)).LengthVector(l2);
			PointF p1 = atom.AbstractAtomBaseData.Position - dlv + dwv;
			PointF p2 = atom.AbstractAtomBaseData.Position - dlv - dwv;
			PointF p3 = atom.AbstractAtomBaseData.Position - dlv;
			PointF pc = atom.AbstractAtomBaseData.Position;
			// The tip is at the atom position; p3 is the middle of the head's back edge.
			return new ConnectingInfoArrow(pc, p2, p1, p3, bondEnd.FillArrowHead);
		}

		/// <summary>
		/// Calculates the arrow bond end connectors with respect to an atom by a given atom boundaries.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="bondEnd"></param>
		/// <returns></returns>
		private ConnectingInfoArrow GetConnectingInfoArrowToBorder(AbstractAtom atom, BondEndArrow bondEnd)
		{
			// 1. calc connecting points
			float l2 = 0.5f * bondEnd.HeadWidth;
			VectorF dwv = bondEnd.CenterRay.Direction.AngleVector(MathRoutines.Deg2Rad(90f)).LengthVector(l2);
			VectorF dlv = bondEnd.CenterRay.Direction.LengthVector(bondEnd.HeadLength);
			PointF p1 = bondEnd.CenterRay.BasePoint + dwv;
			VectorF dl = bondEnd.CenterRay.Direction;
			VectorF deltaL = -2f * dwv;
			// The sweep width is the head width, so the widest part of the head must clear the
			// atom's border.
			float alpha = this.GetAlpha(p1, dl, deltaL, atom.BoundingShape, bondEnd.FigureDistance);
			PointF p2 = bondEnd.CenterRay.BasePoint - dlv + alpha * dl - dwv;
			PointF p3 = bondEnd.CenterRay.BasePoint - dlv + alpha * dl + dwv;
			PointF p4 = bondEnd.CenterRay.BasePoint - dlv + alpha * dl;
			// p5 is the tip on the border, and the head's corners and back midpoint lie HeadLength
			// behind it.
			PointF p5 = bondEnd.CenterRay.BasePoint + alpha * dl;
			return new ConnectingInfoArrow(p5, p2, p3, p4, bondEnd.FillArrowHead);
		}
		#endregion
	}
}
