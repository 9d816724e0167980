using System.Collections.Generic;
using System.Linq;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using TaldaTor.Shared.Interfaces;
using Xunit;
using Person = FTM.Sync.Data.Person;

namespace FTM.Tests
{
    /// <summary>
    /// The upload's request writer: what a changed person's update request carries.
    /// </summary>
    public class SyncRequestTests : TreeFileTestBase
    {
        public SyncRequestTests() : base("SyncRequest") { }

        [Fact]
        public void ChangedPersonGivesUpdateOfChangedFactCreateOfNewFactAndLinkToSpouse()
        {
            var person = new Person { Id = "7", AmtId = "p7", Operation = OperationType.Modify };
            person.Facts.Add(new Fact { Id = "7:100", AmtId = "a100", Token = FactTokenName.Birth, Type = "Birth", Operation = OperationType.Modify, Date = Date.Parse("1 Jan 1900"), Place = new Place { Value = "Oslo" } });
            person.Facts.Add(new Fact { Id = "7:101", Token = FactTokenName.Death, Type = "Death", Operation = OperationType.Add, Date = Date.Parse("1950") });
            person.Facts.Add(new Fact { Id = "7:102", AmtId = "a102", Token = FactTokenName.EventOrFact, Type = "Occupation", Operation = OperationType.Modify, IsPrivate = true });
            person.Facts.Add(new Fact { Id = "7:103", AmtId = "a103", Token = FactTokenName.EventOrFact, Type = "Residence", Operation = OperationType.None });
            person.Relationships.Add(new Relationship { Id = "3:7:8", Source = "7", Target = "8", Role = Role.Husband, Operation = OperationType.Add });
            var project = new Project();
            project.People.Add(person);
            project.People.Add(new Person { Id = "8", AmtId = "p8" });
            var personsMap = new Dictionary<string, string>();
            DummyFactList newFacts;
            List<API3UpdateContainerRequest> requests = Write(project, 1, personsMap, out newFacts);

            var sent = requests.Single().Container.Persons.Single();
            Assert.Equal("p7:1030:42", sent.Gid.V);
            Assert.Equal(3, sent.Events.Count);
            var birth = sent.Events.Single(e => e.Id == "a100");
            Assert.Equal(EntityBase.UsEnum.Update, birth.Us);
            Assert.Equal("1 Jan 1900", birth.Det.Single(d => d.T == "Date").V);
            Assert.Equal("Oslo", birth.Det.Single(d => d.T == "Place").V);
            Assert.Equal(EntityBase.UsEnum.CreateNew, sent.Events.Single(e => e.Id == "7:101").Us);
            Assert.Equal(EntityBase.UsEnum.Delete, sent.Events.Single(e => e.Id == "a102").Us);
            Assert.Equal("p7", personsMap["7"]);
            // The husband's new link is to his wife.
            var wife = sent.Family.Single();
            Assert.Equal(FamilyRelation.TEnum.W, wife.T);
            Assert.Equal("p8:1030:42", wife.Tgid.V);
            Assert.Equal(EntityBase.UsEnum.CreateNew, wife.Us);

            // The attribute ids the service answers with reach the new fact through the dummy list.
            newFacts.FillAtmIds(new Dictionary<string, string> { { "7:101", "a101" } });
            Assert.Equal("a101", newFacts.GetAmtIdByFtmId("7:101"));
        }

        // A couple's marriage in the tree, exported as the upload exports it, goes up as the wife's
        // event naming her husband.
        [Fact]
        public void CouplesMarriageInTheTreeIsWrittenAsAnEventNamingTheSpouse()
        {
            var dm = Open(true);
            var bob = dm.People.Create(new PersonData { Name = new TaldaTor.Shared.PersonName("Bob /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new TaldaTor.Shared.PersonName("Ann /Lee/"), Sex = Sex.Female });
            ((IFactContainer)dm.Relationships.Create(new TaldaTor.Shared.RelationshipData { Primary = bob, Secondary = ann })).Facts.Create(
                new FactData(FactTypeData.GetDefault(FactTypeID.Marriage), null, null, dm.Places.Create(new TaldaTor.Shared.PlaceName("York"))));
            Project project;
#pragma warning disable CS0618
            using (var engine = new FTM.Sync.Manager.SyncManager(true))
            {
                engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", System.Guid.NewGuid(), true);
                project = new FTM.Export.VeldaniaSyncExportGenerator().GenerateProject(dm, engine);
            }
#pragma warning restore CS0618
            // The people are online (the upload's first request made them).
            project.People.ForEach(p => p.AmtId = "p" + p.Id);
            DummyFactList newFacts;
            var sent = Write(project, 2, new Dictionary<string, string>(), out newFacts).Single().Container.Persons;

            var marriage = sent.Single(p => p.Gid.V == "p" + ann.ID + ":1030:42").Events.Single();
            Assert.Equal("Marriage", marriage.TInt);
            Assert.Equal("p" + bob.ID + ":1030:42", marriage.Tgid?.V);
        }

        // The update requests the upload's writer makes for the project's people, on tree 42.
        private static List<API3UpdateContainerRequest> Write(Project project, int count, Dictionary<string, string> personsMap, out DummyFactList newFacts)
        {
            var writer = new AP3TreesDataWriter(SchemaType.API3) { Project = project };
            writer.SetTreeID(42);
            API3UpdateContainerRequest newPersons = null;
            var followUps = new List<API3UpdateContainerRequest>();
            newFacts = null;
            return writer.GetPersonsRequestContainerList(project.People, ref newPersons, ref personsMap, ref followUps, true, "session", ref newFacts, null, 0, count, null);
        }
    }
}
