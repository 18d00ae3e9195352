/*
 * Stores an angle as radians only and converts to degrees on each read. Equality goes through
 * RangeComparer with a one-Epsilon tolerance, while the ordering operators compare raw radians.
 * Arithmetic operators build new angles from radians. TryParse and ToString convert to and from
 * text such as "45°" or "1.5 rad".
 */
using System;
using System.Text.RegularExpressions;

namespace Rendario.Applications.Perseus.Base.Types
{
    [Serializable]
    public struct Angle
    {
        public static readonly Angle Empty = Angle.FromDegrees(0.0);

        public double Radians { get; private set; }
        public double Degrees
        {
            get { return ToDegrees(Radians); }
        }

        private double ToDegrees(double radians)
        {
            return radians * (180.0 / Math.PI);
        }
        private double ToRadians(double degrees)
        {
            return Math.PI * degrees / 180.0;
        }

        /// <summary>
        /// Only Degrees input is converted and Radians input is stored as given, so (180, Degrees)
        /// stores π.
        /// </summary>
        public Angle(double value, AngleUnit unit)
            : this()
        {
            if (unit == AngleUnit.Degrees)
                value = ToRadians(value);

            Radians = value;
        }
        public static Angle FromDegrees(double degrees)
        {
            return new Angle(degrees, AngleUnit.Degrees);
        }
        public static Angle FromRadians(double radians)
        {
            return new Angle(radians, AngleUnit.Radians);
        }

        #region Equality and Math operators

        /// <summary>
        /// This is the smallest positive double, so == passes only when the two radians values
        /// differ by at most that amount.
        /// </summary>
        public static Angle Epsilon = new Angle(double.Epsilon, AngleUnit.Radians);

        /// <summary>
        /// Delegates to ==, so it shares its tolerance; any object that is not an Angle, null
        /// included, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Angle && this == (Angle)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(Angle a, Angle b)
        {
            return Angle.Compare(a, b, Angle.Epsilon) == 0;
        }

        public static bool operator !=(Angle a, Angle b)
        {
            return Angle.Compare(a, b, Angle.Epsilon) != 0;
        }

        public static Angle operator +(Angle a, Angle b)
        {
            return Angle.FromRadians(a.Radians + b.Radians);
        }

        public static Angle operator -(Angle a, Angle b)
        {
            return Angle.FromRadians(a.Radians - b.Radians);
        }

        public static Angle operator -(Angle a)
        {
            return Angle.FromRadians(-a.Radians);
        }

        public static Angle operator *(Angle a, double multiplier)
        {
            return Angle.FromRadians(a.Radians * multiplier);
        }
        public static Angle operator /(Angle a, double denominator)
        {
            return Angle.FromRadians(a.Radians / denominator);
        }

        /// <summary>
        /// These compare raw radians and skip the Epsilon tolerance that == uses.
        /// </summary>
        public static bool operator >(Angle a, Angle b)
        {
            return a.Radians > b.Radians;
        }
        public static bool operator <(Angle a, Angle b)
        {
            return a.Radians < b.Radians;
        }

        #endregion

        public override string ToString()
        {
            // Shows at most two decimals in the current culture, so 45.678 degrees prints as
            // "45.68°" in en-US.
            return string.Format("{0:0.##}°", Degrees);
        }

        /// <summary>
        /// The number is digits with an optional decimal point, followed by an optional unit.
        /// </summary>
        private static Regex angleRegex = new Regex(@"^(\d+\.?\d*)\s*(°|rad)?$", RegexOptions.IgnoreCase);
        /// <summary>
        /// A null string throws at Trim, and the regex has no sign, so "-5" is refused. Without a
        /// unit, parsedAngleUnit stays null and defaultUnit applies: "90" with Degrees gives π/2
        /// radians.
        /// </summary>
        public static bool TryParse(string stringValue, AngleUnit defaultUnit, out Angle? parsedAngle)
        {
            stringValue = stringValue.Trim();
            if (angleRegex.IsMatch(stringValue))
            {
                var stringParts = angleRegex.Split(stringValue);
                double value;
                if (stringParts.Length > 1)
                {
                    if (double.TryParse(stringParts[1], out value))
                    {
                        AngleUnit? parsedAngleUnit = null;
                        // The unit matches in any case, as the regex does: "RAD" is radians too.
                        if (stringParts.Length > 2)
                            if (stringParts[2].ToLowerInvariant() == "rad")
                                parsedAngleUnit = AngleUnit.Radians;
                            else if (stringParts[2] == "°")
                                parsedAngleUnit = AngleUnit.Degrees;

                        parsedAngle = new Angle(value, parsedAngleUnit ?? defaultUnit);
                        return true;
                    }
                }
            }

            parsedAngle = null;
            return false;
        }

        /// <summary>
        /// Check equality considering precision
        /// </summary>
        public static int Compare(Angle angle, Angle other, Angle precision)
        {
            // Precision is read in radians, so with a precision of 0.01 rad the values 1.000 and
            // 1.005 rad compare as 0.
            var comparer = new global::Perseus.Base.Types.RangeComparer();
            return comparer.Compare(angle.Radians, other.Radians, precision.Radians);
        }

        /// <summary>
        /// Returns equivalent angle in the [0,360] degrees
        /// </summary>
        /// <returns></returns>
        public Angle Unwind0To360()
        {
            // Adds or subtracts whole turns, so -450° goes to -90° and then to 270°. Both bounds
            // are inclusive, so 360° stays 360°.
            var equivalentAngle = Angle.FromDegrees(Degrees);
            while (equivalentAngle.Degrees < 0)
                equivalentAngle += new Angle(360, AngleUnit.Degrees);
            while (equivalentAngle.Degrees > 360)
                equivalentAngle -= new Angle(360, AngleUnit.Degrees);

            return equivalentAngle;
        }

        /// <summary>
        /// Returns equivalent angle in the [-180,180] degrees
        /// </summary>
        /// <returns></returns>
        public Angle Unwind180ToNeg180()
        {
            // Values above 180 lose a full turn, so 270° becomes -90°, while 180° itself stays
            // 180°.
            double degrees = Unwind0To360().Degrees;
            if (degrees > 180)
                degrees = -180 + (degrees - 180);
            return FromDegrees(degrees);
        }

        public enum AngleUnit
        {
            Radians,
            Degrees
        }
    }
}
