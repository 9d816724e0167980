using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Mends in the data layer on a tree file the test makes.
    /// </summary>
    public class DataFixesTests : TreeFileTestBase
    {
        public DataFixesTests() : base("DataFixes") { }

        private static IPerson AddPerson(DataManager dm, string name, int? birthYear)
        {
            var person = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Male });
            if (birthYear != null)
                ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                    Date.CreateInstance(SDNDate.Encode(birthYear.Value, 3, 1)), null));
            return person;
        }

        // A citation edited through a fact's link is read back with the new detail through the
        // citations manager, which had cached it before the edit.
        [Fact]
        public void CitationEditedThroughAFactIsReadBackFromTheCitations()
        {
            var dm = Open(true);
            var person = AddPerson(dm, "Tom /Lee/", 1890);
            var birth = ((IFactContainer)person).Facts.GetAll().Single(f => f.Type.ID == FactTypeID.Birth);
            var citation = dm.Citations.Create(new CitationData { MasterSourceID = dm.MasterSources.Create(new MasterSourceData { Title = "Register" }).ID, Location = "p. 4" });
            ((ICitationContainer)birth).Citations.Attach(citation);

            ((ICitationContainer)birth).Citations.GetAssociatedCitations().Single().Location = "p. 5";

            Assert.Equal("p. 5", dm.Citations.Get(citation.ID).Location);
        }

        // The surname report's years come from the people's birth dates on the reopened tree; a
        // person without a birth adds no year.
        [Fact]
        public void SurnameReportTakesTheBirthYearsOfTheTree()
        {
            var dm = Open(true);
            var ids = new List<int> { AddPerson(dm, "Tom /Lee/", 1925).ID, AddPerson(dm, "Sam /Lee/", 1890).ID, AddPerson(dm, "Jon /Lee/", null).ID };
            dm = Open(false);
            var stats = new SurnameStats(dm, true, true, ids.Select(id => dm.People.Get(id)).ToList());
            stats.GenerateData();

            var lee = ((SurnameStats.SurnameInformationContainer)stats.DataSource).SurnameInfos.Single();
            Assert.Equal(3, lee.Count);
            Assert.Equal(1890, lee.EarliestYearEncountered);
            Assert.Equal(1925, lee.MostRecentYearEncountered);
        }

        // Right after Tom's birth (1900) is edited to 04 Jul 1888 through IFact.Date on the reopened
        // tree, the surname report over the people the program holds starts the Lee row at 1888.
        [Fact]
        public void SurnameReportTakesABirthEditedInTheSession()
        {
            int id = AddPerson(Open(true), "Tom /Lee/", 1900).ID;
            var dm = Open(false);
            var tom = dm.People.Get(id);
            new SurnameStats(dm, true, true, new List<IPerson> { tom }).GenerateData();
            ((IFactContainer)tom).Facts.FindAll(FactTypeID.Birth).Single().Date = Date.CreateInstance(SDNDate.Encode(1888, 7, 4));

            var stats = new SurnameStats(dm, true, true, new List<IPerson> { dm.People.Get(id) });
            stats.GenerateData();
            Assert.Equal(1888, ((SurnameStats.SurnameInformationContainer)stats.DataSource).SurnameInfos.Single().EarliestYearEncountered);
        }

        // Closes the tree, runs the given SQL on its file, and analyses the file as Plan's compact
        // job opens it.
        private void AnalyseFile(string sql)
        {
            _db.Close();
            _db = null;
            if (sql != null)
                using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
                {
                    conn.Open();
                    new SQLiteCommand(sql, conn).ExecuteNonQuery();
                }
            var storage = new SQLiteProviderFactory().CreateStorageProvider(_file);
            Assert.True(storage.OpenForAnalyze());
            storage.CreateAnalyzer(false).Analyze(storage);
            storage.Close();
        }

        // Analysing the file (as Plan's compact job opens it) keeps a citation linked to the person
        // itself, beside the one on his birth fact.
        [Fact]
        public void AnalysingTheFileKeepsACitationLinkedToAPerson()
        {
            var dm = Open(true);
            var person = AddPerson(dm, "Tom /Lee/", 1890);
            var birth = ((IFactContainer)person).Facts.GetAll().Single(f => f.Type.ID == FactTypeID.Birth);
            ((ICitationContainer)birth).Citations.Attach(dm.Citations.Create(new CitationData { MasterSourceID = dm.MasterSources.Create(new MasterSourceData { Title = "Register" }).ID, Location = "p. 4" }));
            ((IFtmDatabase)_db).CreateSource(_db.DbPersonManager.Get(person.ID));
            AnalyseFile(null);

            dm = Open(false);
            Assert.Equal((int)person.ID, _db.DbPersonManager.AllPeopleWithSources.Single().ID);
            Assert.Single(((ICitationContainer)((IFactContainer)dm.People.Get(person.ID)).Facts.FindAll(FactTypeID.Birth).Single()).Citations.GetAll());
        }

        // A child whose parents lost the preferred mark gets them back as preferred parents from
        // the analysis, also when he is the last child of the tree.
        [Fact]
        public void AnalysingTheFileMarksTheOnlyParentsOfTheLastChildPreferred()
        {
            var dm = Open(true);
            var parents = dm.Relationships.Create(new RelationshipData { Primary = AddPerson(dm, "Tom /Lee/", null), Secondary = null });
            var child = AddPerson(dm, "Sam /Lee/", null);
            parents.AddChild(child);
            AnalyseFile("UPDATE ChildRelationship SET Preferred = 0");

            dm = Open(false);
            Assert.Equal(parents.ID, dm.People.Get(child.ID).GetPreferredParents()?.ID);
        }
    }
}
