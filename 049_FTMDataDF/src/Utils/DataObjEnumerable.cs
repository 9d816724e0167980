/*
 * Exposes a provider's table as a sequence of data objects; each enumeration commits the provider
 * and then opens a fresh enumerator over a SELECT of the whole table, passing along the optional
 * column list.
 */
using FTM.Data.DF.DataObjects;
using System.Collections;
using System.Collections.Generic;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;

namespace FTM.Data.DF.Utils
{
	internal class DataObjEnumerable : IEnumerable<IDataObject>
	{
		ISlimDataObjectProvider _doProvider;
		bool _useLongOperationQueue;
		List<string> _columnsToRead;
		public DataObjEnumerable(ISlimDataObjectProvider doProvider, bool useLongOperationQueue = false
			, IList<string> columnsToRead = null)
		{
			_doProvider = doProvider;
			_useLongOperationQueue = useLongOperationQueue;
			// The column list is copied, so later changes by the caller do not affect enumeration;
			// it stays null when none is given.
			if (columnsToRead != null)
				_columnsToRead = new List<string>(columnsToRead);
		}
		#region IEnumerable<IDataObject> Members

		/// <summary>
		/// Commits before querying so pending changes show up in the SELECT; every call starts a
		/// new query.
		/// </summary>
		public IEnumerator<IDataObject> GetEnumerator()
		{
			(_doProvider as IDataObjectProvider).Commit();
			return new DataObjectsEnumerator(_doProvider, "SELECT * FROM " + _doProvider.TableName, _useLongOperationQueue, _columnsToRead);
		}
		#endregion
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
	}
}
