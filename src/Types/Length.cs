/*
 * Stores a length as meters in one double and converts to smaller units on each read. The
 * constructor and the From factories scale input by its unit. Equality goes through RangeComparer
 * with a one-Epsilon tolerance, while the ordering operators compare raw meters. ToString picks
 * the smallest unit whose value still reaches 1, and TryParse reads a number with an optional
 * unit, falling back to a default unit the caller gives.
 */
using System;
using System.Text.RegularExpressions;

namespace Rendario.Applications.Perseus.Base.Types
{
    [Serializable]
    public struct Length
    {
        /// <summary>
        /// Zero meters; FovRectangle.IsNullOrEmpty compares against it.
        /// </summary>
        public static Length Empty = FromMeters(0);
        public double Meters { get; private set; }
        /// <summary>
        /// This is the smallest positive double, so == holds only for meters that differ by at most
        /// that amount.
        /// </summary>
        public static Length Epsilon = new Length(double.Epsilon, Length.LengthUnit.Meters);
        /// <summary>
        /// Derived on every read; only Meters is stored.
        /// </summary>
        public double Picometers { get { return Meters * 1e12; } }
        public double Nanometers { get { return Meters * 1e9; } }
        public double Micrometers { get { return Meters * 1e6; } }
        public double Millimeters { get { return Meters * 1000; } }

        /// <summary>
        /// LengthUnit.None, or any other unit not listed, reaches the default case and throws
        /// NotImplementedException.
        /// </summary>
        public Length(double value, LengthUnit unit)
            : this()
        {
            Meters = value;
            switch (unit)
            {
                case LengthUnit.Meters:
                    Meters = value;
                    break;
                case LengthUnit.Micrometers:
                    Meters = value * 1E-6;
                    break;
                case LengthUnit.Millimeters:
                    Meters = value * 1E-3;
                    break;
                case LengthUnit.Nanometers:
                    Meters = value * 1E-9;
                    break;
                case LengthUnit.Picometers:
                    Meters = value * 1E-12;
                    break;
                default:
                    throw new NotImplementedException("This length unit is not implemented.");
            }
        }

        public static Length FromMeters(double value)
        {
            return new Length(value, LengthUnit.Meters);
        }

        public static Length FromMillimeters(double value)
        {
            return new Length(value, LengthUnit.Millimeters);
        }

        public static Length FromMicrometers(double value)
        {
            return new Length(value, LengthUnit.Micrometers);
        }

        public static Length FromNanometers(double value)
        {
            return new Length(value, LengthUnit.Nanometers);
        }

        public static Length FromPicometers(double value)
        {
            return new Length(value, LengthUnit.Picometers);
        }

        /// <summary>
        /// Delegates to ==, so any object that is not a Length, null included, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Length && this == (Length)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Equality and Math operators

        /// <summary>
        /// Check equality considering precision
        /// </summary>
        public static int Compare(Length length, Length other, Length precision)
        {
            // Precision is in meters: with 1 mm, the values 1.0000 m and 1.0005 m differ by 0.0005
            // and compare as 0.
            var comparer = new global::Perseus.Base.Types.RangeComparer();
            return comparer.Compare(length.Meters, other.Meters, precision.Meters);
        }

        public static bool operator ==(Length a, Length b)
        {
            return Length.Compare(a, b, Length.Epsilon) == 0;
        }

        public static bool operator !=(Length a, Length b)
        {
            return Length.Compare(a, b, Length.Epsilon) != 0;
        }

        public static Length operator +(Length a, Length b)
        {
            return Length.FromMeters(a.Meters + b.Meters);
        }

        public static Length operator -(Length a, Length b)
        {
            return Length.FromMeters(a.Meters - b.Meters);
        }

        public static Length operator -(Length a)
        {
            return Length.FromMeters(-a.Meters);
        }

        /// <summary>
        /// Ordering compares raw meters without the tolerance that == uses.
        /// </summary>
        public static bool operator >(Length a, Length b)
        {
            return a.Meters > b.Meters;
        }

        public static bool operator <(Length a, Length b)
        {
            return a.Meters < b.Meters;
        }
        public static bool operator >=(Length a, Length b)
        {
            return a.Meters >= b.Meters;
        }

        public static bool operator <=(Length a, Length b)
        {
            return a.Meters <= b.Meters;
        }

        public static Length operator *(Length a, int b)
        {
            return Length.FromMeters(a.Meters * b);
        }
        public static Length operator *(int a, Length b)
        {
            return Length.FromMeters(b.Meters * a);
        }
        /// <summary>
        /// The division is done in double, so dividing by an int 0 gives infinity or NaN instead of
        /// throwing.
        /// </summary>
        public static Length operator /(Length a, int b)
        {
            return Length.FromMeters(a.Meters / b);
        }
        /// <summary>
        /// Divides the scalar by the Length's meters: 2 / 8 m gives 0.25 m.
        /// </summary>
        public static Length operator /(int a, Length b)
        {
            return Length.FromMeters(a / b.Meters);
        }
        public static Length operator *(Length a, double b)
        {
            return Length.FromMeters(a.Meters * b);
        }
        public static Length operator *(double a, Length b)
        {
            return Length.FromMeters(b.Meters * a);
        }
        public static Length operator /(Length a, double b)
        {
            return Length.FromMeters(a.Meters / b);
        }
        /// <summary>
        /// Divides the scalar by the Length's meters, just as the int overload does.
        /// </summary>
        public static Length operator /(double a, Length b)
        {
            return Length.FromMeters(a / b.Meters);
        }
        /// <summary>
        /// Returns a plain ratio, so 10 mm / 2 mm gives 5.
        /// </summary>
        public static double operator /(Length a, Length b)
        {
            return a.Meters / b.Meters;
        }
        #endregion

        /// <summary>
        /// Each later check overrides the one before, so the last unit whose value reaches 1 wins:
        /// 0.0025 m gives "2.5 mm", and zero falls through to "0 pm". Numbers are formatted in the
        /// current culture.
        /// </summary>
        public override string ToString()
        {
            var stringValue = string.Format("{0:0.####} m", Meters);
            if (Math.Abs(Meters) < 1) stringValue = string.Format("{0:0.####} mm", Millimeters);
            if (Math.Abs(Millimeters) < 1) stringValue = string.Format("{0:0.####} µm", Micrometers);
            if (Math.Abs(Micrometers) < 1) stringValue = string.Format("{0:0.####} nm", Nanometers);
            if (Math.Abs(Nanometers) < 1) stringValue = string.Format("{0:0.####} pm", Picometers);
            return stringValue;
        }

        /// <summary>
        /// The dot is unescaped, so the decimal separator of any culture matches; every unit that
        /// ToString prints, "pm" included, is taken.
        /// </summary>
        private static Regex lengthRegex = new Regex(@"^(\d+(.\d+)?)\s*(m|mm|µm|um|nm|pm)?$", RegexOptions.IgnoreCase);
        /// <summary>
        /// A null string throws at Replace. In a culture that uses "," as the group separator and
        /// "." as the decimal separator, "1,5 mm" first turns into "1.5 mm". Lower-casing lets "MM"
        /// match, and since the regex has no sign, negative lengths are refused.
        /// </summary>
        public static bool TryParse(string stringValue, Length.LengthUnit defaultUnit, out Length? parsedLength)
        {
            parsedLength = null;
            stringValue = stringValue.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator,
                                              System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            stringValue = stringValue.Trim().ToLower();
            // IsMatch runs the same pattern again, so it agrees with m.Success.
            Match m = lengthRegex.Match(stringValue);
            if (lengthRegex.IsMatch(stringValue))
            {
                var value = 0.0;
                // Double.TryParse uses the current culture; a number that it does not take, such
                // as "1 5", is refused.
                if (m.Groups.Count > 1 && m.Groups[1].Success && !Double.TryParse(m.Groups[1].Value, out value)) return false;

                // defaultUnit applies only when no unit text was captured, so "5" with Millimeters
                // gives 0.005 m.
                var unit = defaultUnit;
                if (m.Groups.Count > 3 && m.Groups[3].Success)
                {
                    string unitString = m.Groups[3].Value;
                    switch (unitString)
                    {
                        case "m": unit = Length.LengthUnit.Meters; break;
                        case "mm": unit = Length.LengthUnit.Millimeters; break;
                        case "um":
                        case "µm": unit = Length.LengthUnit.Micrometers; break;
                        case "nm": unit = Length.LengthUnit.Nanometers; break;
                        case "pm": unit = Length.LengthUnit.Picometers; break;
                        default:
                            return false;
                    }
                }

                parsedLength = new Length(value, unit);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Trims and lower-cases with the invariant culture; "um" is not among the spellings
        /// accepted here, and null or unknown text gives None and false.
        /// </summary>
        public static bool TryParseUnit(string unitString, out LengthUnit parsedUnit)
        {
            switch (unitString?.Trim().ToLowerInvariant())
            {
                case "m": parsedUnit = Length.LengthUnit.Meters; return true;
                case "mm": parsedUnit = Length.LengthUnit.Millimeters; return true;
                case "µm": parsedUnit = Length.LengthUnit.Micrometers; return true;
                case "nm": parsedUnit = Length.LengthUnit.Nanometers; return true;
                case "pm": parsedUnit = Length.LengthUnit.Picometers; return true;
                default: parsedUnit = Length.LengthUnit.None; return false;
            }
        }

        public enum LengthUnit
        {
            Meters,
            Millimeters,
            Micrometers,
            Nanometers,
            Picometers,
            /// <summary>
            /// Marks a failed TryParseUnit; passing it to the constructor throws.
            /// </summary>
            None
        }
    }
}
