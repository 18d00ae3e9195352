/*
 * Tests Position, which holds X, Y and Z lengths and R, AT and BT angles, any of which may be left
 * unset. It covers equality, hashing and emptiness, and comparison within length and angle
 * tolerances. It also covers adding whole positions or only X and Y, text output, and round trips
 * through BinaryFormatter and DataContractSerializer.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Rendario.Applications.Perseus.Base.Types;
using Xunit;

namespace Rendario.Applications.Perseus.Base.Tests
{
    public class PositionTests
    {
        /// <summary>
        /// Full sets all six values, in the order X, Y, Z, R, AT, BT.
        /// </summary>
        static readonly Position Full = new Position(Length.FromMillimeters(1), Length.FromMillimeters(2), Length.FromMicrometers(3),
            Angle.FromDegrees(10), Angle.FromDegrees(1), Angle.FromDegrees(2));

        [Fact]
        public void PositionsCompareAndAdd()
        {
            var xy = new Position(Length.FromMillimeters(1), Length.FromMillimeters(2));
            Assert.True(xy == new Position(Length.FromMillimeters(1), Length.FromMillimeters(2)));
            Assert.True(xy.Equals(new Position(Length.FromMillimeters(1), Length.FromMillimeters(2))));
            Assert.Equal(xy.GetHashCode(), new Position(Length.FromMillimeters(1), Length.FromMillimeters(2)).GetHashCode());
            // An unset Z differs from a zero Z, so equality tells a missing value from a zero one.
            Assert.True(xy != new Position(Length.FromMillimeters(1), Length.FromMillimeters(2), Length.Empty));
            Assert.True(new Position().IsEmpty);
            Assert.False(xy.IsEmpty);

            var near = new Position(Length.FromMillimeters(1.001), Length.FromMillimeters(2), null, Angle.FromDegrees(10.01));
            // near is 1 µm off in X and also has an R, yet it matches xy within 2 µm and fails
            // within 0.5 µm, so the extra R does not block a length comparison.
            Assert.True(Position.Compare(xy, near, Length.FromMicrometers(2)));
            Assert.False(Position.Compare(xy, near, Length.FromMicrometers(0.5)));
            // The angle comparison checks R: 10 against 10.01 degrees matches within 0.1 but not
            // within 0.001, and the unset X and Y do not block it.
            Assert.True(Position.Compare(new Position(r: Angle.FromDegrees(10)), near, Angle.FromDegrees(0.1)));
            Assert.False(Position.Compare(new Position(r: Angle.FromDegrees(10)), near, Angle.FromDegrees(0.001)));
            // The order of arguments matters. near, which lacks Z, AT and BT, matches Full, but
            // Full does not match near, which fits a check of only the values set in the first
            // argument.
            Assert.True(Position.Compare(near, Full, Length.FromMicrometers(2), Angle.FromDegrees(0.1)));
            Assert.False(Position.Compare(Full, near, Length.FromMicrometers(2), Angle.FromDegrees(0.1)));

            // Values present on both sides are summed, and a value set on one side only is taken
            // from it: X is 1 + 1 = 2 mm, Y comes from xy, and Z and R come from the argument.
            var sum = xy.Add(new Position(Length.FromMillimeters(1), null, Length.FromMillimeters(5), Angle.FromDegrees(10)));
            Assert.True(sum == new Position(Length.FromMillimeters(2), Length.FromMillimeters(2), Length.FromMillimeters(5), Angle.FromDegrees(10)));
            // Only X and Y are added, and Full's Z and angles are kept, so the argument's Z of 5
            // mm is ignored.
            var sumXY = Full.AddXY(new Position(Length.FromMillimeters(1), Length.FromMillimeters(1), Length.FromMillimeters(5)));
            Assert.True(sumXY == new Position(Length.FromMillimeters(2), Length.FromMillimeters(3), Full.Z, Full.R, Full.AT, Full.BT));

            // Only the set values are printed, inside brackets and separated by semicolons.
            Assert.Equal("[X:1 mm; R:10°]", new Position(Length.FromMillimeters(1), r: Angle.FromDegrees(10)).ToString());
        }

        [Fact]
        public void PositionsRoundTripThroughBothSerializers()
        {
            // partial leaves Y and R unset, so both serializers must also round-trip missing
            // values.
            var partial = new Position(Length.FromMillimeters(1), null, Length.FromMicrometers(3), null, Angle.FromDegrees(1));
            foreach (var position in new[] { Full, partial })
            {
                var stream = new MemoryStream();
                new BinaryFormatter().Serialize(stream, position);
                // The stream is rewound so that it can read back what was just written.
                stream.Position = 0;
                Assert.True(position == (Position)new BinaryFormatter().Deserialize(stream));

                var serializer = new DataContractSerializer(typeof(Position));
                stream = new MemoryStream();
                serializer.WriteObject(stream, position);
                stream.Position = 0;
                var copy = (Position)serializer.ReadObject(stream);
                Assert.True(position == copy);
            }
        }
    }
}
