// Stand-in for the VistaDB embedded database engine (VistaDB.dll), with only the members the
// legacy-file provider (047) calls. No engine reads VistaDB files here, so connecting to a
// database fails with VistaDB's own error, and a table cannot be opened without a connection.
using System;

namespace VistaDB
{
    public enum CypherType
    {
        None
    }

    /// <summary>
    /// The error VistaDB raises when it cannot open or read a database.
    /// </summary>
    [Serializable]
    public class VistaDBException : Exception
    {
        public VistaDBException(string message) : base(message)
        {
        }
    }

    public class VistaDBDatabase
    {
        public string DatabaseName { get; set; }
        public bool Exclusive { get; set; }
        public bool ReadOnly { get; set; }
        public string Password { get; set; }
        public CypherType Cypher { get; set; }

        /// <summary>
        /// Always fails: this stand-in has no engine to read the file with.
        /// </summary>
        public bool Connect()
        {
            throw new VistaDBException(string.Format("Cannot open database '{0}': no VistaDB engine is available to read it.", DatabaseName));
        }

        public void Close()
        {
        }
    }

    public class VistaDBTable
    {
        private readonly VistaDBDatabase _database;
        private readonly string _tableName;

        public VistaDBTable(VistaDBDatabase database, string tableName)
        {
            _database = database;
            _tableName = tableName;
        }

        public void Open()
        {
            throw NotConnected();
        }

        public string ColumnName(int index)
        {
            throw NotConnected();
        }

        public bool SetFilter(string filter)
        {
            throw NotConnected();
        }

        public void ClearFilter()
        {
            throw NotConnected();
        }

        public bool Find(string keyValue, string indexName)
        {
            throw NotConnected();
        }

        public bool EndOfSet()
        {
            throw NotConnected();
        }

        public string GetString(int index)
        {
            throw NotConnected();
        }

        private VistaDBException NotConnected()
        {
            return new VistaDBException(string.Format("Table '{0}' of '{1}' cannot be read: the database is not connected.", _tableName, _database?.DatabaseName));
        }
    }
}
