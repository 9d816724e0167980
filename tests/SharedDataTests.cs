using FTM.Data;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The shared data classes: a person's spouse, and the also-known-as view of a tree person.
    /// </summary>
    public class SharedDataTests : TreeFileTestBase
    {
        public SharedDataTests() : base("SharedData") { }

        // A spouse set on a person without a family reads back, and setting it again adds no family.
        [Fact]
        public void SpouseSetReadsBackAndMakesOneFamily()
        {
            var ann = new Person(new PersonData { ID = (PersonID)1, Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var tom = new Person(new PersonData { ID = (PersonID)2, Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });

            ann.Spouse = tom;
            ann.Spouse = tom;

            Assert.Same(tom, ann.Spouse);
            Assert.Single(ann.GetRelationships(false));
        }

        // The also-known-as view of a person with no such name shows the person's own name.
        [Fact]
        public void AkaViewWithoutAnAkaShowsTheName()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });

            IPerson aka = ((FtmPersonManager)dm.People).GetPersonWithAKAFormat((int)ann.ID);

            Assert.Equal("Lee, Ann", aka.ToString("R"));
        }
    }
}
