/*
 * Generic tree navigation contract: child enumeration plus a parent accessor.
 */
using System.Collections.Generic;
using System.Windows;

namespace LinqToVisualTree
{
	public interface ILinqTree<T>
	{
		IEnumerable<T> Children();

		T Parent { get; }
	}
}
