/*
 * Checks the 2D geometry types with xUnit: how transformations compose and invert, vector angles
 * and lengths, intersections of segments, rays and unbounded straight lines, polygon containment,
 * and the plane sweep that finds close point pairs. Each fact builds its own values and shares no
 * state with the others. Near compares points coordinate by coordinate. Key turns a pair into an
 * order-independent string, so the sweep's pairs can be compared as a set against a brute-force
 * search.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Points;
using Xunit;

namespace drataTix.Tests
{
    // 005's geometry as the editor (009) uses it: transformations of the sketch, intersections of
    // bonds and brackets, shapes that hold points, and the close pairs the atom merging joins.
    public class MathTests
    {
        /// <summary>
        /// A quarter turn in radians, cast once to float to match the float arguments and results
        /// of the types under test.
        /// </summary>
        private const float HalfPi = (float)(Math.PI / 2);

        /// <summary>
        /// Compares to four decimal places, because a float rotation by a quarter turn leaves tiny
        /// residues where an exact 0 is expected.
        /// </summary>
        private static void Near(PointF expected, PointF actual)
        {
            Assert.Equal(expected.X, actual.X, 4);
            Assert.Equal(expected.Y, actual.Y, 4);
        }

        [Fact]
        public void TransformationsApplyInTheirOrderAndInvert()
        {
            TransformationF prepend = new TransformationF();
            prepend.Translate(1, 0);
            // Traced: (1,0) is translated to (2,0), and the quarter turn then takes it
            // counterclockwise to (0,2).
            prepend.Rotate(HalfPi);
            // the prepended rotation comes after the translation
            Near(new PointF(0, 2), prepend.Transform(new PointF(1, 0)));

            TransformationF append = new TransformationF();
            append.Translate(1, 0);
            append.Rotate(HalfPi, TransformationOrders.Append);
            // Each Append puts its step in front of those already there, so the point is scaled
            // first: (1,0) becomes (2,0), is rotated to (0,2), and is translated to (1,2).
            append.Scale(2, 3, TransformationOrders.Append);
            // the appended scaling and rotation come before the translation
            Near(new PointF(1, 2), append.Transform(new PointF(1, 0)));
            // vectors are not moved
            VectorF v = append.Transform(new VectorF(1, 0));
            // The vector goes through the same scale and rotation, (1,0) to (2,0) to (0,2), but
            // gets no translation.
            Assert.Equal(0, v.X, 4);
            Assert.Equal(2, v.Y, 4);

            TransformationF inverse = append.Inverse;
            Near(new PointF(5, -7), inverse.Transform(append.Transform(new PointF(5, -7))));
            // The inverse turns (0,2) back a quarter turn to (2,0) and undoes the scaling to
            // (1,0), again without any translation.
            VectorF back = inverse.Transform(v);
            Assert.Equal(1, back.X, 4);
            Assert.Equal(0, back.Y, 4);
        }

        [Fact]
        public void AnglesRunFromZeroToTwoPiAndNullVectorsHaveNone()
        {
            VectorF e0 = new VectorF(1, 0);
            // The angle runs counterclockwise from the receiver and ignores the target's length,
            // so (0,5) gives a quarter turn and (0,-5) gives three quarters rather than a negative
            // angle.
            Assert.Equal(HalfPi, e0.AngleTo(new VectorF(0, 5)), 4);
            Assert.Equal(3 * HalfPi, e0.AngleTo(new VectorF(0, -5)), 4);
            Assert.Equal(3 * HalfPi, new VectorF(0, -1).AngleToE0, 4);
            // AngleVector rotates by the given angle and keeps the length, turning (2,0) into
            // (0,2).
            VectorF rotated = new VectorF(2, 0).AngleVector(HalfPi);
            Assert.Equal(0, rotated.X, 4);
            Assert.Equal(2, rotated.Y, 4);
            // LengthVector keeps the direction of (3,4), whose length is 5, and rescales it to
            // length 4.
            Assert.Equal(4, new VectorF(3, 4).LengthVector(4).Length, 4);

            // A null vector has no direction, so both taking its angle and rescaling it throw.
            Assert.Throws<NullVectorException>(() => VectorF.Null.AngleToE0);
            Assert.Throws<NullVectorException>(() => e0.AngleTo(VectorF.Null));
            Assert.Throws<NullVectorException>(() => VectorF.Null.LengthVector(1));
        }

        [Fact]
        public void LinesIntersectWhenCrossingOrTouchingAtAnEnd()
        {
            // Filled through the ref overloads with the point where the two objects meet.
            PointF isp = PointF.Null;
            LineF diagonal = new LineF(0, 0, 2, 2);

            Assert.True(diagonal.Intersects(new LineF(0, 2, 2, 0), ref isp));
            Near(new PointF(1, 1), isp);
            // A segment that only touches at a shared endpoint, (2,2), still counts as
            // intersecting.
            Near(new PointF(2, 2), diagonal.Intersection(new LineF(2, 2, 3, 0)));
            // The vertical line at x = 3 would meet the diagonal's extension at (3,3), but the
            // diagonal segment stops at x = 2.
            Assert.False(diagonal.Intersects(new LineF(3, 0, 3, 5)));
            // This segment lies on y = x - 1, parallel to the diagonal, so Intersects is false and
            // Intersection throws.
            Assert.False(diagonal.Intersects(new LineF(1, 0, 3, 2)));
            Assert.Throws<NoIntersectionException>(() => diagonal.Intersection(new LineF(1, 0, 3, 2)));

            Assert.True(diagonal.Intersects(new RayF(new PointF(0, 1), new VectorF(1, 0)), ref isp));
            Near(new PointF(1, 1), isp);
            // Pointing left from (0,1), the ray's line would meet the diagonal at (1,1), but that
            // point lies behind its start.
            Assert.False(diagonal.Intersects(new RayF(new PointF(0, 1), new VectorF(-1, 0)), ref isp));
        }

        [Fact]
        public void RaysAndStraightLinesIntersectOnlyAhead()
        {
            RayF ray = new RayF(new PointF(0, 0), new VectorF(1, 0));
            // Both rays meet at (2,0), which lies ahead of each of them.
            Near(new PointF(2, 0), ray.Intersection(new RayF(new PointF(2, -1), new VectorF(0, 1))));
            // The second ray starts below the x axis and points further down, so the crossing at
            // (2,0) lies behind it.
            Assert.Throws<NoIntersectionException>(() => ray.Intersection(new RayF(new PointF(2, -1), new VectorF(0, -1))));
            // Parallel rays never meet.
            Assert.Throws<NoIntersectionException>(() => ray.Intersection(new RayF(new PointF(0, 1), new VectorF(1, 0))));

            StraightLineF line = new StraightLineF(new PointF(-3, -1), new PointF(-3, 1));
            // The vertical line x = -3 lies behind a ray pointing to +x from the origin.
            Assert.Throws<NoIntersectionException>(() => ray.Intersection(line));
            // Unbounded lines meet wherever their extensions cross, here at (-3,0) on the negative
            // side.
            Near(new PointF(-3, 0), line.Intersection(new StraightLineF(new PointF(0, 0), new VectorF(1, 0))));
            // Direction (0,2) through the origin gives the line x = 0, parallel to x = -3.
            Assert.Throws<NoIntersectionException>(() => line.Intersection(new StraightLineF(new PointF(0, 0), new VectorF(0, 2))));
            Near(new PointF(-3, 0), line.Intersection(new RayF(new PointF(0, 0), new VectorF(-1, 0))));
        }

        [Fact]
        public void PolygonHoldsInnerEdgeAndCornerPoints()
        {
            // an L-shaped, concave polygon
            PolygonF l = new PolygonF(new PointF[] {
                new PointF(0, 0), new PointF(4, 0), new PointF(4, 1), new PointF(1, 1), new PointF(1, 4), new PointF(0, 4) });

            // The first two points lie inside the two arms, the next two on the bottom edge and on
            // the inner corner, which count as inside.
            Assert.True(l.Contains(new PointF(0.5f, 3)));
            Assert.True(l.Contains(new PointF(3, 0.5f)));
            Assert.True(l.Contains(new PointF(2, 0)));
            Assert.True(l.Contains(new PointF(4, 1)));
            // (3,3) lies in the square that the concave corner cuts away; (-1,2) lies left of the
            // shape.
            Assert.False(l.Contains(new PointF(3, 3)));
            Assert.False(l.Contains(new PointF(-1, 2)));
            // Two points are refused as a polygon.
            Assert.Throws<ArgumentOutOfRangeException>(() => new PolygonF(new PointF[] { new PointF(0, 0), new PointF(1, 1) }));
        }

        [Fact]
        public void PlaneSweepFindsExactlyTheClosePairsOfOtherGroups()
        {
            // A fixed seed gives the same 200 points on every run, on a quarter grid from 0 to
            // 49.75, so distances of exactly 1.5 can occur.
            Random random = new Random(7);
            PSPointF[] points = new PSPointF[200];
            for (int i = 0; i < points.Length; i++)
                points[i] = new PSPointF(new PointF(random.Next(0, 200) / 4f, random.Next(0, 200) / 4f), i, i % 5 == 0 ? -1 : i % 3);
            List<PSPointF> all = new List<PSPointF>(points);

            HashSet<string> expected = new HashSet<string>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].Group < 0 || all[i].Group != all[j].Group) && (all[i].Point - all[j].Point).Length <= 1.5f)
                        expected.Add(Key(all[i], all[j]));

            PSPairF[] pairs = PlaneSweep.SweepF(points, 1.5f);

            HashSet<string> found = new HashSet<string>();
            // Add returns false for a duplicate, so each pair must be reported only once.
            foreach (PSPairF pair in pairs)
                Assert.True(found.Add(Key(pair.P1, pair.P2)));
            // Guards against the test passing on two empty sets.
            Assert.NotEmpty(expected);
            Assert.Equal(expected, found);
        }

        private static string Key(PSPointF a, PSPointF b)
        {
            // The hint is cast back to the index it was given, and sorting makes (17,3) and (3,17)
            // both "3-17".
            int i = (int)a.Hint, j = (int)b.Hint;
            return Math.Min(i, j) + "-" + Math.Max(i, j);
        }
    }
}
