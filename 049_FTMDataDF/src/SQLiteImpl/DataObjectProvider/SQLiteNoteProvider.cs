namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using FTM.Data.DF.DataObjectProvider;
    using FTM.Data.DF.DataObjects;

    /// <summary>
    /// Storage for the Note table: note text linked to an object (LinkID, LinkTableID), with an
    /// optional Category.
    /// </summary>
    internal class SQLiteNoteProvider : SQLiteDataObjectProvider, INoteProvider
    {
        public SQLiteNoteProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "Note";

        protected override string UpdateDateColumnTitle => "ModifyDate";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "LinkID", 0 },
                { "LinkTableID", 0 },
                { "Private", 0 },
            };
        }

        public IDataObject GetFirstNoteWithCategory(long dataObjectID, long linkTableID, string category, bool takeIntoAccountEmptyCategory)
        {
            if (!takeIntoAccountEmptyCategory && string.IsNullOrWhiteSpace(category))
            {
                category = null;
            }
            return category == null
                ? GetObjectByFilter("LinkID = ? AND LinkTableID = ? AND Category IS NULL", dataObjectID, linkTableID)
                : GetObjectByFilter("LinkID = ? AND LinkTableID = ? AND Category = ?", dataObjectID, linkTableID, category);
        }

        public IList<Tuple<long, string>> GetNoteInfoForSpellCheck()
        {
            Commit();
            return ProcessQuery(r => new Tuple<long, string>(r.GetInt64(0), Convert.ToString(r.GetValue(1))), $"SELECT ID, NoteText FROM {TableName} WHERE NoteText IS NOT NULL");
        }
    }
}
