/*
 * Tests RangeComparer, which compares numbers either within an absolute precision or within a
 * count of representable floating-point steps, for both double and float. It also serves as a
 * non-generic IComparer that sorts null first and rejects operands of different types.
 */
using System;
using System.Collections;
using Perseus.Base.Types;
using Xunit;

namespace Rendario.Applications.Perseus.Base.Tests
{
    public class RangeComparerTests
    {
        [Fact]
        public void ComparesWithPrecisionAndInSteps()
        {
            var comparer = new RangeComparer();
            // With precision 0.5, 1.0 and 1.3 count as equal; with precision 0.1, the sign of the
            // difference is returned.
            Assert.Equal(0, comparer.Compare(1.0, 1.3, 0.5));
            Assert.Equal(1, comparer.Compare(1.3, 1.0, 0.1));
            Assert.Equal(-1, comparer.Compare(1.0, 1.3, 0.1));

            // Adding 2 to the raw bits of 1.0 gives the double two representable steps above it.
            var twoStepsAbove = BitConverter.Int64BitsToDouble(BitConverter.DoubleToInt64Bits(1.0) + 2);
            long difference;
            // Two steps apart still compares equal by default, but not with a limit of 1.
            Assert.Equal(0, RangeComparer.Compare(1.0, twoStepsAbove));
            Assert.Equal(1, RangeComparer.Compare(twoStepsAbove, 1.0, 1));
            // The step distance also works for negative values, and the out value reports it as 2.
            Assert.Equal(0, RangeComparer.Compare(-twoStepsAbove, -1.0, 2, out difference));
            Assert.Equal(2, difference);
            Assert.Equal(-1, RangeComparer.Compare(1.0, 1.0001));
            // The smallest values on either side of zero are only a few steps apart, so they
            // compare equal.
            Assert.Equal(0, RangeComparer.Compare(-double.Epsilon, double.Epsilon));
            Assert.Equal(-1, RangeComparer.Compare(-2.0, 2.0));

            int floatDifference;
            // 1.0000005f is a few float steps above 1.0f: equal by default, greater with a limit
            // of 3, and reported as 4 steps apart on the negative side.
            Assert.Equal(0, RangeComparer.Compare(1.0f, 1.0000005f));
            Assert.Equal(-1, RangeComparer.Compare(1.0f, 1.0001f));
            Assert.Equal(1, RangeComparer.Compare(1.0001f, 1.0f));
            Assert.Equal(-1, RangeComparer.Compare(-2f, 2f));
            Assert.Equal(1, RangeComparer.Compare(1.0000005f, 1.0f, 3));
            Assert.Equal(0, RangeComparer.Compare(-1.0f, -1.0000005f, 4, out floatDifference));
            Assert.Equal(4, floatDifference);
        }

        [Fact]
        public void SortsAsComparerAndRefusesMixedTypes()
        {
            var values = new object[] { 2.0, null, 1.0 };
            // As an IComparer, null sorts before any number.
            Array.Sort(values, new RangeComparer());
            Assert.Equal(new object[] { null, 1.0, 2.0 }, values);

            IComparer comparer = new RangeComparer();
            Assert.Equal(0, comparer.Compare(1.0f, 1.0000005f));
            Assert.Equal(1, comparer.Compare(2.0f, null));
            // A double paired with a float, or a non-number paired with null in either order,
            // throws ArgumentException.
            Assert.Throws<ArgumentException>(() => comparer.Compare(1.0, 1.0f));
            Assert.Throws<ArgumentException>(() => comparer.Compare(null, "a"));
            Assert.Throws<ArgumentException>(() => comparer.Compare("a", null));
        }
    }
}
