/*
 * Describes declarative cascades. A DbTrigger names the operation it answers, a prototype of the
 * target row type, a filter and a set of behaviors. When DbRecord.PerformTriggers runs a matching
 * trigger, Execute checks Condition, turns each criterion into a (column, value) pair and loads
 * matching rows through the firing record's database. It then writes transformed values into those
 * rows and saves each one. Every firing that passes Condition then records the current UTC time in
 * the LatestSyncUpdate setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.DB
{
    /// <summary>
    /// Contains criteria with which to filter data objects.
    /// </summary>
    public class TriggerFilter
    {
        /// <summary>
        /// Contains filter criteria.
        /// ColumnId, Column Value, Data Option
        /// </summary>
        public Tuple<int, int, TriggerDataOption>[] Criteria;
    }

    /// <summary>
    /// Defines an action to perform on a filtered data object.
    /// </summary>
    public class TriggerBehavior
    {
        public int SourceColumn;
        public int DestinationColumn;
        /// <summary>
        /// The default passes the source value through unchanged.
        /// </summary>
        public Func<DbTriggerContext, object, object> Transform = (c, d) => d;
    }

    /// <summary>
    /// Contains triggers for on insert, update and delete on a data object.
    /// </summary>
    public class DbTrigger
    {
        public TriggerOperation Operation;
        public DbRecord DataObject;
        public TriggerFilter Filter { get; set; }
        public TriggerBehavior[] Behaviors { get; set; }
        public Func<DbTriggerContext, bool> Condition = c => true;

        /// <summary>
        /// Execute trigger logic.
        /// </summary>
        public void Execute(DbTriggerContext context)
        {
            if (!Condition(context))
                return;

            var criteria = new List<KeyValuePair<int, int>>();
            foreach (var f in Filter.Criteria)
            {
                switch (f.Item3)
                {
                    case TriggerDataOption.Current:
                        // Current reads the firing record's present data, while New and Old read
                        // the context arrays. A null becomes 0, and any other value must unbox to
                        // int.
                        criteria.Add(new KeyValuePair<int, int>(f.Item1, context.DataObject.GetData<int?>(f.Item2) ?? 0));
                        break;

                    case TriggerDataOption.New:
                        criteria.Add(new KeyValuePair<int, int>(f.Item1, (int)(context.New[f.Item2] ?? 0)));
                        break;

                    case TriggerDataOption.Old:
                        criteria.Add(new KeyValuePair<int, int>(f.Item1, (int)(context.Old[f.Item2] ?? 0)));
                        break;
                    
                    case TriggerDataOption.Literal:
                        // Literal uses Item2 itself as the value.
                        criteria.Add(new KeyValuePair<int, int>(f.Item1, f.Item2));
                        break;
                }
            }

            var items = context.DataObject.Db.GetAll<IDbDataObject>(DataObject, criteria.ToArray());
            foreach (DbRecord item in items)
            {
                foreach (var b in Behaviors)
                {
                    // The source value always comes from the firing record's current data,
                    // whichever option the filter used.
                    item.SetData(b.DestinationColumn, b.Transform(context, context.DataObject.GetData<object>(b.SourceColumn)));
                }

                // DbRecord.Save writes only if the row is modified, and it stamps a new
                // UpdateDate.
                item.Save();
            }

            OnTriggerFired(context);
        }

        void OnTriggerFired(DbTriggerContext context)
        {
            var time = DateTime.UtcNow;

            // update sync status
            var latest = context.DataObject.Db.GetSetting("LatestSyncUpdate");

            // Stored as the string form of a Windows file time: 100-nanosecond ticks since 1601
            // UTC.
            latest.Value = time.ToFileTimeUtc().ToString();
            latest.Save();
        }
    }
}
