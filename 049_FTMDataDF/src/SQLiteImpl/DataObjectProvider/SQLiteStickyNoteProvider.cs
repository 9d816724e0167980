namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using DF.DataObjectProvider;
    using TaldaTor.Shared;
    using Utils;

    /// <summary>
    /// The sticky notes of the tree file, in its StickyNote table (made when the first note is
    /// saved); every query runs on the database queue.
    /// </summary>
    internal class SQLiteStickyNoteProvider : IStickyNoteProvider
    {
        private const string Columns = "NoteID, PersonID, PersonName, Text, AuthorID, AuthorPersonID, AuthorEmail, Date, Status, IsDeleted, IsLiked, Author";

        private readonly IDatabaseQueue _databaseQueue;
        private bool _tableMade;

        public SQLiteStickyNoteProvider(IDatabaseQueue databaseQueue)
        {
            _databaseQueue = databaseQueue ?? throw new NullReferenceException($"{nameof(databaseQueue)} mustn't be equals to null");
        }

        /// <summary>
        /// Runs the action on the tree file. A file without the table has no notes: the table is
        /// made only to save one (create), else the action doesn't run.
        /// </summary>
        private void Run(bool create, Action<SQLiteConnection> action)
        {
            _databaseQueue.ExecuteSync(conn =>
            {
                if (!_tableMade)
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = 'StickyNote'";
                        _tableMade = Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                        if (!_tableMade && create)
                        {
                            cmd.CommandText = "CREATE TABLE [StickyNote] ([ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [NoteID] text, " +
                                "[PersonID] integer NOT NULL DEFAULT 0, [PersonName] text, [Text] text, [AuthorID] text, [AuthorPersonID] integer, " +
                                "[AuthorEmail] text, [Date] datetime, [Status] integer NOT NULL DEFAULT 0, [IsDeleted] bit NOT NULL DEFAULT 0, " +
                                "[IsLiked] bit NOT NULL DEFAULT 0, [Author] text)";
                            cmd.ExecuteNonQuery();
                            _tableMade = true;
                        }
                    }
                }
                if (_tableMade)
                {
                    action(conn);
                }
            });
        }

        public IList<IStickyNote> GetAll()
        {
            var notes = new List<IStickyNote>();
            Run(false, conn =>
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT ID, " + Columns + " FROM StickyNote ORDER BY ID";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            notes.Add(new StickyNote
                            {
                                ID = Convert.ToInt32(reader[0]),
                                NoteID = reader[1] as string,
                                PersonID = Convert.ToInt32(reader[2]),
                                PersonName = reader[3] as string,
                                Text = reader[4] as string,
                                AuthorID = reader[5] as string,
                                AuthorPersonID = reader.IsDBNull(6) ? (int?)null : Convert.ToInt32(reader[6]),
                                AuthorEmail = reader[7] as string,
                                Date = reader.IsDBNull(8) ? DateTime.MinValue : reader.GetDateTime(8),
                                Status = (StickyNoteProcessingStatus)Convert.ToInt32(reader[9]),
                                IsDeleted = Convert.ToBoolean(reader[10]),
                                IsLiked = Convert.ToBoolean(reader[11]),
                                Author = reader[12] as string
                            });
                        }
                    }
                }
            });
            return notes;
        }

        public int Save(IStickyNote note)
        {
            int id = 0;
            Run(true, conn =>
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT ID FROM StickyNote WHERE NoteID = ?";
                    cmd.Parameters.Add(new SQLiteParameter { Value = note.NoteID });
                    id = Convert.ToInt32(cmd.ExecuteScalar() ?? 0);

                    cmd.Parameters.Clear();
                    cmd.CommandText = id == 0
                        ? "INSERT INTO StickyNote (" + Columns + ") VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)"
                        : "UPDATE StickyNote SET NoteID = ?, PersonID = ?, PersonName = ?, Text = ?, AuthorID = ?, AuthorPersonID = ?, " +
                          "AuthorEmail = ?, Date = ?, Status = ?, IsDeleted = ?, IsLiked = ?, Author = ? WHERE ID = ?";
                    foreach (object value in new object[] { note.NoteID, note.PersonID, note.PersonName, note.Text, note.AuthorID, note.AuthorPersonID,
                        note.AuthorEmail, note.Date, (int)note.Status, note.IsDeleted, note.IsLiked, note.Author })
                    {
                        cmd.Parameters.Add(new SQLiteParameter { Value = value });
                    }
                    if (id != 0)
                    {
                        cmd.Parameters.Add(new SQLiteParameter { Value = id });
                    }
                    cmd.ExecuteNonQuery();
                    if (id == 0)
                    {
                        id = (int)conn.LastInsertRowId;
                    }
                }
            });
            return id;
        }

        public void Remove(string noteId)
        {
            Run(false, conn =>
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "DELETE FROM StickyNote WHERE NoteID = ?";
                    cmd.Parameters.Add(new SQLiteParameter { Value = noteId });
                    cmd.ExecuteNonQuery();
                }
            });
        }
    }
}
