/*
 * A begin and end pair of T values; ranges compare against other ranges.
 */
using System;

namespace TaldaTor.Shared
{
	public interface IRange<T> : IComparable<IRange<T>>
	{
		T Begin { get; }
		T End { get; }
	}
}
