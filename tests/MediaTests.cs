using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Media.Controllers;
using FTM.Shared;
using FTM.Shared.Commands;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The media module's controllers (003) over a tree file made in the test.
    /// </summary>
    public class MediaTests : TreeFileTestBase
    {
        public MediaTests() : base("MediaTests") { }

        protected override DataManager Open(bool create)
        {
            var dm = base.Open(create);
            CommandManager.Current = new CommandManager();
            // Changes run in a transaction of the open file, as the program sets up.
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            return dm;
        }

        private string MediaFile(string name)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, "Census 1901, Lee household");
            return path;
        }

        private static void Run<T>(DataManager dm, IMediaContainer container, IList<IMedia> media) where T : WorkItemController
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<T>>();
            workItem.State["SelectedMediaContainer"] = container;
            workItem.State["SelectedMedia"] = media;
            workItem.State["MediaSupressWarnings"] = true;
            workItem.Run();
            workItem.Terminate();
        }

        // P60: a media file added to the tree and linked to a person (as the media module adds and
        // links), then unlinked through the unlink command's controller: the person keeps no media,
        // the tree keeps the file, and so does the reopened tree file.
        [Fact]
        public void MediaLinkedToAPersonIsUnlinkedAndStaysInTheTree()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("census.txt") });
            BusinessRules.Media.Link((IMediaContainer)person, media);
            int personId = person.ID;
            Assert.Single(((IMediaContainer)dm.People.Get(personId)).Media.GetAll());

            Run<UnlinkMediaController>(dm, (IMediaContainer)person, media);

            dm = Open(false);
            Assert.Empty(((IMediaContainer)dm.People.Get(personId)).Media.GetAll());
            Assert.Equal("census.txt", Path.GetFileName(dm.Media.GetAll().Single().Filename));
        }

        // P60: the usage view's "unlink from all" hands the links it lists to the unlink-all
        // controller, which unlinks the media from every person listed and keeps it in the tree.
        [Fact]
        public void MediaIsUnlinkedFromEveryPersonOfItsUsageList()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("wedding.txt") });
            BusinessRules.Media.Link((IMediaContainer)ann, media);
            BusinessRules.Media.Link((IMediaContainer)tom, media);
            var links = new MediaLinkCollection();
            links.AddPerson(ann, null, media[0]);
            links.AddPerson(tom, null, media[0]);

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<UnlinkAllMediaController>>();
            workItem.State["MediaLinksCollection"] = links;
            workItem.State["MediaDeleteItems"] = false;
            workItem.Run();

            dm = Open(false);
            Assert.Empty(((IMediaContainer)dm.People.Get(ann.ID)).Media.GetAll());
            Assert.Empty(((IMediaContainer)dm.People.Get(tom.ID)).Media.GetAll());
            Assert.Single(dm.Media.GetAll());
        }

        // P60: privatizing a mixed selection makes every item private, in the reopened file too.
        [Fact]
        public void PrivatizingAMixedSelectionMakesAllItemsPrivate()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("a.txt"), MediaFile("b.txt") });
            media[0].IsPrivate = true;

            Run<PrivatizeMediaController>(dm, null, media);

            dm = Open(false);
            Assert.All(dm.Media.GetAll(), m => Assert.True(m.IsPrivate));
        }

        // P60: deleting media through the delete command's controller takes it out of the tree file.
        [Fact]
        public void DeletedMediaIsGoneFromTheReopenedTree()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("photo.txt") });

            Run<DeleteMediaController>(dm, null, media);

            dm = Open(false);
            Assert.Empty(dm.Media.GetAll());
            Assert.True(File.Exists(Path.Combine(_dir, "photo.txt")));
        }
    }
}
