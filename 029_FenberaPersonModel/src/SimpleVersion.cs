/*
 * Represents a major.minor version pair that parses from and formats to dotted text and orders by
 * Major, then by Minor.
 */
using System;

namespace Fenbera.PersonModel
{
	public struct SimpleVersion : IComparable
	{
		public int Major
		{
			get;
			set;
		}

		public int Minor
		{
			get;
			set;
		}

		public SimpleVersion(int major, int minor) : this()
		{
			this.Major = major;
			this.Minor = minor;
		}

		public SimpleVersion(string value) : this()
		{
			// "3.14" gives Major 3 and Minor 14. "7" has no dot and becomes 7.0. In ".5" the dot
			// is at index 0, which fails the i > 0 test, so int.Parse throws on the whole string.
			int i = value.IndexOf('.');
			bool flag = i > 0;
			if (flag)
			{
				this.Major = int.Parse(value.Substring(0, i));
				this.Minor = int.Parse(value.Substring(i + 1));
			}
			else
			{
				this.Major = int.Parse(value);
			}
		}

		public override string ToString()
		{
			return string.Format("{0}.{1}", this.Major, this.Minor);
		}

		public int CompareTo(object other)
		{
			bool flag = !(other is SimpleVersion);
			if (flag)
			{
				// Comparing with null or with any other type throws instead of ordering it.
				throw new ArgumentException(string.Format("Cannot compare a SimpleVersion with {0}.", (other == null) ? "<null>" : other.GetType().Name));
			}
			SimpleVersion right = (SimpleVersion)other;
			bool flag2 = this.Major == right.Major;
			int result;
			if (flag2)
			{
				result = this.Minor.CompareTo(right.Minor);
			}
			else
			{
				result = this.Major.CompareTo(right.Major);
			}
			return result;
		}

		public static bool operator ==(SimpleVersion left, SimpleVersion right)
		{
			return left.Major == right.Major && left.Minor == right.Minor;
		}

		public static bool operator !=(SimpleVersion left, SimpleVersion right)
		{
			return !(left == right);
		}

		public override bool Equals(object other)
		{
			// A null or boxed value of another type is never equal.
			return other is SimpleVersion && (SimpleVersion)other == this;
		}

		public override int GetHashCode()
		{
			// Example: 2.5 hashes to 2 * 83 + 5 = 171.
			return this.Major.GetHashCode() * 83 + this.Minor.GetHashCode();
		}
	}
}
