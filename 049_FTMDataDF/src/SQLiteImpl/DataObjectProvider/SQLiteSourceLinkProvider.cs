/*
 * Provides access to the SourceLink table, whose rows tie a source to a linked record. It offers
 * two readers. One returns the links from a given source to a set of facts. The other feeds each
 * distinct SourceID to a callback. Both commit pending link changes before querying, and
 * committing this provider first flushes the source provider through CommitConstraints.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteSourceLinkProvider : SQLiteDataObjectProvider, ISourceLinkProvider
    {
        public SQLiteSourceLinkProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName =>  "SourceLink";

        /// <summary>
        /// New links start with every numeric field at 0, including the link target, the source,
        /// the star rating and the calculation flags.
        /// </summary>
        protected override System.Collections.Generic.IDictionary<string, object> DefaultValues()
        {
            return new System.Collections.Generic.Dictionary<string, object>()
            {
                { "LinkID",0 },
                { "LinkTableID",0 },
                { "SourceID",0 },
                { "IsSource",0 },
                { "Stars",0 },
                { "CalcFlags",0 },
                { "Calculated",0 },
            };
        }

        protected override void CommitConstraints()
        {
            // Source
            DatabaseManager.SourceProvider.Commit();
        }

        /// <summary>
        /// Returns the links from sourceID to any fact in factIDs. SQL narrows rows by SourceID
        /// only, and the fact filter runs in code. The filter reads columns by position: column 1
        /// must be in factIDs, and column 2 must equal the Fact table index. Failures are wrapped
        /// in DataIsNotAvailableException.
        /// </summary>
        public IList<IDataObject> GetLinksForFactsAndSource(ISet<long> factIDs, long sourceID)
        {
            Commit();
            try
            {
                List<IDataObject> result = new List<IDataObject>();
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) return;
                    string query = string.Format("SELECT * FROM {0} WHERE SourceID = ?", this.TableName);

                    SQLiteCommand command = GetSQLiteCommand(query);

                    var param = new SQLiteParameter { Value = sourceID };
                    command.Parameters.Add(param);

                    using (var sqlit_reader = command.ExecuteReader())
                    {
                        while (sqlit_reader.Read())
                        {
                            long factid = sqlit_reader.GetInt64(1);
                            // check set
                            if (factIDs.Contains(factid) && sqlit_reader.GetInt64(2) == (int)TableIndexes.Fact)
                            {
                                var oData = CreateDataObjectFromSQLReader(sqlit_reader, false);
                                result.Add(oData);
                            }
                        }
                    }
                });

                return result;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("",ex);
            }

        }

        /// <summary>
        /// Calls action once for each distinct SourceID. When filter is non-empty, it is inserted
        /// as the text of the WHERE clause, and parameters are passed along with the query. With an
        /// empty or null filter, every link is considered.
        /// </summary>
        public void ProcessUniqueSourceIDs(System.Action<long> action, string filter, params object[] parameters)
        {
            // commit all changes first
            Commit();
            // making query
            string querry = null;
            if (string.IsNullOrEmpty(filter))
            {
                querry = string.Format("SELECT DISTINCT SourceID FROM {0}", TableName);
            }
            else
            {
                querry = string.Format("SELECT DISTINCT SourceID FROM {0} WHERE {1}", TableName, filter);
            }

            Action<SQLiteDataReader> myAction = delegate(SQLiteDataReader sqReader)
            {
                long sourceID = sqReader.GetInt64(0);
                action(sourceID);
            };
            RunQueryWithAction(myAction, querry, parameters);
        }
    }
}
