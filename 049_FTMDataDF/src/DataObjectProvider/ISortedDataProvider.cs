/*
 * A disposable sorted view that maps between positions and object ids and fetches objects by
 * position. It searches a column by predicate string or regular expression, either from the start
 * or forward or backward from a given index. GetOrderedIDs returns the ids as a list.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface ISortedDataProvider : IDisposable
    {
        IEnumerable<SortDescriptor> SortOptions { get; }

        long Count { get; }
        long GetObjectIdByIndex(long index);
        long GetIndexByObjectId(long objectId);

        IDataObject GetObjectByIndex(long index);
        
        long FindFirstIndex(string columnName, string predicateString);
        long FindNextIndex(string columnName, string predicateString, long index);
        long FindPrevIndex(string columnName, string predicateString, long index);

        long FindFirstIndexRegexp(string columnName, string regexp);
        long FindNextIndexRegexp(string columnName, string regexp, long index);
        long FindPrevIndexRegexp(string columnName, string regexp, long index);

        IList<long> GetOrderedIDs();
    }
}
