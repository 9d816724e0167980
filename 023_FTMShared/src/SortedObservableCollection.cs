/*
 * An ObservableCollection that keeps its items ordered by the Comparison it is given. The seeding
 * constructors sort the initial items. InsertItem places each new item before the first existing
 * item that compares greater, so equal items keep the order they were added in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FTM.Shared
{
	public class SortedObservableCollection<T> : ObservableCollection<T>
	{
		private readonly Comparison<T> func;

		public SortedObservableCollection(Comparison<T> func)
		{
			this.func = func;
		}

		public SortedObservableCollection(Comparison<T> func, IEnumerable<T> collection) : base(collection)
		{
			this.func = func;
			((List<T>)Items).Sort(func);
		}

		public SortedObservableCollection(Comparison<T> func, List<T> list) : base(list)
		{
			this.func = func;
			((List<T>)Items).Sort(func);
		}

		protected override void InsertItem(int index, T item)
		{
			var isInserted = false;

			// A linear scan. For example, with 1,3,5 present, adding 3 passes over 1 and 3
			// (comparison ≥ 0) and goes in before 5 at index 2. If no item is greater, the
			// caller's index is used, which for Add is the end.
			for (var i = 0; i < Count; i++)
			{
				if (func(item, Items[i]) >= 0) continue;
				base.InsertItem(i, item);

				isInserted = true;

				break;
			}

			if (!isInserted)
			{
				base.InsertItem(index, item);
			}
		}
	}
}
