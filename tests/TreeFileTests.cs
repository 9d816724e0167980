using System;
using System.Data.SQLite;
using System.IO;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.DF;
using FTM.Data.NextDB;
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

        // Through the program's own path, as 037 makes a new tree: the provider factory's storage and data provider,
        // people and facts through the NextDB managers.
        [Fact]
        public void ManagersFindTheRelationshipOfTwoPeopleAndRemoveAPerson()
        {
            var factory = new SQLiteProviderFactory();
            var storage = factory.CreateStorageProvider(_file);
            Assert.True(storage.Create());
            IFtmDatabaseNext db = factory.CreateDataProvider(storage, true);
            var father = db.DbPersonManager.CreatePerson();
            var mother = db.DbPersonManager.CreatePerson();
            Assert.NotEqual(father.ID, mother.ID);
            var couple = db.DbRelationshipManager.CreateRelationship(father, mother);
            Assert.Equal(couple.ID, db.DbRelationshipManager.GetPeopleRelationship(mother.ID, father.ID).ID);
            Assert.Equal(1, db.DbRelationshipManager.MarriageCount);

            Assert.True(db.DbPersonManager.RemoveObject(mother));
            Assert.Null(db.DbPersonManager.Get(mother.ID));
            Assert.Equal(1, db.DbPersonManager.PersonCount);
            db.Close();
        }

        private IFtmDatabaseNext OpenThroughFactory(bool create)
        {
            var factory = new SQLiteProviderFactory();
            var storage = factory.CreateStorageProvider(_file);
            Assert.True(create ? storage.Create() : storage.Open());
            return factory.CreateDataProvider(storage, true);
        }

        // A person as DataManager makes one (CreatePerson with a pid, name columns, a birth fact through the
        // person record, a child link to a parent's relationship) is read back from the reopened file.
        [Fact]
        public void ManagersKeepAPersonWithABirthFactAndAParentAcrossReopening()
        {
            var db = OpenThroughFactory(true);
            var person = db.DbPersonManager.CreatePerson(0, Guid.NewGuid());
            person.GivenName = "Ann";
            person.FamilyName = "Lee";
            person.FullName = "Ann Lee";
            Assert.True(person.Save());
            var birth = person.CreateFact(0, FactTypeID.Birth);
            birth.Date = "12 May 1901";
            birth.Text = "at home";
            Assert.True(birth.Save());
            Assert.True(person.SetFactPreferred(birth));
            var father = db.DbPersonManager.CreatePerson();
            var parents = db.DbRelationshipManager.CreateRelationship(father, null);
            db.DbChildRelationshipManager.CreateChildRelationship(person, parents);
            db.Close();

            db = OpenThroughFactory(false);
            var back = db.DbPersonManager.Get(person.ID);
            Assert.Equal("Ann Lee", back.FullName);
            Assert.Equal("Lee", back.FamilyName);
            Assert.Equal(person.Guid, back.Guid);
            Assert.Equal(Sex.Unknown.ToString("D"), back.Sex);
            Assert.Equal("12 May 1901", back.BirthDate);
            Assert.Equal(birth.ID, back.BirthFactId);
            var fact = Assert.Single(back.GetFacts(FactTypeID.Birth));
            Assert.Equal("12 May 1901", fact.Date);
            Assert.Equal("at home", fact.Text);
            var child = Assert.Single(back.ChildRelationships);
            Assert.Equal(parents.ID, child.RelationshipId);
            Assert.Equal(father.ID, db.DbRelationshipManager.Get(child.RelationshipId).Person1ID);

            // Edit the fact, then delete the person: the fact and the child link go with it.
            fact.Date = "13 May 1901";
            Assert.True(db.DbFactManager.SaveObject(fact));
            Assert.Equal("13 May 1901", db.DbFactManager.Get(fact.ID).Date);
            Assert.True(db.DbPersonManager.RemoveObject(back));
            Assert.Null(db.DbPersonManager.Get(person.ID));
            Assert.Null(db.DbFactManager.Get(fact.ID));
            Assert.Null(db.DbChildRelationshipManager.Get(child.ID));
            Assert.True(db.DbPersonManager.RemoveObject(db.DbPersonManager.Get(father.ID)));
            Assert.Equal(0, db.DbRelationshipManager.Get(parents.ID).Person1ID);
            db.Close();
        }

        // DataManager follows records through the managers' saved events, however the record is saved.
        [Fact]
        public void ARecordSavingItselfRaisesItsManagersEventWithTheRowBeforeAndAfter()
        {
            var db = OpenThroughFactory(true);
            var person = db.DbPersonManager.CreatePerson();
            var seen = new System.Collections.Generic.List<DataEventArgs>();
            db.DbFactManager.FactSaved += (s, e) => seen.Add(e);
            var fact = person.CreateFact(0, FactTypeID.Birth);
            fact.Date = "1901";
            fact.Save();
            db.DbFactManager.RemoveObject(fact);

            Assert.Equal(3, seen.Count);
            Assert.Null(seen[0].OldValues);
            Assert.Null(seen[1].OldValues[DbFact.ColumnDate]);
            Assert.Equal("1901", seen[1].NewValues[DbFact.ColumnDate]);
            Assert.Equal("1901", seen[2].OldValues[DbFact.ColumnDate]);
            Assert.Null(seen[2].NewValues);
            db.Close();
        }

        // The preferred Name fact ("given /family/ suffix") fills the person's name columns; clearing it empties them.
        [Fact]
        public void PreferredNameFactFillsAndClearsTheNameColumns()
        {
            var db = OpenThroughFactory(true);
            var person = db.DbPersonManager.CreatePerson();
            var name = person.CreateFact(0, FactTypeID.Name);
            name.Text = "Ann Mary /Lee/ Jr";
            name.Save();
            person.SetFactPreferred(name);
            person = db.DbPersonManager.Get(person.ID);
            Assert.Equal("Ann Mary", person.GivenName);
            Assert.Equal("Lee", person.FamilyName);
            Assert.Equal("Jr", person.NameSuffix);
            Assert.Equal("Ann Mary Lee Jr", person.FullName);
            Assert.Equal("Lee, Ann Mary Jr", person.FullNameReversed);
            Assert.Equal(name.ID, person.NameFactId);
            Assert.Equal("Ann Mary /Lee/ Jr", person.Name);

            person.ClearFactPreferred(FactTypeID.Name);
            person = db.DbPersonManager.Get(person.ID);
            Assert.Null(person.FullName);
            Assert.Equal(0, person.NameFactId);
            db.Close();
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

        // A fact given another fact type through its FactType is read back with that type's id.
        [Fact]
        public void FactTypeGivenToAFactIsReadBackFromTheReopenedFile()
        {
            var db = OpenThroughFactory(true);
            var fact = db.DbPersonManager.CreatePerson().CreateFact(0, FactTypeID.Birth);
            var death = db.DbFactTypeManager.Get((int)FactTypeID.Death);
            fact.FactType = death;
            Assert.True(fact.Save());
            db.Close();

            db = OpenThroughFactory(false);
            Assert.Equal(death.ID, db.DbFactManager.Get(fact.ID).FactTypeId);
            db.Close();
        }

        // A history entry's new description is saved and read back from the reopened file.
        [Fact]
        public void ChangedHistoryEntryIsSavedAndReadBack()
        {
            var db = OpenThroughFactory(true);
            db.DbHistoryListManager.CreateHistory(5, "Ann Lee", DateTime.Now, 1);
            var entry = Assert.Single(db.DbHistoryListManager.GetAll());
            entry.ActionDescription = "Ann Lee (1901)";
            Assert.True(entry.Save());
            db.Close();

            db = OpenThroughFactory(false);
            Assert.Equal("Ann Lee (1901)", Assert.Single(db.DbHistoryListManager.GetAll()).ActionDescription);
            db.Close();
        }

        // The read-only fast provider keeps its in-memory copy when the project id is read while it is open.
        [Fact]
        public void FastProviderKeepsItsInMemoryCopyWhenTheProjectIdIsRead()
        {
            NewTree().Close();
            var fast = new SQLiteProviderFactory().CreateReadonlyFastStorageProvider(_file);
            Assert.True(fast.Open());
            long id = AddPerson(fast, "Ann Lee");

            fast.GetProjectId();
            Assert.Equal("Ann Lee", fast.IDatabaseManager().GetPersonProvider().GetObject(id)["FullName"]);
            fast.Close();
        }

        // The older storage provider opened again through the interface while it holds the file.
        [Fact]
        public void OlderStorageProviderOpensAgainWhileOpen()
        {
            IFtmFileDatabase storage = new SQLiteStorageProvider(_file);
            Assert.True(storage.Create());
            storage.Close();
            Assert.True(storage.Open());
            Assert.True(storage.Open());
            storage.Close();
        }
    }
}
