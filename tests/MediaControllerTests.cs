using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FTM.Data;
using FTM.Media.Controllers;
using FTM.Shared;
using FTM.Shared.AlbumWalk;
using FTM.Shared.AlbumWalk.SerializationModels;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using Xunit;
using static FTM.Tests.ModalDialogs;
using Settings = FTM.Shared.Settings;

namespace FTM.Tests
{
    /// <summary>
    /// The media module's add, new and delete controllers (003, the newer copies) over a tree file
    /// with image files the test makes.
    /// </summary>
    public class MediaControllerTests : MediaTreeTestBase
    {
        public MediaControllerTests() : base("MediaControllerTests") { }

        // The root work item with the services the program's controller adds and the media module
        // loaded from its catalog line; an active work item under it, as a view's.
        private WorkItem Load(DataManager dm)
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            root.Services.AddOnDemand<FTM.Data.AlbumWalk.AlbumWalkTapFilePool, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>();
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            string file = XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile"))
                .Single(f => f == "FTM.Media.dll");
            new ModuleLoaderService().Load(root, new ModuleInfo(file));
            var active = root.WorkItems.AddNew<WorkItem>();
            active.Activate();
            return active;
        }

        // New media: pictures chosen for the collection while a media folder is open (the
        // module's new-media command, run as the paste of files runs it, files kept where they are)
        // are added into that folder, in the reopened file too.
        [Fact]
        public void NewPicturesGoIntoTheOpenMediaFolder()
        {
            var dm = Open(true);
            var folder = dm.Media.CreateFolder("Census", 0);
            var files = new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) };
            var savedCopy = Settings.Default.CopyMediaFiles;
            Settings.Default.CopyMediaFiles = CopyMediaFilesWarning.DontCopy;
            try
            {
                OnUiThread(() =>
                {
                    var active = Load(dm);
                    active.RootWorkItem.State["CurrentMediaFolderID"] = (int)folder.ID;
                    active.RootWorkItem.State["SelectedMediaFiles"] = files;
                    active.RootWorkItem.Commands["MediaNewMedia"].Status = CommandStatus.Enabled;
                    active.Commands["MediaNewMedia"].Execute();
                });
            }
            finally { Settings.Default.CopyMediaFiles = savedCopy; }

            dm = Open(false);
            var added = dm.Media.GetAll().Where(m => !m.IsFolder).ToList();
            Assert.Equal(new[] { "ann.png", "bob.png" }, added.Select(m => Path.GetFileName(m.Filename)).OrderBy(n => n).ToArray());
            Assert.All(added, m => Assert.Equal(folder.ID, m.Parent.ID));
        }

        // The album-walk gallery download (037): the albums downloaded, handed to the module's
        // new-media command as the download does, are added as an album (kept as a folder) holding
        // its pictures; an album whose caption the tree already has is numbered past it.
        [Fact]
        public void DownloadedAlbumIsAddedHoldingItsPicturesUnderAFreeCaption()
        {
            var dm = Open(true);
            dm.Media.CreateFolder("Trip", 0);
            Directory.CreateDirectory(Path.Combine(dm.MediaDirectory, "Albums"));
            AWTapDataJSON Tap(string name) => new AWTapDataJSON { TapFile = new AWTap { ClientId = name, Name = name, Metadata = new AWTapMetadata { EventName = "Summer" } } };
            var album = new AwTvItem(new AWTapAlbum { ServerId = "album-1", Id = "album-1", Name = "Trip", Taps = new[] { Tap("ann"), Tap("bob") }, MediaIdList = new List<string>() });
            album.ChildrenItems[0].MediaFilename = Image("ann.png", Color.Red);
            album.ChildrenItems[1].MediaFilename = Image("bob.png", Color.Blue);

            IList<IMedia> selected = null;
            OnUiThread(() =>
            {
                var active = Load(dm);
                active.State["SelectedMediaFromTV"] = new List<AwTvItem> { album };
                active.RootWorkItem.Commands["MediaNewMedia"].Status = CommandStatus.Enabled;
                active.Commands["MediaNewMedia"].Execute();
                selected = active.State["SelectedMedia"] as IList<IMedia>;
            });

            dm = Open(false);
            var added = dm.Media.GetAll().Single(m => m.Caption == "Trip_1");
            Assert.True(added.IsFolder);
            Assert.Equal(new[] { "ann.png", "bob.png" }, added.ChildMedia.Select(m => Path.GetFileName(m.Filename)).OrderBy(n => n).ToArray());
            Assert.Equal("ann.png", Path.GetFileName(selected.Single().Filename));

            // The album's node is kept in the file: an album node of the album's record, holding two.
            int albumId = added.ID;
            _db.Close();
            _db = null;
            using (var conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT MediaFileID, ObjectType, ChildCount FROM AWNode";
                    using (var reader = cmd.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        Assert.Equal(new long[] { albumId, (long)AlbumWalkNodeType.Album, 2 }, new[] { reader.GetInt64(0), reader.GetInt64(1), reader.GetInt64(2) });
                        Assert.False(reader.Read());
                    }
                }
            }
        }

        // Delete: a folder whose media are all deleted goes with them; a folder keeping one of
        // its media stays, with it.
        [Fact]
        public void FolderGoesWithTheLastOfItsMediaDeleted()
        {
            var dm = Open(true);
            var census = dm.Media.CreateFolder("Census", 0);
            var wills = dm.Media.CreateFolder("Wills", 0);
            var inCensus = BusinessRules.Media.Add(dm, new List<string> { Image("a.png", Color.Red), Image("b.png", Color.Blue) }, null, (int)census.ID);
            var inWills = BusinessRules.Media.Add(dm, new List<string> { Image("c.png", Color.Green), Image("d.png", Color.Gray) }, null, (int)wills.ID);

            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.Services.AddOnDemand<FTM.Data.AlbumWalk.AlbumWalkTapFilePool, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>();
                var workItem = root.WorkItems.AddNew<ControlledWorkItem<DeleteMediaController>>();
                workItem.State["SelectedMedia"] = inCensus.Concat(new[] { inWills[0] }).ToList();
                workItem.State["MediaSupressWarnings"] = true;
                workItem.Run();
                workItem.Terminate();
            });

            dm = Open(false);
            Assert.Equal(new[] { wills.ID, inWills[1].ID }, dm.Media.GetAll().Select(m => m.ID).OrderBy(id => (int)id).ToArray());
            Assert.True(File.Exists(inCensus[0].Filename));
        }
    }
}
