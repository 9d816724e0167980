using System.Collections.Generic;
using System.Linq;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Xunit;
using Person = FTM.Sync.Data.Person;

namespace FTM.Tests
{
    /// <summary>
    /// The upload's request writer: what a changed person's update request carries.
    /// </summary>
    public class SyncRequestTests
    {
        [Fact]
        public void ChangedPersonGivesUpdateOfChangedFactAndCreateOfNewFact()
        {
            var person = new Person { Id = "7", AmtId = "p7", Operation = OperationType.Modify };
            person.Facts.Add(new Fact { Id = "7:100", AmtId = "a100", Token = FactTokenName.Birth, Type = "Birth", Operation = OperationType.Modify, Date = Date.Parse("1 Jan 1900"), Place = new Place { Value = "Oslo" } });
            person.Facts.Add(new Fact { Id = "7:101", Token = FactTokenName.Death, Type = "Death", Operation = OperationType.Add, Date = Date.Parse("1950") });
            person.Facts.Add(new Fact { Id = "7:102", AmtId = "a102", Token = FactTokenName.EventOrFact, Type = "Occupation", Operation = OperationType.Modify, IsPrivate = true });
            person.Facts.Add(new Fact { Id = "7:103", AmtId = "a103", Token = FactTokenName.EventOrFact, Type = "Residence", Operation = OperationType.None });
            var project = new Project();
            project.People.Add(person);
            var writer = new AP3TreesDataWriter(SchemaType.API3) { Project = project };
            writer.SetTreeID(42);

            API3UpdateContainerRequest newPersons = null;
            var personsMap = new Dictionary<string, string>();
            var followUps = new List<API3UpdateContainerRequest>();
            DummyFactList newFacts = null;
            List<API3UpdateContainerRequest> requests = writer.GetPersonsRequestContainerList(project.People, ref newPersons, ref personsMap, ref followUps, true, "session", ref newFacts, null, 0, 1, null);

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

            // The attribute ids the service answers with reach the new fact through the dummy list.
            newFacts.FillAtmIds(new Dictionary<string, string> { { "7:101", "a101" } });
            Assert.Equal("a101", newFacts.GetAmtIdByFtmId("7:101"));
        }
    }
}
