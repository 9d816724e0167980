using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Fact;
using FTM.Data.Commands.Person;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using SharedPlaceAuthority = TaldaTor.Shared.PlaceAuthority;

namespace FTM.Tests
{
    /// <summary>
    /// DataManager over a tree file made in the test, through the provider factory as the program opens one.
    /// </summary>
    public class DataManagerTreeTests : TreeFileTestBase
    {
        public DataManagerTreeTests() : base("DataManagerTree") { }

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

        // A fact edit is undone and redone through the file's transaction commands, with the creator set as the
        // program (004) sets it when it opens a file; a fresh DataManager reads the value back from the file.
        [Fact]
        public void FactEditIsUndoneAndRedoneThroughTheFilesTransactions()
        {
            var dm = Open(true);
            int id = AddPerson(dm, "Ann /Lee/", On(1901, 5, 12)).ID;
            var commands = CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            Func<uint> birthDate = () => ((Date)((IFactContainer)new DataManager(_db).People.Get(id)).Facts.GetAll()
                .Single(f => f.Type.ID == FactTypeID.Birth).Date).SortDate;

            var fact = ((IFactContainer)dm.People.Get(id)).Facts.GetAll().Single(f => f.Type.ID == FactTypeID.Birth);
            using (new CommandEditFact(fact, new FactData { Date = On(1950) }, FactMember.Date))
                fact.Date = On(1950);
            Assert.Equal(On(1950).SortDate, birthDate());

            commands.Undo();
            Assert.Equal(On(1901, 5, 12).SortDate, birthDate());
            Assert.False(commands.CanUndo);

            commands.Redo();
            Assert.Equal(On(1950).SortDate, birthDate());
        }

        // Undoing a deletion puts back the person's own rows and the family's reference to the person, which the
        // deletion cleared rather than removed.
        [Fact]
        public void DeletedPersonComesBackWithFactsAndFamilyOnUndo()
        {
            var dm = Open(true);
            var father = AddPerson(dm, "Tom /Lee/", On(1870));
            var family = dm.Relationships.Create(new RelationshipData { Primary = father });
            var child = AddPerson(dm, "Ann /Lee/");
            family.AddChild(child);
            int fatherId = father.ID, childId = child.ID;
            var commands = CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));

            using (new CommandDeletePerson(father))
                dm.People.Delete(father);
            Assert.Null(new DataManager(_db).People.Get(fatherId));

            commands.Undo();
            var back = new DataManager(_db);
            var birth = ((IFactContainer)back.People.Get(fatherId)).Facts.GetAll().Single(f => f.Type.ID == FactTypeID.Birth);
            Assert.Equal(On(1870).SortDate, ((Date)birth.Date).SortDate);
            Assert.Equal(fatherId, (int)back.People.Get(childId).GetParents().Single().Primary.ID);
        }

        // On a reopened tree, Tom (wife Ada, children Kit and Ned) and then Kit are deleted as
        // FTMController.DeletePersons deletes one person; one Undo brings each back with his links.
        [Fact]
        public void PersonWithSpouseOrParentsIsDeletedAndComesBackOnUndo()
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var ada = dm.People.Create(new PersonData { Name = new PersonName("Ada /Ray/"), Sex = Sex.Female });
            var family = dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = ada });
            int tomId = tom.ID, adaId = ada.ID, kitId = AddPerson(dm, "Kit /Lee/").ID, nedId = AddPerson(dm, "Ned /Lee/").ID;
            family.AddChild(dm.People.Get(kitId));
            family.AddChild(dm.People.Get(nedId));
            dm = Open(false);
            var commands = CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            Action<int> delete = id =>
            {
                var person = dm.People.Get(id);
                using (PersonCommandCreator.Create<CommandDeletePerson>(person.ToString(), id))
                using (CommandDescription.DefaultCommandOwnerTitleScope.OpenPersonScope(person.Name))
                    dm.DeletePerson(person);
            };
            Func<int, IRelationship> parents = id => new DataManager(_db).People.Get(id).GetParents().Single();

            delete(tomId);
            Assert.Null(new DataManager(_db).People.Get(tomId));
            Assert.Equal(adaId, (int)parents(kitId).Secondary.ID);
            Assert.Equal(adaId, (int)parents(nedId).Secondary.ID);
            commands.Undo();
            Assert.Equal(tomId, (int)parents(kitId).Primary.ID);

            delete(kitId);
            Assert.Null(new DataManager(_db).People.Get(kitId));
            Assert.Equal(new[] { tomId, adaId }, new[] { (int)parents(nedId).Primary.ID, (int)parents(nedId).Secondary.ID });
            commands.Undo();
            Assert.Equal(new[] { kitId, nedId }, parents(kitId).GetChildren(true).Select(c => (int)c.Person.ID).OrderBy(i => i));
            using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "PRAGMA integrity_check";
                Assert.Equal("ok", cmd.ExecuteScalar());
            }
        }

        // A task edit made inside the command a creator opens, as the category manager (033) opens it, is one
        // undo step of the command manager: undone and redone as the file's transactions.
        [Fact]
        public void TaskEditOpenedByTheTaskCommandCreatorIsUndoneAndRedone()
        {
            var dm = Open(true);
            var task = dm.Tasks.Create(new TaskData { Text = "Find census" });
            var commands = CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            Func<string> text = () => new DataManager(_db).Tasks.Get(task.ID).Text;

            using (FTM.Data.Commands.CommandCreators.TaskCommandCreator.Create<FTM.Data.Commands.Tasks.CommandEditTask>(task))
            {
                task.Text = "Find census 1901";
                task.Priority = 2;
            }
            Assert.Equal("Find census 1901", text());

            commands.Undo();
            Assert.Equal("Find census", text());
            Assert.False(commands.CanUndo);

            commands.Redo();
            Assert.Equal("Find census 1901", text());
        }

        // Deleting the only person, who is also the home person, leaves no current person pointing at him.
        [Fact]
        public void DeletingTheOnlyPersonLeavesNoCurrentPerson()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Lee/");
            dm.HomePerson = ann.ID;
            dm.CurrentPerson = ann.ID;

            dm.DeletePerson(ann);

            Assert.Equal(PersonID.None, dm.CurrentPerson);
        }

        // A tree made without the CurrentPerson setting reads person 0, and a person set current is kept in it.
        [Fact]
        public void CurrentPersonSetOnATreeWithoutTheSettingIsKept()
        {
            var dm = Open(true);
            int ann = AddPerson(dm, "Ann /Lee/").ID;
            _db.Close();
            _db = null;
            using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "DELETE FROM Setting WHERE Name = 'CurrentPerson'";
                Assert.Equal(1, cmd.ExecuteNonQuery());
            }
            dm = Open(false);
            Assert.Equal((PersonID)0, dm.CurrentPerson);

            dm.CurrentPerson = (PersonID)ann;

            Assert.Equal(ann, (int)Open(false).CurrentPerson);
        }

        // A person added with a role other than H or W takes the husband's slot (primary) when male and the wife's
        // (secondary) when female; H and W place by role, and the second person leaves the first in place.
        [Fact]
        public void PersonAddedToAnEmptyFamilyTakesTheSlotOfRoleOrSex()
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var ada = dm.People.Create(new PersonData { Name = new PersonName("Ada /Ray/"), Sex = Sex.Female });
            int[] expected = { tom.ID, ada.ID };

            var bySex = dm.Relationships.Create(new RelationshipData());
            bySex.AddPerson("E", tom);
            Assert.Equal(tom.ID, bySex.Primary.ID);
            bySex.AddPerson("E", ada);
            Assert.Equal(expected, new[] { (int)bySex.Primary.ID, (int)bySex.Secondary.ID });

            var byRole = dm.Relationships.Create(new RelationshipData());
            byRole.AddPerson("H", tom);
            byRole.AddPerson("W", ada);
            Assert.Equal(expected, new[] { (int)byRole.Primary.ID, (int)byRole.Secondary.ID });
        }

        // Two places resolved to the same county: on the reopened tree one is deleted, and a city then added in
        // that county is a child of the other.
        [Fact]
        public void CityAddedAfterOneOfTwoPlacesWithTheSameCodeIsDeletedIsAChildOfTheOther()
        {
            SharedPlaceAuthority.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "placeauthority.db3"));
            var dm = Open(true);
            var suffolk = dm.Places.Create(new PlaceName("Suffolk, Massachusetts, USA", 1201, null, null)).ID;
            var county = dm.Places.Create(new PlaceName("Suffolk County, Massachusetts, USA", 1201, null, null)).ID;
            dm = Open(false);

            dm.Places.Delete(dm.Places.Get(county));
            var boston = dm.Places.Create(new PlaceName("Boston, Suffolk, Massachusetts, USA", 20001, null, null));

            Assert.Equal((int)boston.ID, (int)dm.Places.GetChildren(dm.Places.Get(suffolk)).Single().ID);
        }
    }
}
