/*
 * Extension helpers: one disposes a set of SQL-bound resources against a connection, and the other
 * checks whether two sort-descriptor sets name the same columns regardless of order.
 */
using FTM.Data.DF.DataObjectProvider;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace FTM.Data.DF.Utils
{
	static class CollectionsExtensions
	{
		public static void Dispose(this IEnumerable<ISQLDisposable> collection, SQLiteConnection conn)
		{
			foreach (var item in collection)
			{
				if (item != null)
				{
					// Any failure is swallowed per item, so one failing resource does not stop the
					// rest from being disposed.
					try
					{
						item.Dispose(conn);
					}
					// Ignoring deletion errors
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Two Collection of SortDescriptors consists of the same set of sortdescriptors irrordless of order
		/// </summary>
		public static bool IsSame(this IEnumerable<SortDescriptor> collection1, IEnumerable<SortDescriptor> collection2)
		{
			// Both sides are ordered by column name first, so position no longer matters. Only
			// names are compared, case-insensitively, so sort direction is ignored. Duplicates
			// must occur equally often on each side, and sets of different length never match.
			return collection1.OrderBy(sd => sd.ColumnName).SequenceEqual(collection2.OrderBy(sd => sd.ColumnName), new SortDescriptorNameComparer());
		}
		private class SortDescriptorNameComparer : IEqualityComparer<SortDescriptor>
		{
			public bool Equals(SortDescriptor x, SortDescriptor y)
			{
				if (ReferenceEquals(x, y))
				{
					return true;
				}
				if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
				{
					return false;
				}
				return x.ColumnName.Equals(y.ColumnName,StringComparison.OrdinalIgnoreCase);
			}

			public int GetHashCode(SortDescriptor sd)
			{
				// Check whether the object is null
				if (ReferenceEquals(sd, null))
					return 0;
				return sd.ColumnName.GetHashCode();
			}
		}
	}
}
