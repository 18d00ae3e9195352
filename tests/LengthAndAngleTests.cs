/*
 * Tests the Length and Angle value types: unit properties, arithmetic and comparison operators,
 * comparison within a tolerance, and the SizeLength pair. It also covers the refusal of a length
 * without a unit, formatting, and parsing with a fallback unit. Angles are also unwound into 0 to
 * 360 and -180 to 180 degrees.
 */
using Rendario.Applications.Perseus.Base.Types;
using Xunit;

namespace Rendario.Applications.Perseus.Base.Tests
{
    public class LengthAndAngleTests
    {
        [Fact]
        public void LengthsConvertComputeAndCompare()
        {
            var length = Length.FromMillimeters(1.5);
            // Each unit property scales the same 1.5 mm by a power of ten, and the assertion
            // precision loosens as the number grows.
            Assert.Equal(0.0015, length.Meters, 12);
            Assert.Equal(1500, length.Micrometers, 6);
            Assert.Equal(1.5e6, length.Nanometers, 3);
            Assert.Equal(1.5e9, length.Picometers, 0);
            Assert.True(new Length(1500, Length.LengthUnit.Micrometers) == length);
            // 500 nm plus 500000 pm, which is also 500 nm, gives 1 µm.
            Assert.Equal(1e-6, (Length.FromNanometers(500) + Length.FromPicometers(500000)).Meters, 15);
            Assert.Equal(0.001, (length - Length.FromMicrometers(500)).Meters, 12);
            Assert.Equal(-0.0015, (-length).Meters, 12);
            Assert.Equal(0.003, (length * 2).Meters, 12);
            Assert.Equal(0.00075, (length / 2.0).Meters, 12);
            // Dividing one length by another gives a plain number: 1.5 mm / 0.5 mm = 3.
            Assert.Equal(3, length / Length.FromMicrometers(500), 9);
            Assert.True(Length.FromMeters(1) > length && length < Length.FromMeters(1) && length >= Length.FromMillimeters(1.5));
            // 1.5 and 1.6 mm differ by 0.1 mm. That is within 0.2 mm, so the result is 0, but
            // beyond 0.05 mm, so the result is -1 because the first is smaller.
            Assert.Equal(0, Length.Compare(length, Length.FromMillimeters(1.6), Length.FromMillimeters(0.2)));
            Assert.Equal(-1, Length.Compare(length, Length.FromMillimeters(1.6), Length.FromMillimeters(0.05)));
            Assert.True(length != Length.FromMillimeters(1.6));

            var size = new SizeLength(2, 3, Length.LengthUnit.Millimeters);
            Assert.True(size.Width == Length.FromMillimeters(2) && size.Height == Length.FromMillimeters(3));
            Assert.True(new SizeLength(length, length).Height == length);
        }

        [Fact]
        public void LengthWithoutUnitThrows()
        {
            // A length needs a concrete unit; LengthUnit.None makes the constructor throw.
            Assert.Throws<System.NotImplementedException>(() => new Length(1, Length.LengthUnit.None));
        }

        [Fact]
        public void LengthsPrintAndParse()
        {
            // The printed unit follows the size of the value: 0.0005 m prints as 500 µm, while 2 m
            // stays in metres.
            Assert.Equal("500 µm", Length.FromMeters(0.0005).ToString());
            Assert.Equal("2 m", Length.FromMeters(2).ToString());

            Length? parsed;
            // A unit in the text overrides the fallback, with or without a space, and text without
            // a unit takes the fallback.
            Assert.True(Length.TryParse("5 mm", Length.LengthUnit.Meters, out parsed));
            Assert.True(parsed.Value == Length.FromMillimeters(5));
            Assert.True(Length.TryParse("2um", Length.LengthUnit.Meters, out parsed));
            Assert.True(parsed.Value == Length.FromMicrometers(2));
            Assert.True(Length.TryParse("3", Length.LengthUnit.Nanometers, out parsed));
            Assert.True(parsed.Value == Length.FromNanometers(3));
            // A printed length must parse back to the same value, here in picometres.
            Assert.True(Length.TryParse(Length.FromPicometers(500).ToString(), Length.LengthUnit.Meters, out parsed));
            Assert.True(parsed.Value == Length.FromPicometers(500));
            // Two numbers, or a word, fail to parse, and a failed parse leaves the out value null.
            Assert.False(Length.TryParse("1 5", Length.LengthUnit.Meters, out parsed));
            Assert.False(Length.TryParse("five", Length.LengthUnit.Meters, out parsed));
            Assert.Null(parsed);

            Length.LengthUnit unit;
            // Unit names match regardless of case and surrounding spaces; an unknown name yields
            // false and None.
            Assert.True(Length.TryParseUnit(" PM ", out unit));
            Assert.Equal(Length.LengthUnit.Picometers, unit);
            Assert.False(Length.TryParseUnit("km", out unit));
            Assert.Equal(Length.LengthUnit.None, unit);
        }

        [Fact]
        public void AnglesConvertComputeAndCompare()
        {
            var angle = Angle.FromDegrees(90);
            Assert.Equal(System.Math.PI / 2, angle.Radians, 12);
            Assert.True(Angle.FromRadians(System.Math.PI / 2) == angle);
            Assert.Equal(120, (angle + Angle.FromDegrees(30)).Degrees, 9);
            Assert.Equal(60, (angle - Angle.FromDegrees(30)).Degrees, 9);
            Assert.Equal(-90, (-angle).Degrees, 9);
            Assert.Equal(180, (angle * 2).Degrees, 9);
            Assert.Equal(45, (angle / 2).Degrees, 9);
            Assert.True(angle > Angle.FromDegrees(89) && Angle.FromDegrees(89) < angle);
            // Angle.Compare uses tolerances like Length.Compare: 90 against 91 within 2 degrees
            // gives 0, and 90 against 89 beyond 0.5 degrees gives 1.
            Assert.Equal(0, Angle.Compare(angle, Angle.FromDegrees(91), Angle.FromDegrees(2)));
            Assert.Equal(1, Angle.Compare(angle, Angle.FromDegrees(89), Angle.FromDegrees(0.5)));
            Assert.True(angle != Angle.FromDegrees(91));
        }

        [Fact]
        public void AnglesUnwind()
        {
            // Whole turns are added or removed: -30 becomes 330 and 750 becomes 30.
            Assert.Equal(330, Angle.FromDegrees(-30).Unwind0To360().Degrees, 9);
            Assert.Equal(30, Angle.FromDegrees(750).Unwind0To360().Degrees, 9);
            // 270 maps to -90, -530 goes to 190 and then to -170, and 180 itself stays 180 rather
            // than becoming -180.
            Assert.Equal(-90, Angle.FromDegrees(270).Unwind180ToNeg180().Degrees, 9);
            Assert.Equal(-170, Angle.FromDegrees(-530).Unwind180ToNeg180().Degrees, 9);
            Assert.Equal(180, Angle.FromDegrees(180).Unwind180ToNeg180().Degrees, 9);
        }

        [Fact]
        public void AnglesPrintAndParse()
        {
            // Degrees print with the ° sign and no space.
            Assert.Equal("30°", Angle.FromDegrees(30).ToString());

            Angle? parsed;
            // The printed form parses back even with radians as the fallback, because the ° sign
            // names the unit.
            Assert.True(Angle.TryParse(Angle.FromDegrees(30).ToString(), Angle.AngleUnit.Radians, out parsed));
            Assert.Equal(30, parsed.Value.Degrees, 9);
            // "rad" in the text selects radians, and a bare number takes the fallback of degrees.
            Assert.True(Angle.TryParse("1.5 rad", Angle.AngleUnit.Degrees, out parsed));
            Assert.Equal(1.5, parsed.Value.Radians, 12);
            Assert.True(Angle.TryParse("45", Angle.AngleUnit.Degrees, out parsed));
            Assert.Equal(45, parsed.Value.Degrees, 9);
            Assert.False(Angle.TryParse("abc", Angle.AngleUnit.Degrees, out parsed));
            // Empty text fails and leaves the out value null.
            Assert.False(Angle.TryParse("", Angle.AngleUnit.Degrees, out parsed));
            Assert.Null(parsed);
        }
    }
}
