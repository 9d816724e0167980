using System;
using System.Collections.Generic;

namespace TaldaTor.Shared
{
	/// <summary>
	/// Combines comparers.
	/// </summary>
	/// <remarks>
	/// If none of the compares specified are able to make a determination of order, 
	/// the objects are considered equal, and compare returns 0.
	/// </remarks>
	public class CompoundComparer<T> : IComparer<T>
	{
		private IComparer<T> _primaryKey;
		private IComparer<T>[] _alternateKeys;

		/// <summary>
		/// Compares the two objects based on the comparers given.
		/// </summary>
		/// <param name="primaryKey">Initial comparer used.</param>
		/// <param name="alternateKeys">Zero or more comparers used to break the tie in the case the primary key compares equal.</param>
		/// <remarks>
		/// If none of the compares specified are able to make a determination of order, 
		/// the objects are considered equal, and compare returns 0. See <see cref="Compare"/>.
		/// </remarks>
		public CompoundComparer(IComparer<T> primaryKey, params IComparer<T>[] alternateKeys)
		{
			if (primaryKey == null)
			{
				throw new ArgumentNullException();
			}
			_primaryKey = primaryKey;
			_alternateKeys = alternateKeys;
		}
		/// <summary>
		/// Compares the two objects using the comparers specified in the constructor.
		/// </summary>
		/// <param name="x">First object.</param>
		/// <param name="y">Second object.</param>
		/// <returns>Zero if the objects are equal. Less than zero if the first object, <c>x</c>, comes before the second object, <c>y</c>. Greater than zero if the first object, <c>x</c>, comes after the second object, <c>y</c>.</returns>
		public int Compare(T x, T y)
		{
			// An alternate key is used only when every key before it returned 0. A null alternate
			// array is allowed and means there are no alternates.
			int compare = _primaryKey.Compare(x, y);
			if (compare == 0 && _alternateKeys != null)
			{
				for (int i = 0; i < _alternateKeys.Length; i++)
				{
					compare = _alternateKeys[i].Compare(x, y);
					if (compare != 0)
					{
						break;
					}
				}
			}
			return compare;
		}
	}
}
