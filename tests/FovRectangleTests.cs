/*
 * Tests FovRectangle, a rectangle placed by its centre with a rotation angle. The first test
 * covers edges, point and rectangle containment, building from points and from IFovRectangle,
 * inflation and emptiness. The second test checks corners after rotation, given in metres, and the
 * overlap between an upright square and rectangles turned by 45 degrees.
 */
using System;
using System.Windows;
using Rendario.Applications.Perseus.Base.Interfaces;
using Rendario.Applications.Perseus.Base.Types;
using Xunit;

namespace Rendario.Applications.Perseus.Base.Tests
{
    public class FovRectangleTests
    {
        /// <summary>
        /// Passes Angle.Empty and then rotationDegrees as the two angle arguments; the tests below
        /// show that these act differently from setting Angle.
        /// </summary>
        static FovRectangle Millimeters(double x, double y, double width, double height, double rotationDegrees = 0)
        {
            return new FovRectangle(Length.FromMillimeters(x), Length.FromMillimeters(y), Length.FromMillimeters(width),
                Length.FromMillimeters(height), Angle.Empty, Angle.FromDegrees(rotationDegrees));
        }

        /// <summary>
        /// Checks to nine decimals, because rotated corners come out of floating-point
        /// trigonometry.
        /// </summary>
        static void AssertPoint(double x, double y, Point point)
        {
            Assert.Equal(x, point.X, 9);
            Assert.Equal(y, point.Y, 9);
        }

        [Fact]
        public void RectanglesHaveEdgesContainAndInflate()
        {
            // x and y give the centre, and Top lies above Bottom: centre (1, 0) with width 2 and
            // height 4 spans 0 to 2 across and -2 to 2 up.
            var fov = Millimeters(1, 0, 2, 4);
            Assert.True(fov.Left == Length.Empty && fov.Right == Length.FromMillimeters(2));
            Assert.True(fov.Top == Length.FromMillimeters(2) && fov.Bottom == Length.FromMillimeters(-2));
            // A point on the edge, here the corner (2, -2), counts as inside.
            Assert.True(fov.Contains(Length.FromMillimeters(2), Length.FromMillimeters(-2)));
            Assert.False(fov.Contains(Length.FromMillimeters(2.1), Length.Empty));
            IFovRectangle contract = fov;
            Assert.True(contract.Contains(Tuple.Create(Length.FromMillimeters(0.5), Length.FromMillimeters(1))));
            Assert.False(contract.Contains(Tuple.Create(Length.FromMillimeters(-0.5), Length.FromMillimeters(1))));
            // Location holds the centre, no Z, and the zero angle as R.
            Assert.True(contract.Location == new Position(Length.FromMillimeters(1), Length.Empty, null, Angle.Empty));

            Assert.True(fov.Contains(Millimeters(2, 2, 1, 1)));
            Assert.False(fov.Contains(Millimeters(4, 0, 1, 1)));
            // A rectangle is contained only if all of it lies inside, so a larger one with the
            // same centre is not.
            Assert.False(fov.Contains(Millimeters(1, 0, 10, 10)));

            // Builds the bounding box of the points, given in metres: x from 0 to 0.002 and y from
            // -0.002 to 0.002, which is the same box as fov.
            var points = FovRectangle.FromPointMeters(new[] { new Point(0, 0.002), new Point(0.002, -0.002), new Point(0.001, 0) });
            Assert.Equal(fov, points);
            var copy = new FovRectangle(contract);
            Assert.Equal(fov, copy);
            // Inflate grows width and height by the given amounts, half on each side: left moves
            // from 0 to -1 mm and top from 2 to 3 mm.
            copy.Inflate(Length.FromMillimeters(2), Length.FromMillimeters(2));
            Assert.NotEqual(fov, copy);
            Assert.True(copy.Left == Length.FromMillimeters(-1) && copy.Top == Length.FromMillimeters(3));

            Assert.True(FovRectangle.IsNullOrEmpty(null));
            // A default-constructed rectangle counts as empty, just as null does.
            Assert.True(FovRectangle.IsNullOrEmpty(new FovRectangle()));
            Assert.False(FovRectangle.IsNullOrEmpty(fov));
        }

        [Fact]
        public void RotatedRectanglesTransformAndIntersect()
        {
            var rotated = Millimeters(1, 0, 2, 4, 90);
            // With rotationDegrees 90, the 2 by 4 mm box turns about its own centre (1, 0) mm, so
            // it spans x -1 to 3 mm and y -1 to 1 mm.
            var corners = rotated.GetTransformedCorners();
            AssertPoint(-0.001, -0.001, corners[0]);
            AssertPoint(-0.001, 0.001, corners[1]);
            AssertPoint(0.003, 0.001, corners[2]);
            AssertPoint(0.003, -0.001, corners[3]);

            var turned = Millimeters(1, 0, 2, 4);
            // Setting Angle gives different corners: the first lands at (-2, 0) mm and the centre,
            // the fifth point, moves to (0, 1) mm. This fits a turn about the origin.
            turned.Angle = Angle.FromDegrees(90);
            var cornersAndCenter = turned.GetTransformedCornersAndCenter();
            AssertPoint(-0.002, 0, cornersAndCenter[0]);
            AssertPoint(0, 0.001, cornersAndCenter[4]);

            var square = Millimeters(0, 0, 2, 2);
            Assert.True(square.IntersectsWith(Millimeters(1.2, 1.2, 1.2, 1.2, 45)));
            Assert.True(square.IntersectsWith(Millimeters(1, 0, 2, 2)));
            // A diamond of side 1.2 reaches about 0.85 mm from its centre (1.2 times half the
            // square root of two), so centres 2.1 mm away stop short of the square's edge at 1 mm.
            // The result must hold in both call directions.
            foreach (var diamond in new[] { Millimeters(-2.1, 0, 1.2, 1.2, 45), Millimeters(2.1, 0, 1.2, 1.2, 45) })
            {
                Assert.False(square.IntersectsWith(diamond));
                Assert.False(diamond.IntersectsWith(square));
            }
        }
    }
}
