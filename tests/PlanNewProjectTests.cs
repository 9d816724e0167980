using System;
using System.IO;
using System.Linq;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.UI.PlanModule;

using Xunit;
using Sex = TaldaTor.Shared.Interfaces.Sex;
using Date = FTM.Sync.Data.Date;
using Place = FTM.Sync.Data.Place;

namespace FTM.Tests
{
    /// <summary>
    /// The new-tree panel's import of an online tree's download file (SyncImportController, as
    /// PlanNewProjectPanelPresenter.ImportFile starts it for a .xml file).
    /// </summary>
    public class PlanNewProjectTests : TreeFileTestBase
    {
        public PlanNewProjectTests() : base("PlanNewProject")
        {
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
        }

        private static Person SyncPerson(string id, string given, string sex)
        {
            var person = new Person { AmtId = id, Operation = OperationType.Add };
            person.Facts.Add(new Fact { AmtId = id + "-n", Token = FactTokenName.Name, Given = given, Family = "Lee", Preferred = true });
            person.Facts.Add(new Fact { AmtId = id + "-s", Token = FactTokenName.Sex, Value = sex, Preferred = true });
            return person;
        }

        // An online tree downloaded unlinked becomes a new tree file: its people, the couple and the
        // child's parents, the child's birth, and the source of the child's citation.
        [Fact]
        public void DownloadedTreeImportedAsANewUnlinkedTreeHoldsTheFamily()
        {
            var project = new Project { AmtId = "1", Version = "3" };
            var john = SyncPerson("P1", "John", "M");
            var ann = SyncPerson("P2", "Ann", "F");
            var mary = SyncPerson("P3", "Mary", "F");
            mary.Facts.Add(new Fact { AmtId = "P3-b", Token = FactTokenName.Birth, Date = new Date { Value = "1901" }, Place = new Place { Value = "Boston" }, Preferred = true });
            john.Relationships.Add(new Relationship { AmtId = "R1", Source = "P1", Target = "P2", Role = Role.Wife });
            mary.Relationships.Add(new Relationship { AmtId = "R2", Source = "P3", Target = "P1", Role = Role.HusbandFather });
            mary.Relationships.Add(new Relationship { AmtId = "R3", Source = "P3", Target = "P2", Role = Role.WifeMother });
            project.Sources.Add(new Source { AmtId = "S1", Title = "Parish register" });
            mary.Citations.Add(new Citation { AmtId = "C1", SourceAmtId = "S1", Page = "p. 4" });
            project.People.AddRange(new[] { john, ann, mary });

            var syncManager = new FTM.Sync.Manager.SyncManager();
            string download = Path.Combine(_dir, "download.xml");
            syncManager.WriteProject(project, SchemaType.API3, download);

            var controller = new SyncImportController(1, download, _file, syncManager, null, null, LinkedUnlinkedAction.Unlinked, null);
            string failure = null;
            controller.ImportFailed += (s, e) => failure = e.Data;
            Assert.True(controller.RunImport(), failure);

            var dm = Open(false);
            var people = dm.People.GetAll().ToDictionary(p => p.Name.GivenName);
            Assert.Equal(new[] { "Ann", "John", "Mary" }, people.Keys.OrderBy(k => k));
            Assert.Equal(Sex.Female, people["Ann"].Sex);
            Assert.Equal(1901, ((TaldaTor.Shared.Date)people["Mary"].Birth.Date).Year);
            Assert.Equal("Boston", people["Mary"].Birth.Place.Name.Text);
            Assert.Equal("John", people["Mary"].Father.Name.GivenName);
            Assert.Equal("Ann", people["Mary"].Mother.Name.GivenName);
            Assert.Single(dm.Relationships.GetAll());
            Assert.Equal("Parish register", dm.MasterSources.GetAll().Single().Title);
        }
    }
}
