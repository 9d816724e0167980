using System.Collections.Generic;
using System.Drawing;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Colour-coding groups over a tree file: 046's person group manager over 049's person group provider,
    /// and a partial read through 049's person provider.
    /// </summary>
    public class PersonGroupsTests : TreeFileTestBase
    {
        public PersonGroupsTests() : base("PersonGroupsTests") { }

        // An ancestor list can name a person twice (cousins who married); the people after the repeat stay in the group.
        [Fact]
        public void AGroupFromAListNamingAPersonTwiceKeepsEveryPerson()
        {
            Open(true);
            long ann = _db.DbPersonManager.CreatePerson().ID, bob = _db.DbPersonManager.CreatePerson().ID;

            long group = _db.DbPersonGroupManager.CreateGroup(new List<long> { ann, ann, bob }, Color.Red, "Family");

            Assert.Equal(new List<long> { ann, bob }, _db.DbPersonGroupManager.GetPersonsForGroup(group));
        }

        // Deleting the only members of two custom groups deletes both groups, and undo brings both back.
        [Fact]
        public void DeletedPeopleRemoveEveryCustomGroupTheyLeaveEmpty()
        {
            Open(true);
            long ann = _db.DbPersonManager.CreatePerson().ID, bob = _db.DbPersonManager.CreatePerson().ID;
            _db.DbPersonGroupManager.CreateGroup(new List<long> { ann }, Color.Red, "Ann");
            _db.DbPersonGroupManager.CreateGroup(new List<long> { bob }, Color.Blue, "Bob");

            _db.DbPersonGroupManager.RecalculateCustomGroups(new List<long> { ann, bob }, "del1");
            Assert.Empty(_db.DbPersonGroupManager.GetAllGroups());

            _db.DbPersonGroupManager.RestoreAllGroups("del1");
            Assert.Equal(2, _db.DbPersonGroupManager.GetAllGroups().Count);
        }

        [Fact]
        public void APartialReadOfAPersonKeepsItsId()
        {
            IFtmFileDatabase storage = new SQLiteStorageProviderNext(_file);
            Assert.True(storage.Create());
            var people = storage.IDatabaseManager().GetPersonProvider();
            long id = people.CreateObject();
            var person = people.GetObject(id);
            person["FullName"] = "Ann Lee";
            person.Save();
            people.Commit();

            var part = people.GetObject(id, "FullName");
            Assert.Equal(id, part.ID);
            Assert.Equal("Ann Lee", part["FullName"]);
            storage.Close();
        }
    }
}
