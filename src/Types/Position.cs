/*
 * Holds a position of up to six optional components, three lengths and three angles, each of which
 * may be unset. Exact equality compares all six, while the Compare overloads test the components
 * set on the first position against the second within length and angular tolerances. Add and AddXY
 * combine positions component-wise, keeping unset where both sides are unset. The struct
 * serializes itself through ISerializable, writing and reading each component under its own key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Perseus.Base.Types;

namespace Rendario.Applications.Perseus.Base.Types
{
    [Serializable]
    [DebuggerDisplay("{X}, {Y}, {Z}, {R}")]
	[KnownType(typeof(Length))]
	[KnownType(typeof(Angle))]
	public struct Position : ISerializable
    {
        public Length? X { get; private set; }
        public Length? Y { get; private set; }
        public Length? Z { get; private set; }
        public Angle? R { get; private set; }
		public Angle? AT { get; private set; }
		public Angle? BT { get; private set; }

		public Position(Length? x = null, Length? y = null, Length? z = null, Angle? r = null, Angle? at = null, Angle? bt = null)
            : this()
        {
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.R = r;
			this.AT = at;
			this.BT = bt;
        }

		public override bool Equals(object obj)
		{
			// Delegates to the == operator, so boxed and unboxed comparisons agree.
			return (obj is Position) && this == (Position)obj;
		}

		/// <summary>
		/// Uses only X, Y and R; since equal positions share these, equal values still give equal
		/// hashes, and a position without X or Y hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			if (this.X.HasValue && this.Y.HasValue && this.R.HasValue)
			{
				return this.X.Value.GetHashCode() + this.Y.Value.GetHashCode() + this.R.Value.GetHashCode();
			}
			else if (this.X.HasValue && this.Y.HasValue)
			{
				return this.X.Value.GetHashCode() + this.Y.Value.GetHashCode();
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// AT and BT are not consulted, so a position with only tilt angles set counts as empty.
		/// </summary>
		public bool IsEmpty => !X.HasValue && !Y.HasValue && !Z.HasValue && !R.HasValue;

		public static bool operator ==(Position a, Position b)
		{
			// Lifted nullable equality treats two unset components as equal and one set with one
			// unset as unequal.
			if ((a.X == b.X) && (a.Y == b.Y) && (a.Z == b.Z) && (a.R == b.R) && (a.AT == b.AT) && (a.BT == b.BT))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public static bool operator !=(Position a, Position b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Only components set on position are checked, and each must be set on other and match
		/// within the tolerance; components set only on other are ignored, so swapping the
		/// arguments can change the result.
		/// </summary>
		public static bool Compare(Position position, Position other, Length precision, Angle angularPrecision)
		{

			RangeComparer comparer = new RangeComparer();
			if (position.X != null)
			{
				if (other.X == null)
				{
					return false;
				}
				if (!comparer.Compare(other.X.Value.Meters, position.X.Value.Meters, precision.Meters).Equals(0))
				{
					return false;
				}
			}

			if (position.Y != null)
			{
				if (other.Y == null)
				{
					return false;
				}
				if (!comparer.Compare(other.Y.Value.Meters, position.Y.Value.Meters, precision.Meters).Equals(0))
				{
					return false;
				}
			}

			if (position.Z != null)
			{
				if (other.Z == null)
				{
					return false;
				}
				if (!comparer.Compare(other.Z.Value.Meters, position.Z.Value.Meters, precision.Meters).Equals(0))
				{
					return false;
				}
			}

			if (position.R != null)
			{
				if (other.R == null)
				{
					return false;
				}
				if (!comparer.Compare(other.R.Value.Radians, position.R.Value.Radians, angularPrecision.Radians).Equals(0))
				{
					return false;
				}
			}

			if (position.AT != null)
			{
				if (other.AT == null)
				{
					return false;
				}
				if (!comparer.Compare(other.AT.Value.Radians, position.AT.Value.Radians, angularPrecision.Radians).Equals(0))
				{
					return false;
				}
			}

			if (position.BT != null)
			{
				if (other.BT == null)
				{
					return false;
				}
				if (!comparer.Compare(other.BT.Value.Radians, position.BT.Value.Radians, angularPrecision.Radians).Equals(0))
				{
					return false;
				}
			}

			return true;
		}

		public static bool Compare(Position position, Position other, Length precision)
		{
			// Uses 0.001 radians as the angular tolerance.
			return Compare(position, other, precision, Angle.FromRadians(0.001));
		}

		public static bool Compare(Position position, Position other, Angle angularPrecision)
		{
			// Uses 1e-12 meters as the length tolerance.
			return Compare(position, other, Length.FromMeters(1e-12), angularPrecision);
		}

		public Position Add(Position other)
		{
			return new Position(AddNullableLengths(this.X, other.X), AddNullableLengths(this.Y, other.Y), AddNullableLengths(this.Z, other.Z), AddNullableAngles(this.R, other.R), AddNullableAngles(this.AT, other.AT), AddNullableAngles(this.BT, other.BT));
		}

		/// <summary>
		/// Sums only X and Y; Z and all angles come from this position unchanged.
		/// </summary>
		public Position AddXY(Position other)
		{
			return new Position(AddNullableLengths(this.X, other.X), AddNullableLengths(this.Y, other.Y), this.Z, this.R, this.AT, this.BT);
		}

		private Length? AddNullableLengths(Length? a, Length? b)
		{
			// A side that is unset is replaced by Length.Empty, so a set value plus an unset one
			// keeps the set value's sum, and two unset values stay unset.
			return (a.HasValue || b.HasValue) ? ((a ?? Length.Empty) + (b ?? Length.Empty)): (Length?)null;
		}

		private Angle? AddNullableAngles(Angle? a, Angle? b)
		{
			return (a.HasValue || b.HasValue) ? ((a ?? Angle.Empty) + (b ?? Angle.Empty)) : (Angle?)null;
		}

		/// <summary>
		/// The keys written here must match those read by the deserializing constructor.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("X", this.X, typeof(Length?));
            info.AddValue("Y", this.Y, typeof(Length?));
            info.AddValue("Z", this.Z, typeof(Length?));
            info.AddValue("R", this.R, typeof(Angle?));
            info.AddValue("AT", this.AT, typeof(Angle?));
            info.AddValue("BT", this.BT, typeof(Angle?));
        }

        public Position(SerializationInfo info, StreamingContext context)
            : this()
        {
            X = (Length?)info.GetValue("X", typeof(Length?));
            Y = (Length?)info.GetValue("Y", typeof(Length?));
            Z = (Length?)info.GetValue("Z", typeof(Length?));
            R = (Angle?)info.GetValue("R", typeof(Angle?));
            AT = (Angle?)info.GetValue("AT", typeof(Angle?));
            BT = (Angle?)info.GetValue("BT", typeof(Angle?));
        }

		/// <summary>
		/// Lists only set components, separated by "; ", so a position with X and R set prints as
		/// "[X:…; R:…]" and an empty one as "[]".
		/// </summary>
		public override string ToString()
		{
			var parts = new List<string>();

			if (X.HasValue) parts.Add("X:" + X.Value.ToString());
			if (Y.HasValue) parts.Add("Y:" + Y.Value.ToString());
			if (Z.HasValue) parts.Add("Z:" + Z.Value.ToString());
			if (R.HasValue) parts.Add("R:" + R.Value.ToString());
			if (AT.HasValue) parts.Add("AT:" + AT.Value.ToString());
			if (BT.HasValue) parts.Add("BT:" + BT.Value.ToString());

			return string.Format("[{0}]", string.Join("; ", parts));
		}
	}

    public struct SizeLength
    {
        public SizeLength(Length width, Length height)
            : this()
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Both sides are built in the same unit.
        /// </summary>
        public SizeLength(double width, double height, Length.LengthUnit unit)
            : this(new Length(width, unit), new Length(height, unit))
        {
        }


        public Length Width { get; }

        public Length Height { get; }
    }
}
