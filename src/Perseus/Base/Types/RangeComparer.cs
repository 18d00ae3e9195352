using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Perseus.Base.Types {

    /// <summary>
    /// Компаратор ключей сравнения числовых значений
    /// </summary>
    /// <remarks>
    /// 1. DefaultTolerance = 5
    /// </remarks>
    public class RangeComparer : IComparer {
        #region Constants

        /// <summary>
        /// Стандартная величина погрешности
        /// </summary>
        public const int DefaultTolerance = 5;

        #endregion Constants

        #region Custom Methods

        /// <summary>
        /// Сравнивает ключи сравнения
        /// </summary>
        /// <param name="double1">Первый double</param>
        /// <param name="double2">Второй double</param>
        /// <param name="precision">Точность сравнения</param>
        /// <returns>Результат сравнения</returns>
        public int Compare(double double1, double double2, double precision) {
            // The result is 0 when the gap is within precision, in either direction; 1.0 vs 1.3
            // with precision 0.5 gives 0.
            double diff = double1 - double2;
            // A NaN operand fails every comparison here and so yields -1.
            return Math.Abs(diff) <= precision ? 0 : (diff > precision ? 1 : -1);
        }

        /// <summary>
        /// Сравнивает два double
        /// </summary>
        /// <see cref="Compare(double valueToCompare, double compareToValue, int tolerance)"/>
        public static int Compare(double value, double compareToValue) {
            long dummy;
            return Compare(value, compareToValue, DefaultTolerance, out dummy);
        }

        /// <summary>
        /// Сравнивает два double
        /// </summary>
        /// <see cref="Compare(double valueToCompare, double compareToValue, int tolerance)"/>
        public static int Compare(double value, double compareToValue, int tolerance) {
            long dummy;
            return Compare(value, compareToValue, tolerance, out dummy);
        }

        /// <summary>
        /// Сравнивает два double
        /// </summary>
        /// <see cref="Compare(double valueToCompare, double compareToValue, int tolerance)"/>
        public static int Compare(double value,
              double compareToValue,
              int tolerance,
              out long difference) {
            // The overloads below compare doubles by the distance between their bit patterns, so
            // tolerance counts representable steps, not an absolute difference.
            var v1 = BitConverter.DoubleToInt64Bits(value);
            var v2 = BitConverter.DoubleToInt64Bits(compareToValue);
            // Negative doubles have a negative bit pattern; this remaps them so the patterns rise
            // with value on both sides of zero.
            if (v1 < 0) {
                v1 = Int64.MinValue - v1;
            }
            if (v2 < 0) {
                v2 = Int64.MinValue - v2;
            }
            // Patterns on either side of zero can lie further apart than long holds, so the
            // distance is taken in decimal and capped at long.MaxValue.
            difference = (long)Math.Min(Math.Abs((decimal)v1 - v2), long.MaxValue);
            // With the default tolerance of 5, two doubles five or fewer steps apart compare
            // equal.
            if (difference <= tolerance) return 0;
            if (value > compareToValue) {
                return 1;
            } else if (value < compareToValue) {
                return -1;
            }
            // Reached only when neither value is greater or smaller, which includes NaN operands;
            // CompareTo orders NaN below every number.
            return value.CompareTo(compareToValue);
        }

        /// <summary>
        /// Сравнивает два float
        /// </summary>
        /// <see cref="Compare(float valueToCompare, float compareToValue, int tolerance)"/>
        public static int Compare(float value, float compareToValue) {
            // The default tolerance counts float steps here, so the same 5 covers a much wider
            // absolute range than it does for doubles.
            var dummy = 0;
            return Compare(value, compareToValue, DefaultTolerance, out dummy);
        }

        /// <summary>
        /// Сравнивает два float
        /// </summary>
        /// <see cref="Compare(float valueToCompare, float compareToValue, int tolerance)"/>
        public static int Compare(float value, float compareToValue, int tolerance) {
            // Declared as int by var, which matches the out int parameter of the overload it
            // calls.
            var dummy = 0;
            return Compare(value, compareToValue, tolerance, out dummy);
        }

        /// <summary>
        /// Сравнивает два float
        /// </summary>
        /// <see cref="Compare(float valueToCompare, float compareToValue, int tolerance)"/>
        public static int Compare(float value,
              float compareToValue,
              int tolerance,
              out int difference) {
            // Same scheme as the double overload, using 32-bit patterns taken through the
            // overlapping-field struct below.
            var v1 = FloatBitReinterpreter.Convert(value);
            var v2 = FloatBitReinterpreter.Convert(compareToValue);
            if (v1 < 0) {
                v1 = Int32.MinValue - v1;
            }
            if (v2 < 0) {
                v2 = Int32.MinValue - v2;
            }
            // Patterns on either side of zero can lie further apart than int holds, so the distance
            // is taken in long and capped at int.MaxValue.
            difference = (int)Math.Min(Math.Abs((long)v1 - v2), int.MaxValue);
            if (difference <= tolerance) return 0;
            if (value > compareToValue) {
                return 1;
            } else if (value < compareToValue) {
                return -1;
            }
            return value.CompareTo(compareToValue);
        }

        #endregion Custom Methods

        #region Methods

        /// <summary>
        /// Сравнивает два объекта
        /// </summary>
        /// <see cref="Compare(float valueToCompare, float compareToValue, int tolerance)" />
        public int Compare(object value, object compareToValue)
        {
            // Non-generic IComparer entry: null sorts below any float or double, and mixed or
            // other types throw.
            if (value == null && compareToValue == null)
                return 0;
            if (value == null)
            {
                if (compareToValue is float || compareToValue is double)
                    return -1;
                throw new ArgumentException("Object must be of type Single or Double.", "y");
            }
            if (compareToValue == null)
            {
                if (value is float || value is double)
                    return 1;
                throw new ArgumentException("Object must be of type Single or Double.", "x");
            }
            if (value is double && compareToValue is double)
            {
                return Compare((double)value, (double)compareToValue, RangeComparer.DefaultTolerance);
            }
            if (value is float && compareToValue is float)
            {
                return Compare((float)value, (float)compareToValue, RangeComparer.DefaultTolerance);
            }
            throw new ArgumentException("X and Y must be of the same type.");
        }

        #endregion Methods

        #region Nested Types
        /// <summary>
        /// Both fields share offset 0, so writing one and reading the other gives the raw bits of
        /// the same four bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        struct FloatBitReinterpreter {
            #region Fields
            [FieldOffset(0)]
            float f;
            [FieldOffset(0)]
            int i;
            #endregion Fields

            #region Static Methods
            public static int Convert(float f) {
                return new FloatBitReinterpreter(f).i;
            }

            public static float Convert(int i) {
                return new FloatBitReinterpreter(i).f;
            }
            #endregion Static Methods

            #region Constructors
            FloatBitReinterpreter(float f) {
                // A struct constructor must assign every field, so the overlapping field is zeroed
                // first and then overwritten.
                this.i = 0;
                this.f = f;
            }

            FloatBitReinterpreter(int i) {
                this.f = 0;
                this.i = i;
            }
            #endregion Constructors
        }
        #endregion Nested Types
    }
}
