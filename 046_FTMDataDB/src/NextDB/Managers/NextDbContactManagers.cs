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
            public string GuestID { get; set; }
            public long? PersonID { get; set; }
            public ContactProvider Provider { get; set; }
            public string ProviderID { get; set; }
        }

        private sealed class Contact : IDbContact
        {
            public int ID { get; set; }
            public string InvitationSource { get; set; }
            public IDbContactDetail ContactDetail { get; set; }
            public InvitationStatus Status { get; set; }
        }

        public const string ContactQuery = "SELECT c.ID, c.InvitationSource, d.ID, d.GivenName, d.FamilyName, d.NameSuffix, c.Status, d.GuestID, d.PersonID, d.Provider, d.ProviderID " +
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
                    NameSuffix = reader[5] as string,
                    GuestID = reader[7] as string,
                    PersonID = reader.IsDBNull(8) ? (long?)null : Convert.ToInt64(reader[8]),
                    Provider = (ContactProvider)Convert.ToInt32(reader[9]),
                    ProviderID = reader[10] as string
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

        public IDbContact GetDataObject(int id)
        {
            var contacts = Read("WHERE c.ID = ?", id);
            return contacts.Count > 0 ? contacts[0] : null;
        }

        public bool ContainsInvitationSource(string invitationSource)
        {
            return GetByInvitationSource(invitationSource) != null;
        }

        public IList<(string, InvitationStatus)> GetInvitationSources(InvitationSourcesType type = InvitationSourcesType.Combined)
        {
            var sources = new List<(string, InvitationStatus)>();
            foreach (var contact in Read("WHERE c.InvitationSource IS NOT NULL"))
                if (IsOfType(contact, type))
                    sources.Add((contact.InvitationSource, contact.Status));
            return sources;
        }

        public IList<IDbContact> GetContactsByContactDetailId(long contactDetailId)
        {
            return Read("WHERE c.ContactDetailID = ?", contactDetailId);
        }

        public IList<IDbContact> GetAll()
        {
            return Read(string.Empty);
        }

        public int SaveContact(long contactDetailId, string invitationSource)
        {
            int id = 0;
            _store.Run(true, conn =>
            {
                using (var cmd = NextDbContactStore.Command(conn, "INSERT INTO Contact (ContactDetailID, InvitationSource) VALUES (?, ?)", contactDetailId, invitationSource))
                {
                    cmd.ExecuteNonQuery();
                    id = (int)conn.LastInsertRowId;
                }
            });
            Saved?.Invoke(this, new DataEventArgs(null));
            return id;
        }

        public void RemoveContacts(IEnumerable<long> contactIds)
        {
            _store.Run(false, conn =>
            {
                foreach (long id in contactIds)
                {
                    using (var cmd = NextDbContactStore.Command(conn, "DELETE FROM Contact WHERE ID = ?", id))
                        cmd.ExecuteNonQuery();
                }
                using (var cmd = NextDbContactStore.Command(conn, "DELETE FROM ContactDetail WHERE ID NOT IN (SELECT ContactDetailID FROM Contact)"))
                    cmd.ExecuteNonQuery();
            });
            Saved?.Invoke(this, new DataEventArgs(null));
        }

        /// <summary>
        /// A phone number (an address without '@') is for text messages; any other is an e-mail.
        /// </summary>
        public ICollection<string> GetInvitationSourcesByGroupAndStatus(string guestId, InvitationStatus? status, InvitationSourcesType type)
        {
            var sources = new List<string>();
            foreach (var contact in Read("WHERE d.GuestID = ? AND c.InvitationSource IS NOT NULL AND c.InvitationSource <> ''", guestId))
            {
                if (status != null && contact.Status != status.Value)
                    continue;
                if (IsOfType(contact, type))
                    sources.Add(contact.InvitationSource);
            }
            return sources;
        }

        private static bool IsOfType(IDbContact contact, InvitationSourcesType type)
        {
            bool isText = !contact.InvitationSource.Contains("@");
            switch (type)
            {
                case InvitationSourcesType.TEXT:
                    return isText;
                case InvitationSourcesType.Email:
                case InvitationSourcesType.ContactEmail:
                    return !isText;
                case InvitationSourcesType.Sent:
                    return contact.Status != InvitationStatus.NOTSENT;
            }
            return true;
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

        public int SaveContactDetail(string guestId, string givenName, string familyName, string nameSuffix,
            ContactProvider provider, string providerId, long? personId)
        {
            int id = 0;
            _store.Run(true, conn =>
            {
                using (var cmd = NextDbContactStore.Command(conn, "INSERT INTO ContactDetail (GuestID, GivenName, FamilyName, NameSuffix, Provider, ProviderID, PersonID) VALUES (?, ?, ?, ?, ?, ?, ?)",
                    guestId, givenName, familyName, nameSuffix, (int)provider, providerId, personId))
                {
                    cmd.ExecuteNonQuery();
                    id = (int)conn.LastInsertRowId;
                }
            });
            Saved?.Invoke(this, new DataEventArgs(null));
            return id;
        }

        public void UpdateContactDetail(long contactDetailId, string givenName, string familyName, string nameSuffix, long? personId)
        {
            _store.Run(false, conn =>
            {
                using (var cmd = NextDbContactStore.Command(conn, "UPDATE ContactDetail SET GivenName = ?, FamilyName = ?, NameSuffix = ?, PersonID = ? WHERE ID = ?",
                    givenName, familyName, nameSuffix, personId, contactDetailId))
                    cmd.ExecuteNonQuery();
            });
            Saved?.Invoke(this, new DataEventArgs(null));
        }
    }
}
