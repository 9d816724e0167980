using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Media.Views;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The media workspace's jobs not yet tested elsewhere, over a tree file with two image files
    /// the test makes.
    /// </summary>
    [Collection("SyncEngine")]
    public class MediaModuleTests : MediaTreeTestBase
    {
        public MediaModuleTests() : base("MediaModuleTests") { }

        // Crop saved back (the crop dialog's save: UpdateCroppedMedia, then RefreshPersonPhoto):
        // the picture becomes the person's photo with its crop, the profile picture is written cut
        // to the crop, and the reopened file gives the crop back; a picture changed on disk
        // afterwards is seen as changed.
        [Fact]
        public void CropIsSavedBackAsThePersonsProfilePicture()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });
            var ann = media.Single(m => m.Filename.EndsWith("ann.png"));

            var person2 = (IPerson2)person;
            person2.UpdateCroppedMedia(ann, new CropRect(new System.Windows.Rect(4, 5, 20, 10), new System.Windows.Size(40, 30), ann.FileHash, null));
            person2.RefreshPersonPhoto(null, false);

            dm = Open(false);
            var cropped = ((IPerson2)dm.People.Get(person.ID)).GetCroppedMedia();
            Assert.Equal(ann.ID, cropped.SourceMedia.ID);
            Assert.Equal(new System.Windows.Rect(4, 5, 20, 10), (System.Windows.Rect)(CropRect)cropped.CropShape);
            Assert.False(cropped.IsImageSizeChanged);
            Assert.False(cropped.IsOriginalImageChanged);
            Assert.False(cropped.HasThumbnailOnly);
            using (var profile = System.Drawing.Image.FromFile(cropped.Filename))
                Assert.Equal(new Size(20, 10), profile.Size);

            Image("ann.png", Color.Green, 50, 30);
            Assert.True(cropped.IsOriginalImageChanged);
            Assert.True(cropped.IsImageSizeChanged);
        }

        // The root work item with the media module loaded from the catalog's line for it
        // (FTM.Media.dll), and an active work item under it, as a view's; the services are those
        // the program's controller adds (the data, the activation service, the tap-file pool).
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

        // The module leaves its commands disabled until the media view reports what is selected,
        // as the media list does here: pictures in the tree, some selected.
        private static void Select(WorkItem active)
        {
            active.RootWorkItem.EventTopics["MediaCommandStateChanged"].Fire(null,
                new EventArgs<MediaCommandStateEventArgs>(new MediaCommandStateEventArgs { HasMedia = true, HasSelected = true, HasImages = true }),
                active, PublicationScope.Global);
        }

        private static void Execute(WorkItem workItem, string command)
        {
            Assert.Equal(CommandStatus.Enabled, workItem.Commands[command].Status);
            workItem.Commands[command].Execute();
        }

        // Copy/paste: a picture copied in the media list and pasted on a person is linked to
        // the person.
        [Fact]
        public void CopiedPictureIsPastedOntoThePerson()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            OnUiThread(() =>
            {
                var active = Load(dm);
                active.RootWorkItem.State["SelectedMedia"] = new List<IMedia> { media[0] };
                Select(active);
                Execute(active, "MediaCopyMedia");
                active.State["SelectedMediaContainer"] = person;
                Select(active);
                Execute(active, "MediaPasteMedia");
            });

            dm = Open(false);
            Assert.Equal(media[0].ID, ((IMediaContainer)dm.People.Get(person.ID)).Media.GetAll().Single().ID);
        }

        // A slide show of a selection holding no picture file on disk ends at the slide-show
        // error message, before any movie file is asked for.
        [Fact]
        public void SlideShowWithoutPicturesEndsAtTheSlideShowError()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });
            foreach (var m in media)
                File.Delete(m.Filename);

            string caption = null;
            OnUiThread(() =>
            {
                var active = Load(dm);
                active.State["SelectedMedia"] = media;
                Select(active);
                Modal(() => Execute(active, "MediaCreateSlideShow"), box => caption = box.Text);
            });

            Assert.Equal(new System.Resources.ResourceManager("FTM.Media.Properties.Resources", typeof(SlideShowController).Assembly).GetString("SlideshowErrorTitle"), caption);
        }
    

        // The media list sorted by caption: the sorted photo query the media lists show orders
        // by the localized case-insensitive collation the tree's connection binds.
        [Fact]
        public void PhotosAreListedByCaptionWithoutRegardToCase()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("b.png", Color.Red), Image("c.png", Color.Blue), Image("a.png", Color.Green) });
            media[0].Caption = "banana";
            media[1].Caption = "Cherry";
            media[2].Caption = "apple";
            bool byCaption = FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename;
            FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename = true;
            try
            {
                using (var sorted = ((IFtmMediaManager)dm.Media).GetSortedPhotosMedia().Result)
                    Assert.Equal(new[] { "apple", "banana", "Cherry" }, Enumerable.Range(0, sorted.Count).Select(i => sorted[i].Caption).ToArray());
            }
            finally { FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename = byCaption; }
        }
    

        // New folder through the module: the command of the loaded module makes one folder
        // (its handler runs once).
        [Fact]
        public void NewFolderCommandOfTheModuleMakesOneFolder()
        {
            var dm = Open(true);
            OnUiThread(() => Execute(Load(dm), "MediaCreateFolder"));

            Assert.Single(Open(false).Media.GetAll().Where(m => m.IsFolder));
        }
    

        // Printing a selected picture whose file is gone ends at the print error message,
        // before any printer is asked for.
        [Fact]
        public void PrintOfAPictureNotOnDiskEndsAtThePrintError()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });
            File.Delete(media[0].Filename);

            string caption = null;
            OnUiThread(() =>
            {
                var active = Load(dm);
                active.RootWorkItem.State["SelectedMedia"] = new List<IMedia> { media[0] };
                Select(active);
                Modal(() => Execute(active, "MediaPrintMedia"), box => caption = box.Text);
            });

            Assert.Equal(GlobalStrings.PrintError, caption);
        }
    

        // Find: the find-media dialog lists the tree's photos (view by type, the Photos row);
        // the picture chosen there and confirmed comes back as the selected media.
        [Fact]
        public void PictureChosenInTheFindDialogBecomesTheSelection()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            int listed = -1;
            IList<IMedia> chosen = null;
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
                root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
                root.State["MediaViewByObject"] = 0;
                var find = root.WorkItems.AddNew<ControlledWorkItem<FindMediaDialogController>>();
                // The dialog's lists report back through the context it loads under.
                var context = new QueueContext();
                System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    Modal(() => find.Run(), form =>
                    {
                        var view = Controls(form).OfType<MediaListView>().Single();
                        var lists = (System.Windows.Forms.ListView)form.Controls.Find("lstLists", true).Single();
                        Pump(() => lists.VirtualListSize == 3, context);
                        lists.Items[1].Selected = true;
                        Pump(() => view.MediaCollection?.Count == 2, context);
                        listed = view.MediaCollection.Count;
                        var bob = new List<IMedia> { view.MediaCollection.ToList().Single(m => m.ID == media[1].ID) };
                        view.SelectedItems = bob;
                        view.SelectMediaItems(bob);
                        ((System.Windows.Forms.Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                    });
                }
                finally { System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true; }
                chosen = find.State["SelectedMedia"] as IList<IMedia>;
                find.Terminate();
            });

            Assert.Equal(2, listed);
            Assert.Equal(media[1].ID, chosen.Single().ID);
        }

        // Delete: the picture selected and confirmed in the delete dialog (shown over the main
        // window) leaves the tree (its file stays: the dialog's delete-files box left unchecked);
        // the other picture stays.
        [Fact]
        public void DeletedPictureLeavesTheTreeAndKeepsItsFile()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            OnUiThread(() =>
            {
                using (var main = new System.Windows.Forms.Form())
                {
                    main.Show();
                    var active = Load(dm);
                    active.RootWorkItem.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
                    active.State["SelectedMedia"] = new List<IMedia> { media[0] };
                    Select(active);
                    Modal(() => Execute(active, "MediaDeleteMedia"),
                        dialog => ((System.Windows.Forms.Button)dialog.Controls.Find("buttonYes", true).Single()).PerformClick());
                }
            });

            Assert.Equal(media[1].ID, Open(false).Media.GetAll().Single().ID);
            Assert.True(File.Exists(media[0].Filename));
        }

        // Privatize: the selected picture is made private through the module; the other stays
        // public.
        [Fact]
        public void PrivatizedPictureIsPrivateInTheTreeFile()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            OnUiThread(() =>
            {
                var active = Load(dm);
                active.State["SelectedMedia"] = new List<IMedia> { media[0] };
                Select(active);
                Execute(active, "MediaPrivatizeMedia");
            });

            dm = Open(false);
            Assert.True(dm.Media.Get(media[0].ID).IsPrivate);
            Assert.False(dm.Media.Get(media[1].ID).IsPrivate);
        }

        private static IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control parent) =>
            parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        // Runs the dialog's loop until the condition holds (its lists load in the background).
        private static void Pump(Func<bool> done, QueueContext context)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < until)
            {
                context.Run();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done());
        }
    }
}
