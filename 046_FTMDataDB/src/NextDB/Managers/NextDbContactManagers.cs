using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DB;
using FTM.Data.DF.SQLiteImpl;
using TaldaTor.Shared.Contacts;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The contact store of the open tree file: the ContactDetail (guests) and Contact (their
    /// invitation addresses) tables, made when the first guest is saved (a file without guests is
    /// left as it is); every query runs on the database queue.
    /// </summary>
    internal sealed class NextDbContactStore
    {
        private readonly FtmNextDatabaseManagerBase _owner;
        private bool _tablesMade;

        public NextDbContactStore(FtmNextDatabaseManagerBase owner) { _owner = owner; }

        /// <summary>
        /// Runs the action on the tree file. A file without the tables has no contacts: they are
        /// made only to save one (create), else the action doesn't run.
        /// </summary>
        public void Run(bool create, Action<SQLiteConnection> action)
        {
            var queue = (_owner.Providers as SQLiteDatabaseManager)?.DatabaseQueue;
            if (queue == null)
                return;
            queue.ExecuteSync(conn =>
            {
                if (!_tablesMade)
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name IN ('ContactDetail', 'Contact')";
                        _tablesMade = Convert.ToInt32(cmd.ExecuteScalar()) == 2;
                        if (!_tablesMade && create)
                        {
                            cmd.CommandText = "CREATE TABLE IF NOT EXISTS [ContactDetail] ([ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [GuestID] text, " +
                                "[GivenName] text, [FamilyName] text, [NameSuffix] text, [Provider] integer NOT NULL DEFAULT 0, [ProviderID] text, [PersonID] integer); " +
                                "CREATE TABLE IF NOT EXISTS [Contact] ([ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                "[ContactDetailID] integer NOT NULL REFERENCES [ContactDetail]([ID]), [InvitationSource] text, [Status] integer NOT NULL DEFAULT 0)";
                            cmd.ExecuteNonQuery();
                            _tablesMade = true;
                        }
                    }
                }
                if (_tablesMade)
                    action(conn);
            });
        }

        public static SQLiteCommand Command(SQLiteConnection conn, string sql, params object[] values)
        {
            var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            foreach (object value in values)
                cmd.Parameters.Add(new SQLiteParameter { Value = value });
            return cmd;
        }

        private sealed class Detail : IDbContactDetail
        {
            public int ID { get; set; }
            public string GivenName { get; set; }
            public string FamilyName { get; set; }
            public string NameSuffix { get; set; }
        }

        private sealed class Contact : IDbContact
        {
            public int ID { get; set; }
            public string InvitationSource { get; set; }
            public IDbContactDetail ContactDetail { get; set; }
            public InvitationStatus Status { get; set; }
        }

        public const string ContactQuery = "SELECT c.ID, c.InvitationSource, d.ID, d.GivenName, d.FamilyName, d.NameSuffix, c.Status " +
            "FROM Contact c LEFT JOIN ContactDetail d ON d.ID = c.ContactDetailID ";

        public static IDbContact ReadContact(SQLiteDataReader reader)
        {
            return new Contact
            {
                ID = Convert.ToInt32(reader[0]),
                InvitationSource = reader[1] as string,
                ContactDetail = reader.IsDBNull(2) ? null : new Detail
                {
                    ID = Convert.ToInt32(reader[2]),
                    GivenName = reader[3] as string,
                    FamilyName = reader[4] as string,
                    NameSuffix = reader[5] as string
                },
                Status = (InvitationStatus)Convert.ToInt32(reader[6])
            };
        }
    }

    internal sealed class NextDbContactManager : IDbContactManager
    {
        private readonly NextDbContactStore _store;

        public NextDbContactManager(NextDbContactStore store) { _store = store; }

        public event EventHandler<DataEventArgs> Saved;

        private IList<IDbContact> Read(string where, params object[] values)
        {
            var contacts = new List<IDbContact>();
            _store.Run(false, conn =>
            {
                using (var cmd = NextDbContactStore.Command(conn, NextDbContactStore.ContactQuery + where + " ORDER BY c.ID", values))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        contacts.Add(NextDbContactStore.ReadContact(reader));
                }
            });
            return contacts;
        }

        public IDbContact GetByInvitationSource(string invitationSource)
        {
            var contacts = Read("WHERE c.InvitationSource = ? COLLATE NOCASE", invitationSource);
            return contacts.Count > 0 ? contacts[0] : null;
        }

        public bool ContainsInvitationSource(string invitationSource)
        {
            return GetByInvitationSource(invitationSource) != null;
        }

        public IList<string> GetInvitationSources()
        {
            var sources = new List<string>();
            foreach (var contact in Read("WHERE c.InvitationSource IS NOT NULL"))
                sources.Add(contact.InvitationSource);
            return sources;
        }

        public IList<IDbContact> GetContactsByContactDetailId(long contactDetailId)
        {
            return Read("WHERE c.ContactDetailID = ?", contactDetailId);
        }

        /// <summary>
        /// A phone number (an address without '@') is for text messages; any other is an e-mail.
        /// </summary>
        public ICollection<string> GetInvitationSourcesByGroupAndStatus(string guestId, InvitationStatus? status, InvitationSourcesType type)
        {
            var sources = new List<string>();
            foreach (var contact in Read("WHERE d.GuestID = ? AND c.InvitationSource IS NOT NULL", guestId))
            {
                if (status != null && contact.Status != status.Value)
                    continue;
                bool isText = !contact.InvitationSource.Contains("@");
                switch (type)
                {
                    case InvitationSourcesType.TEXT:
                        if (!isText) continue;
                        break;
                    case InvitationSourcesType.Email:
                    case InvitationSourcesType.ContactEmail:
                        if (isText) continue;
                        break;
                    case InvitationSourcesType.Sent:
                        if (contact.Status == InvitationStatus.NOTSENT) continue;
                        break;
                }
                sources.Add(contact.InvitationSource);
            }
            return sources;
        }
    }

    internal sealed class NextDbContactDetailManager : IDbContactDetailManager
    {
        private readonly NextDbContactStore _store;

        public NextDbContactDetailManager(NextDbContactStore store) { _store = store; }

        public event EventHandler<DataEventArgs> Saved;

        private object Scalar(string column, ContactProvider provider, string providerId)
        {
            object value = null;
            _store.Run(false, conn =>
            {
                using (var cmd = NextDbContactStore.Command(conn, "SELECT " + column + " FROM ContactDetail WHERE Provider = ? AND ProviderID = ? ORDER BY ID LIMIT 1", (int)provider, providerId))
                    value = cmd.ExecuteScalar();
            });
            return value;
        }

        public long? GetPersonIdByProvider(ContactProvider provider, string providerId)
        {
            object value = Scalar("PersonID", provider, providerId);
            return value == null || value is DBNull ? (long?)null : Convert.ToInt64(value);
        }

        public string GetGuestIdByProvider(ContactProvider provider, string providerId)
        {
            return Scalar("GuestID", provider, providerId) as string;
        }

        public bool ContainsContact(ContactProvider provider, string providerId)
        {
            return Scalar("ID", provider, providerId) != null;
        }
    }
}
