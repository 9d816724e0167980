using System.Linq;
using FTM.Data;
using FTM.Export;
using FTM.Sync.Data;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The upload's first step: 011's Veldania sync export writes a tree file's people and
    /// facts into the sync project the request writer uploads.
    /// </summary>
    public class SyncExportTests : TreeFileTestBase
    {
        public SyncExportTests() : base("SyncExport") { }

        [Fact]
        public void FirstUploadExportsEveryPersonWithNameAndFactsAsNew()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Ray/"), Sex = Sex.Female });
            ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(1901, 5, 12, DateModifier.None)), dm.Places.Create(new PlaceName("Boston, Massachusetts, USA"))));

            // The upload runs the export with the sync engine open on the tree file's sync tables.
            Project project;
#pragma warning disable CS0618
            using (var engine = new FTM.Sync.Manager.SyncManager(true))
            {
                engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", System.Guid.NewGuid(), true);
                project = new VeldaniaSyncExportGenerator().GenerateProject(dm, engine);
            }
#pragma warning restore CS0618

            var person = project.People.Single();
            Assert.Equal(ann.ID.ToString(), person.Id);
            Assert.Equal(OperationType.Add, person.Operation);
            var name = person.Facts.Single(f => f.Token == FactTokenName.Name);
            Assert.Equal("Ann", name.Given);
            Assert.Equal("Ray", name.Family);
            var birth = person.Facts.Single(f => f.Token == FactTokenName.Birth);
            Assert.Equal(OperationType.Add, birth.Operation);
            Assert.Contains("1901", birth.Date.Value);
            Assert.StartsWith("Boston", birth.Place.Value);
        }

        // An incremental export where Bob's marriage to Ann was replaced: his old link to her is
        // deleted and the new one updated, while her side holds only the deleted link. The reverse
        // the export adds for her from his updated link stays an update.
        [Fact]
        public void ReplacedSpouseLinkGivesTheSpouseTheReverseOfTheUpdate()
        {
            var bob = new FTM.Sync.Data.Person { Id = "1" };
            bob.Relationships.Add(new FTM.Sync.Data.Relationship { Id = "10", AmtId = "R-10", Source = "1", Target = "2", Role = Role.Wife, Operation = OperationType.Delete });
            bob.Relationships.Add(new FTM.Sync.Data.Relationship { Id = "11", AmtId = "R-11", Source = "1", Target = "2", Role = Role.Wife, Operation = OperationType.Modify });
            var ann = new FTM.Sync.Data.Person { Id = "2" };
            ann.Relationships.Add(new FTM.Sync.Data.Relationship { Id = "10", AmtId = "R-10", Source = "2", Target = "1", Role = Role.Husband, Operation = OperationType.Delete });
            var project = new Project();
            project.People.Add(bob);
            project.People.Add(ann);

            // The export's spouse pairing, as an incremental export runs it on the project it wrote.
            var export = new VeldaniaSyncExportProvider();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(VeldaniaSyncExportProvider).GetField("_syncProject", flags).SetValue(export, project);
            typeof(VeldaniaSyncExportProvider).GetMethod("RelationshipPostProcessing", flags).Invoke(export, null);

            Assert.Equal(2, ann.Relationships.Count);
            var reverse = ann.Relationships[1];
            Assert.Equal(new[] { "11", "R-11", "2", "1" }, new[] { reverse.Id, reverse.AmtId, reverse.Source, reverse.Target });
            Assert.Equal(Role.Husband, reverse.Role);
            Assert.Equal(OperationType.Modify, reverse.Operation);
        }
    }
}
