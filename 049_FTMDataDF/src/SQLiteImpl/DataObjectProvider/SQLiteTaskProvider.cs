namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using FTM.Data.DF.DataObjectProvider;

    /// <summary>
    /// Storage for the Task table: research tasks linked to a person, fact or relationship.
    /// </summary>
    internal class SQLiteTaskProvider : SQLiteDataObjectProvider, ITaskProvider
    {
        public SQLiteTaskProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "Task";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "LinkID", 0 },
                { "LinkTableID", 0 },
                { "Complete", 0 },
                { "SystemTask", 0 },
                { "TaskText", "" },
            };
        }

        public IList<Tuple<long, string>> GetTaskInfoForSpellCheck()
        {
            Commit();
            return ProcessQuery(r => new Tuple<long, string>(r.GetInt64(0), r.GetString(1)), $"SELECT ID, TaskText FROM {TableName} WHERE TaskText IS NOT NULL");
        }
    }
}
