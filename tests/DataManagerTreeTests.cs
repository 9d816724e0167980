using System;
using System.Drawing;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// DataManager over a tree file made in the test, through the provider factory as the program opens one.
    /// </summary>
    public class DataManagerTreeTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "DataManagerTree_" + Guid.NewGuid().ToString("N"));
        private readonly string _file;
        private IFtmDatabaseNext _db;

        public DataManagerTreeTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "tree.ftm");
        }

        public void Dispose()
        {
            _db?.Close();
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        private DataManager Open(bool create)
        {
            _db?.Close();
            var factory = new SQLiteProviderFactory();
            var storage = factory.CreateStorageProvider(_file);
            Assert.True(create ? storage.Create() : storage.Open());
            _db = factory.CreateDataProvider(storage, true);
            return new DataManager(_db);
        }

        private static Date On(int year, int? month = null, int? day = null)
        {
            return Date.CreateInstance(SDNDate.Encode(year, month, day));
        }

        private static IPerson AddPerson(DataManager dm, string name, Date birth = null)
        {
            var person = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Unknown });
            if (birth != null)
                ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, birth, null));
            return person;
        }

        [Fact]
        public void PersonWithBirthAndParentIsReadBackFromTheReopenedTree()
        {
            var dm = Open(true);
            var child = AddPerson(dm, "Ann /Lee/", On(1901, 5, 12));
            var father = AddPerson(dm, "Tom /Lee/");
            var family = dm.Relationships.Create(new RelationshipData { Primary = father });
            family.AddChild(child);
            int childId = child.ID, fatherId = father.ID;

            dm = Open(false);
            var back = dm.People.Get(childId);
            Assert.Equal("Lee", back.Name.FamilyName);
            var birth = ((IFactContainer)back).Facts.GetAll().Single(f => f.Type.ID == FactTypeID.Birth);
            Assert.Equal(On(1901, 5, 12).SortDate, ((Date)birth.Date).SortDate);
            Assert.Equal(fatherId, (int)back.GetParents().Single().Primary.ID);
        }
    

        private static int[] Sorted(DataManager dm, FtmPersonSortOrder order)
        {
            var list = ((IFtmSortedPersonProvider)dm.People).GetSortedBySortOrder(order, true, FtmPersonSortOrder.GivenName, true, PersonFormatInfo.Default).Result;
            return Enumerable.Range(0, list.Count).Select(i => (int)list[i].ID).ToArray();
        }

        [Fact]
        public void PeopleSortByNameAndBirthDateAndADeletedPersonLeavesTheTree()
        {
            var dm = Open(true);
            int zeta = AddPerson(dm, "Cal /Zeta/", On(1950)).ID;
            int alpha = AddPerson(dm, "Ann /Alpha/", On(1970, 1, 3)).ID;
            var mid = AddPerson(dm, "Bob /Mid/", On(1900));

            Assert.Equal(new[] { alpha, (int)mid.ID, zeta }, Sorted(dm, FtmPersonSortOrder.FamilyName));
            Assert.Equal(new[] { (int)mid.ID, zeta, alpha }, Sorted(dm, FtmPersonSortOrder.BirthDate));

            dm.People.Delete(mid);
            Assert.Null(dm.People.Get(mid.ID));
            Assert.Equal(new[] { alpha, zeta }, Sorted(dm, FtmPersonSortOrder.FamilyName));
        }

        [Fact]
        public void KinshipOfRelativesIsReadFromTheTree()
        {
            var dm = Open(true);
            var father = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var mother = AddPerson(dm, "Eve /Ray/");
            var family = dm.Relationships.Create(new RelationshipData { Primary = father, Secondary = mother });
            var son = AddPerson(dm, "Sam /Lee/");
            var daughter = AddPerson(dm, "Sue /Lee/");
            family.AddChild(son);
            family.AddChild(daughter);

            IKinshipManager kinship = dm;
            Assert.Equal("F", kinship.CalculateKinship(son.ID, father.ID).Role);
            Assert.Equal("G", kinship.CalculateKinship(son.ID, daughter.ID).Role);
        }

        // A fact edit is undone by the file's transaction commands, which the program (004) makes; FTM.Data's own
        // undoable commands change the colour groups kept in the tree file.
        [Fact]
        public void ColourOfAPersonIsUndoneAndRedone()
        {
            var dm = Open(true);
            long id = AddPerson(dm, "Ann /Lee/").ID;
            var commands = CommandManager.Current = new CommandManager();
            // Undo and redo run in a transaction of the open file, as the program sets up.
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));

            dm.SetColorForPerson(id, Color.Red);
            Assert.Equal(Color.Red.ToArgb(), dm.GetColorForPerson(id).Value.ToArgb());

            commands.Undo();
            Assert.Null(dm.GetColorForPerson(id));

            commands.Redo();
            Assert.Equal(Color.Red.ToArgb(), dm.GetColorForPerson(id).Value.ToArgb());
        }
    }
}
