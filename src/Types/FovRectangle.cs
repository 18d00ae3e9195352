/*
 * Models a rectangle by its center point, width and height, plus two angles that are used only
 * when corners are transformed. Left, Right, Top and Bottom come from the center and the half
 * sizes, with Top at the larger Y. Contains works on these unrotated edges. The corner methods
 * rotate points about the center by RotationAngle and then about the origin by Angle, and
 * IntersectsWith runs a separating-axis test on those rotated corners.
 */
using Rendario.Applications.Perseus.Base.Interfaces;
using System;
using System.Windows;
using System.Windows.Media;

namespace Rendario.Applications.Perseus.Base.Types
{
    [Serializable]
    public class FovRectangle : IFovRectangle
    {
        /// <summary>
        /// x and y hold the center, not a corner.
        /// </summary>
        private Length x;
        private Length y;
        private Length width;
        private Length height;
        private Angle angle;
        private Angle rotationAngle;

        public FovRectangle() { }

        public FovRectangle(IFovRectangle original)
        {
            // Length and Angle are value types, so this instance shares no state with the source.
            x = original.Location.X.Value;
            y = original.Location.Y.Value;
            width = original.Width;
            height = original.Height;
            angle = original.Angle;
            rotationAngle = original.RotationAngle;
        }

        public FovRectangle(Length x, Length y, Length width, Length height) : this(x, y, width, height, Angle.Empty) { }


        public FovRectangle(Length x, Length y, Length width, Length height, Angle angle, Angle? rotation = null)
        {
            this.width = width;
            this.height = height;
            this.x = x;
            this.y = y;
            this.angle = angle;
            this.rotationAngle = rotation ?? Angle.Empty;
        }

        /// <summary>
        /// Builds the axis-aligned bounding box of points given in meters and centers the result on
        /// it: (0,0) and (4,2) give width 4, height 2 and center (2,1). An empty array throws at
        /// points[0].
        /// </summary>
        public static FovRectangle FromPointMeters(Point[] points)
        {
            var minX = points[0].X;
            var maxX = points[0].X;
            var minY = points[0].Y;
            var maxY = points[0].Y;
            foreach (var p in points)
            {
                if (p.X < minX)
                    minX = p.X;
                if (p.X > maxX)
                    maxX = p.X;
                if (p.Y < minY)
                    minY = p.Y;
                if (p.Y > maxY)
                    maxY = p.Y;
            }
            var w = Length.FromMeters(maxX - minX);
            var h = Length.FromMeters(maxY - minY);
            var x = Length.FromMeters(minX) + (w / 2);
            var y = Length.FromMeters(minY) + (h / 2);

            return new FovRectangle(x, y, w, h);
        }

        /// <summary>
        /// Grows the full size while the center stays put, so each side moves by half: width 10
        /// inflated by 2 becomes 12, and Left moves 1 outward.
        /// </summary>
        public void Inflate(Length width, Length height)
        {
            this.width += width;
            this.height += height;
        }

        #region IFovRectangle


        public Length Width
        {
            get { return width; }
            set { width = value; }
        }

        public Length Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Only x, y and angle are filled in; the other Position arguments are null.
        /// </summary>
        Position IFovRectangle.Location { get { return new Position(x, y, null, angle, null, null); } }

        public Length X
        {
            get { return x; }
            set { x = value; }
        }

        public Length Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Top adds half the height, so Y grows upward: center y 5 with height 4 gives Top 7 and
        /// Bottom 3.
        /// </summary>
        public Length Left { get { return x - width / 2; } }
        public Length Right { get { return x + width / 2; } }
        public Length Top { get { return y + height / 2; } }
        public Length Bottom { get { return y - height / 2; } }

        public Angle Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        public Angle RotationAngle
        {
            get { return rotationAngle; }
            set { rotationAngle = value; }
        }

        #endregion

        /// <summary>
        /// Compares through the == of Length and Angle, each with its own Epsilon tolerance, and
        /// gives false for null or any other type.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FovRectangle;
            if (other != null && other.x == x && other.y == y && other.width == width && other.height == height &&
                other.angle == angle && other.rotationAngle == rotationAngle)
                return true;
            return false;
        }

        /// <summary>
        /// Built from the fields that Equals compares, so equal rectangles share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return x.Meters.GetHashCode() ^ y.Meters.GetHashCode() ^ width.Meters.GetHashCode() ^ height.Meters.GetHashCode();
        }

        /// <summary>
        /// The bounds are inclusive, and both angles are ignored.
        /// </summary>
        public bool Contains(Length x, Length y)
        {
            if (Left <= x)
                if (Right >= x)
                    if (Top >= y)
                        if (Bottom <= y)
                            return true;

            return false;
        }

        #region IFovRectangle Members

        bool IFovRectangle.Contains(Tuple<Length, Length> point)
        {
            return Contains(point.Item1, point.Item2);
        }

        #endregion

        /// <summary>
        /// Returns true when at least one of the other rectangle's four unrotated corners lies
        /// inside this one.
        /// </summary>
        public bool Contains(FovRectangle fovRectangle)
        {
            return this.Contains(fovRectangle.Left, fovRectangle.Top) ||
                   this.Contains(fovRectangle.Right, fovRectangle.Top) ||
                   this.Contains(fovRectangle.Left, fovRectangle.Bottom) ||
                   this.Contains(fovRectangle.Right, fovRectangle.Bottom);
        }

        /// <summary>
        /// The corners go in one winding order, so consecutive entries form the edges that
        /// AxisSeparation walks.
        /// </summary>
        public Point[] GetOriginalCorners()
        {
            return new Point[] {
                new Point(Left.Meters, Top.Meters),
                new Point(Right.Meters, Top.Meters),
                new Point(Right.Meters, Bottom.Meters),
                new Point(Left.Meters, Bottom.Meters)
            };
        }

        public Point[] GetTransformedCorners()
        {
            var points = GetOriginalCorners();
            return ApplyTransformationFrom(points);
        }

        public Point[] GetTransformedCornersAndCenter()
        {
            var points = new Point[] {
                new Point(Left.Meters, Top.Meters),
                new Point(Right.Meters, Top.Meters),
                new Point(Right.Meters, Bottom.Meters),
                new Point(Left.Meters, Bottom.Meters),
                new Point(X.Meters, Y.Meters)
            };

            return ApplyTransformationFrom(points);
        }

        /// <summary>
        /// Matrix.Transform rewrites the array in place, so the array returned is the one passed
        /// in. Each RotateAt appends to the matrix, so points turn about the center first and about
        /// the origin second.
        /// </summary>
        private Point[] ApplyTransformationFrom(Point[] initialPoints)
        {
            var m = Matrix.Identity;
            m.RotateAt(rotationAngle.Degrees, x.Meters, y.Meters);
            m.RotateAt(angle.Degrees, 0, 0);
            m.Transform(initialPoints);

            return initialPoints;
        }

        /// <summary>
        /// Two convex quads intersect unless an edge of either one separates them, so the test runs
        /// in both directions.
        /// </summary>
        public bool IntersectsWith(FovRectangle other)
        {
            var thisPoints = this.GetTransformedCorners();
            var otherPoints = other.GetTransformedCorners();

            return this.AxisSeparation(thisPoints, otherPoints)
                && this.AxisSeparation(otherPoints, thisPoints);
        }

        /// <summary>
        /// Returns true when no edge of a separates b; the loop stops at the first edge that
        /// separates them.
        /// </summary>
        private bool AxisSeparation(Point[] a, Point[] b)
        {
            var result = true;
            for (var i = 1; i <= a.Length && result; ++i)
            {
                // Every edge is checked, the closing one from the last corner back to the first
                // included, with the corner after it as the reference point.
                var thirdPoint = a[(i + 1) % a.Length];
                result &= !DoAxisSeparationTest(a[i - 1], a[i % a.Length], thirdPoint, b);
            }
            return result;
        }

        /// <summary>
        /// dir2 is perpendicular to the edge x1-x2, and the sign of dot3 tells which side of that
        /// edge a's own third corner lies on. The edge separates only if every point of the other
        /// quad lies on the opposite side. Example: edge (0,0)-(1,0) gives dir2 (0,1), and x3 at
        /// (1,1) lies on the positive side, so points with negative y are opposite. A point at y 0
        /// counts as the same side and stops the test.
        /// </summary>
        private static bool DoAxisSeparationTest(Point x1, Point x2, Point x3, Point[] otherQuadPoints)
        {
            var dir1 = x2 - x1;
            var dir2 = new Vector(-dir1.Y, dir1.X);

            double dot3 = dir2.X * (x3.X - x1.X) +
                              dir2.Y * (x3.Y - x1.Y);

            bool sign3 = dot3 >= 0;

            foreach (var point in otherQuadPoints)
            {
                double other = dir2.X * (point.X - x1.X) +
                                dir2.Y * (point.Y - x1.Y);
                bool signOther = other >= 0;
                if (signOther == sign3)
                    return false;
            }
            return true;
        }

        public static bool IsNullOrEmpty(FovRectangle fov)
        {
            // Both width and height must be zero within Length.Epsilon; a zero width alone does
            // not count as empty.
            return fov == null || (fov.width == Length.Empty && fov.height == Length.Empty);
        }
    }

}
