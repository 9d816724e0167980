/*
 * Wraps an int as a distinct category identifier that converts implicitly to and from int.
 * Equality, hashing and text all come straight from that one value, so it keys dictionaries like a
 * plain int.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	public struct CategoryID : IEquatable<CategoryID>
	{
		public static readonly CategoryID None = (CategoryID)0;
		public static readonly CategoryID Any = (CategoryID)int.MaxValue;

		int _id;

		CategoryID(int id)
		{
			_id = id;
		}

		public static implicit operator int(CategoryID id)
		{
			return id._id;
		}

		public static implicit operator CategoryID(int id)
		{
			return new CategoryID(id);
		}

		/// <summary>
		/// True only for positive values. None and negatives are invalid, while Any, being
		/// int.MaxValue, counts as valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return _id > 0;
			}
		}

		public override string ToString()
		{
			return _id.ToString();
		}

		public static bool operator ==(CategoryID x, CategoryID y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(CategoryID x, CategoryID y)
		{
			return !x.Equals(y);
		}

		public override bool Equals(object obj)
		{
			if (obj is CategoryID)
			{
				return Equals((CategoryID)obj);
			}
			return false;
		}
		public override int GetHashCode()
		{
			return _id;
		}

		public bool Equals(CategoryID other)
		{
			return _id == other._id;
		}
	}
}
