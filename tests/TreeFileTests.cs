using System;
using System.Data.SQLite;
using System.IO;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.DF;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// A tree file made, reopened, analysed and compacted through 048's storage provider (as the
    /// provider factory creates it) over 049's database manager and data-object providers.
    /// </summary>
    public class TreeFileTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "TreeFileTests_" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public TreeFileTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "tree.ftm");
        }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch (IOException) { } }

        private IFtmFileDatabase NewTree()
        {
            IFtmFileDatabase storage = new SQLiteStorageProviderNext(_file);
            Assert.True(storage.Create());
            return storage;
        }

        private IFtmFileDatabase Reopen()
        {
            IFtmFileDatabase storage = new SQLiteStorageProviderNext(_file);
            Assert.True(storage.Open());
            return storage;
        }

        private long AddPerson(IFtmFileDatabase storage, string fullName)
        {
            var people = storage.IDatabaseManager().GetPersonProvider();
            long id = people.CreateObject();
            var person = people.GetObject(id);
            person["FullName"] = fullName;
            person.Save();
            people.Commit();
            return id;
        }

        private object Scalar(string sql)
        {
            using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(sql, conn)) return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void NewTreeFileKeepsAPersonAcrossReopening()
        {
            var storage = NewTree();
            long id = AddPerson(storage, "Ann Lee");
            storage.Close();

            storage = Reopen();
            var person = storage.IDatabaseManager().GetPersonProvider().GetObject(id);
            Assert.Equal("Ann Lee", person["FullName"]);
            Assert.Equal(1, storage.IDatabaseManager().GetPersonProvider().GetCount());
            storage.Close();
        }

        [Fact]
        public void APersonWithoutDatesSortsAfterEveryDatedPerson()
        {
            var storage = NewTree();
            long id = AddPerson(storage, "Ann Lee");
            storage.Close();

            long last = SDNDate.Encode(SDNDate.MaxYear, 12, 31, DateModifier.Exact);
            Assert.Equal(last, Convert.ToInt64(Scalar("SELECT BirthDateSort1 FROM Person WHERE ID = " + id)));
            Assert.Equal(last, Convert.ToInt64(Scalar("SELECT DeathDateSort1 FROM Person WHERE ID = " + id)));
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT BirthDateModifier1 FROM Person WHERE ID = " + id)));
        }

        [Fact]
        public void AnalyserRemovesAFactWithoutOwnerAndCountsIt_CompactKeepsThePerson()
        {
            var storage = NewTree();
            long id = AddPerson(storage, "Ann Lee");
            storage.Close();
            Scalar("INSERT INTO Fact (LinkID, LinkTableID, FactTypeID, Text) VALUES (4242, " + DbPerson.Table.LinkTableID + ", 2, 'orphan')");

            storage = Reopen();
            long fixes = storage.CreateAnalyzer(false).Analyze(storage);
            Assert.True(fixes >= 1);
            Assert.True(((ICompactible)storage).Compact());
            storage.Close();

            Assert.Equal(0L, Scalar("SELECT count(*) FROM Fact WHERE LinkID = 4242"));
            Assert.Equal(1L, Scalar("SELECT count(*) FROM Person WHERE ID = " + id));
        }
    }
}
