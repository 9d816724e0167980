using System;
using System.Linq;
using System.Threading;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.Commands.Sources;
using FTM.UI.PlaceModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Members of the tree file's provider (NextDB) that citation and place jobs reach.
    /// </summary>
    public class DataNextDbTests : TreeFileTestBase
    {
        public DataNextDbTests() : base("DataNextDb") { }

        private static IFact Born(IPerson person, IPlace place) =>
            ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, place));

        // A citation attached to a birth as the sources tab does it is read back from the reopened tree.
        [Fact]
        public void CitationAttachedToABirthIsReadBackFromTheReopenedTree()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = Born(ann, null);
            var master = dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
            var citation = dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
            var container = (ICitationContainer)birth;
            using (new CommandAttachCitation(container))
                container.Citations.Attach(citation);

            dm = Open(false);
            var back = ((ICitationContainer)((IFactContainer)dm.People.Get(ann.ID)).Facts.Get(birth.ID)).Citations.GetAll();
            Assert.Equal(citation.ID, Assert.Single(back).ID);
            // A master source is formatted as a source (it recursed into its own ToString before).
            Assert.NotEmpty(dm.MasterSources.Get(master.ID).ToString());
        }

        // The places links panel's presenter with a chosen place (the places work item inactive,
        // so no links load in the background).
        private PlacesLinksViewPresenter LinksOf(DataManager dm, IPlace place)
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var places = root.WorkItems.AddNew<WorkItem>();
            var presenter = places.Items.AddNew<PlacesLinksViewPresenter>();
            root.EventTopics["PlaceSelected"].Fire(this, new FTM.Shared.EventArgs<IPlace>(place), places, PublicationScope.Global);
            return presenter;
        }

        // A new name for a place is the name every fact there shows.
        [Fact]
        public void RenamedPlaceIsThePlaceOfItsFacts()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, USA"));
            var birth = Born(dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }), boston);

            LinksOf(dm, boston).ResolvePlaceName(new PlaceName("Boston, Massachusetts, USA"));

            var place = dm.Facts.Get(birth.ID).Place;
            Assert.Equal(boston.ID, place.ID);
            Assert.Equal("Boston, Massachusetts, USA", dm.Places.Get(place.ID).Name.ToString());
        }

        // Renaming a place to another place's name moves its facts there and drops it.
        [Fact]
        public void PlaceRenamedToAnotherPlacesNameMergesIntoIt()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, USA"));
            var salem = dm.Places.Create(new PlaceName("Salem, USA"));
            var birth = Born(dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }), boston);

            LinksOf(dm, boston).ResolvePlaceName(new PlaceName("Salem, USA"));

            Assert.Equal(salem.ID, dm.Facts.Get(birth.ID).Place.ID);
            Assert.Null(dm.Places.Get(boston.ID));
        }

        // Sync now's import drops a place whose reference count (the facts there) reads 0.
        [Fact]
        public void PlaceReferenceCountCountsTheFactsThere()
        {
            var dm = Open(true);
            var leeds = dm.Places.Create(new PlaceName("Leeds"));
            var york = dm.Places.Create(new PlaceName("York"));
            Born(dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }), leeds);

            Assert.Equal(1, dm.NextDB.DbPlaceManager.Get((int)leeds.ID).ReferenceCount);
            Assert.Equal(0, dm.NextDB.DbPlaceManager.Get((int)york.ID).ReferenceCount);
        }

        // Sync now sends the persons and couples the tree file lists as changed since the last sync:
        // an edit of a fact's place lists its person, and of a couple's fact the couple.
        [Fact]
        public void FactPlaceEditListsItsPersonAndCoupleAsChanged()
        {
            var dm = Open(true);
            var bradford = dm.Places.Create(new PlaceName("Bradford"));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var bob = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            var couple = dm.Relationships.Create(new RelationshipData { Primary = bob, Secondary = ann });
            var birth = Born(ann, null);
            var marriage = ((IFactContainer)couple).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Marriage), null, null, null));
            Thread.Sleep(1100); // the file keeps update times in whole seconds
            var since = DateTime.Now;

            birth.Place = bradford;
            marriage.Place = bradford;

            var changes = dm.NextDB.GetChanges(since, DateTime.Now.AddSeconds(1));
            Assert.Contains(changes, c => typeof(IDbPerson).IsAssignableFrom(c.ItemType) && c.ItemID == (int)ann.ID);
            Assert.Contains(changes, c => typeof(IDbRelationship).IsAssignableFrom(c.ItemType) && c.ItemID == (int)couple.ID);
        }

        // A person's row carries the preferred birth's place after its edit, also where the person,
        // as read before the edit, is saved after it (as sync now's import saves it).
        [Fact]
        public void PreferredBirthPlaceEditShowsOnThePersonRow()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = Born(ann, dm.Places.Create(new PlaceName("Leeds")));
            var before = dm.NextDB.DbPersonManager.Get((int)ann.ID);

            var bradford = dm.Places.Create(new PlaceName("Bradford"));
            birth.Place = bradford;
            dm.NextDB.DbPersonManager.SaveObject(before);

            var row = dm.NextDB.DbPersonManager.Get((int)ann.ID);
            Assert.Equal((int)bradford.ID, row.BirthPlaceID);
            Assert.Equal(new PlaceName("Bradford").EncodePlaceName(), row.BirthPlace);
        }

        // A fact's place edited to the name it already has, the fact being its only one, stays in the tree.
        [Fact]
        public void FactPlaceEditedToItsOwnNameKeepsThePlace()
        {
            var dm = Open(true);
            var leeds = dm.Places.Create(new PlaceName("Leeds"));
            var birth = Born(dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }), leeds);

            BusinessRules.Facts.EditFactPlace(birth, new PlaceName("Leeds"), dm.Places, false);

            Assert.Equal(leeds.ID, dm.Facts.Get(birth.ID).Place.ID);
            Assert.NotNull(dm.Places.Get(leeds.ID));
        }
    }
}
