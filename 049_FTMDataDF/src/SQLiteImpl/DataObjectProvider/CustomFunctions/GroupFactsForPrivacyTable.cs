using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions
{
    /// <summary>
    /// GROUP_FACTS_FOR_PRIVACY_TABLE(factID, private): aggregate that lists, in ascending order and
    /// once each, the IDs of the facts whose private flag is set, joined with commas; NULL when
    /// none is private.
    /// </summary>
    [SQLiteFunction(Name = "GROUP_FACTS_FOR_PRIVACY_TABLE", Arguments = 2, FuncType = FunctionType.Aggregate)]
    public class GroupFactsForPrivacyTable : SQLiteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            var ids = contextData as SortedSet<long> ?? new SortedSet<long>();
            contextData = ids;
            if (args == null || args.Length != 2 || args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull)
            {
                return;
            }
            if (Convert.ToInt64(args[1]) != 0)
            {
                ids.Add(Convert.ToInt64(args[0]));
            }
        }

        public override object Final(object contextData)
        {
            var ids = contextData as SortedSet<long>;
            return ids == null || ids.Count == 0 ? null : string.Join(",", ids);
        }
    }
}
