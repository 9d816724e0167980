/*
 * Adds to the base provider a callback filter taking (long, int) and a default delete date that
 * can be set and reset.
 */
using System;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IDeletedProvider : IDataObjectProvider
    {
        void FilterAndProcessDeletes(Action<long, int> action, string whereClause, params object[] parameters);
        void SetCustomDefaultDateTimeForDeleteDate(DateTime defaultDateTime);
        void ResetCustomDefaultDateTimeForDeleteDate();
    }
}
