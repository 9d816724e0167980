using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FTM.Data;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.Media.Views;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The media workspace's pieces brought in this session (the viewer's presenter, 017's module),
    /// over a tree file with two image files the test makes.
    /// </summary>
    [Collection("SyncEngine")]
    public class MediaSessionTests : MediaTreeTestBase
    {
        public MediaSessionTests() : base("MediaSessionTests") { }

        // What the other media views hear from the viewer.
        public class MediaViewsListener
        {
            public readonly List<Tuple<IMedia, bool>> Changed = new List<Tuple<IMedia, bool>>();
            public readonly List<IMedia> Missing = new List<IMedia>();

            [EventSubscription("MediaChanged")]
            public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
            {
                Changed.Add(Tuple.Create(args.Data.Item1.Media.Single(), args.Data.Item2));
            }

            [EventSubscription("MediaMissing")]
            public void OnMediaMissing(object sender, EventArgs<IMedia> args)
            {
                Missing.Add(args.Data);
            }
        }

        private class ViewerView : IMediaViewer
        {
            public void Focus() { }
            public void DisplayMediaObject(IMedia media) { }
            public void DisplayImageCaption(IMedia media) { }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settingsInfo) { }
            public void MediaSelected(IMedia media) { }
        }

        // Details / darkroom and rotate: the viewer's presenter holds the picture shown
        // (at the fit-image zoom first) and tells the other media views of it: a changed file
        // content (rotated, darkroom applied) with the thumbnail to be made anew, a changed item
        // without, a file gone missing.
        [Fact]
        public void ViewerTellsTheMediaViewsWhatChangedInThePictureShown()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var listener = root.Items.AddNew<MediaViewsListener>();
            var viewer = root.WorkItems.AddNew<WorkItem>();
            var presenter = viewer.Items.AddNew<MediaViewerPresenter>();
            presenter.View = new ViewerView();
            presenter.Media = media[1];

            Assert.Same(dm, presenter.DataService);
            Assert.Equal(GlobalStrings.ImageZoomFitImage, presenter.MediaSize);
            presenter.MediaObjectContentChanged();
            presenter.MediaObjectChanged();
            presenter.MediaObjectMissing();

            Assert.Equal(new[] { Tuple.Create(media[1], true), Tuple.Create(media[1], false) }, listener.Changed.ToArray());
            Assert.Equal(media[1], listener.Missing.Single());
        }
        // Find, from the media workspace (017's module controller, as its Find Media command
        // runs it): the picture chosen in the find dialog (view by type, the Photos row) becomes
        // the selection of the workspace that was active.
        [Fact]
        public void PictureFoundFromTheMediaWorkspaceBecomesItsSelection()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            IList<IMedia> chosen = null;
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
                root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
                root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
                root.State["MediaViewByObject"] = 0;
                var module = root.WorkItems.AddNew<ControlledWorkItem<FTM.UI.MediaModule.ModuleController>>();
                var active = root.WorkItems.AddNew<WorkItem>();
                active.Activate();

                var context = new QueueContext();
                System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    Modal(() => module.Controller.CommandFindMedia(null, EventArgs.Empty), form =>
                    {
                        var view = Controls(form).OfType<MediaListView>().Single();
                        var lists = (System.Windows.Forms.ListView)form.Controls.Find("lstLists", true).Single();
                        Pump(() => lists.VirtualListSize == 3, context);
                        lists.Items[1].Selected = true;
                        Pump(() => view.MediaCollection?.Count == 2, context);
                        var bob = new List<IMedia> { view.MediaCollection.ToList().Single(m => m.ID == media[1].ID) };
                        view.SelectedItems = bob;
                        view.SelectMediaItems(bob);
                        ((System.Windows.Forms.Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                    });
                }
                finally { System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true; }
                chosen = active.State["SelectedMedia"] as IList<IMedia>;
            });

            Assert.Equal(media[1].ID, chosen.Single().ID);
        }

        public class FilterListener
        {
            public IPerson Person;

            [EventSubscription("MediaFilterPersonSelected")]
            public void OnPersonSelected(object sender, EventArgs<IPerson> args)
            {
                Person = args.Data;
            }
        }

        // Manage, the workspace's left list (017): viewed by people it lists the tree's
        // people by name, then the row for media linked to nobody; choosing a person filters the
        // media to that person's.
        [Fact]
        public void MediaViewedByPeopleListsThePeopleAndFiltersToTheOneChosen()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });

            var rows = new List<string>();
            FilterListener listener = null;
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.State["MediaViewByObject"] = (int)FTM.UI.MediaModule.MediaListFilterType.All;
                listener = root.Items.AddNew<FilterListener>();
                var context = new QueueContext();
                System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    using (var form = new System.Windows.Forms.Form())
                    {
                        var view = root.WorkItems.AddNew<WorkItem>().Items.AddNew<FTM.UI.MediaModule.MediaCollectionListView>();
                        form.Controls.Add(view);
                        form.Show();
                        var lists = (System.Windows.Forms.ListView)view.Controls.Find("lstLists", true).Single();
                        Pump(() => lists.VirtualListSize == 3, context);
                        view.ChangeCategory((int)FTM.UI.MediaModule.MediaListFilterType.LinkedPerson, -1);
                        Pump(() => lists.VirtualListSize == 3 && lists.Items[0].Tag is IPerson, context);
                        rows.AddRange(Enumerable.Range(0, lists.VirtualListSize).Select(i => lists.Items[i].Text));
                        lists.Items[0].Selected = true;
                    }
                }
                finally { System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true; }
            });

            Assert.Equal(new[] { ann.ToString("R"), "Lee, Bob", GlobalStrings.MediaListUnlinked }, rows.ToArray());
            Assert.Equal(ann.ID, listener.Person.ID);
        }

        public class PersonPicker
        {
            [EventPublication("PersonSelected", PublicationScope.Global)]
            public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

            public void Pick(IPerson person) => PersonSelected(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
        }

        // Manage, the left list viewed by family: it lists the selected person's family, and when
        // another person is selected (the shell's state holding them first) it lists theirs.
        [Fact]
        public void MediaViewedByFamilyListsTheFamilyOfThePersonSelectedNext()
        {
            var dm = Open(true);
            var bob = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            dm.Relationships.Create(new RelationshipData { Primary = bob, Secondary = dm.People.Create(new PersonData { Name = new PersonName("Ann /Hall/"), Sex = Sex.Female }) });
            var ned = dm.People.Create(new PersonData { Name = new PersonName("Ned /Cole/"), Sex = Sex.Male });

            var rows = new List<string>();
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.State["MediaViewByObject"] = (int)FTM.UI.MediaModule.MediaListFilterType.All;
                root.State["SelectedPerson"] = bob;
                var picker = root.Items.AddNew<PersonPicker>();
                var context = new QueueContext();
                System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    using (var form = new System.Windows.Forms.Form())
                    {
                        var view = root.WorkItems.AddNew<WorkItem>().Items.AddNew<FTM.UI.MediaModule.MediaCollectionListView>();
                        form.Controls.Add(view);
                        form.Show();
                        var lists = (System.Windows.Forms.ListView)view.Controls.Find("lstLists", true).Single();
                        Pump(() => lists.VirtualListSize == 3, context);
                        view.ChangeCategory((int)FTM.UI.MediaModule.MediaListFilterType.ImmediateFamily, -1);
                        Pump(() => lists.VirtualListSize == 3 && lists.Items[0].Tag is IPerson, context);
                        root.State["SelectedPerson"] = ned;
                        picker.Pick(ned);
                        Pump(() => lists.VirtualListSize == 2, context);
                        rows.AddRange(Enumerable.Range(0, lists.VirtualListSize).Select(i => lists.Items[i].Text));
                    }
                }
                finally { System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true; }
            });

            Assert.Equal(new[] { ned.ToString("R"), GlobalStrings.MediaListUnlinked }, rows.ToArray());
        }

        // Slide show: the movie of the two pictures chosen in the save dialog is an AVI of
        // one video stream, the pictures' frames in turn (the first frame red at its centre, the
        // last blue).
        [Fact]
        public void SlideShowMovieOfThePicturesIsWrittenAsAnAvi()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });
            string movie = System.IO.Path.Combine(_dir, "show.avi");

            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.State["SelectedMedia"] = media;
                var show = root.WorkItems.AddNew<ControlledWorkItem<SlideShowController>>();
                Modal(() => show.Run(), dialog =>
                {
                    var name = Controls(dialog).OfType<System.Windows.Forms.ComboBox>().First(c => c.GetType() == typeof(System.Windows.Forms.ComboBox) && c.Text == "");
                    name.Text = movie;
                    Controls(dialog).OfType<System.Windows.Forms.Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                    // Its OK ends the dialog's loop; hidden now, so the helper does not close (cancel) it.
                    dialog.Hide();
                });
            });

            byte[] avi = System.IO.File.ReadAllBytes(movie);
            Func<int, string> fourcc = at => System.Text.Encoding.ASCII.GetString(avi, at, 4);
            Func<int, int> int32 = at => BitConverter.ToInt32(avi, at);
            Assert.Equal("RIFF", fourcc(0));
            Assert.Equal("AVI ", fourcc(8));
            Assert.Equal(avi.Length - 8, int32(4));
            Assert.Equal("vids", fourcc(108));
            int frames = int32(48), width = int32(64), height = int32(68);
            Assert.True(frames >= 2 && frames % 2 == 0);
            Assert.Equal("movi", fourcc(220));
            int frameSize = int32(228), stride = (width * 3 + 3) / 4 * 4;
            Func<int, Color> centre = frame =>
            {
                int at = 232 + frame * (frameSize + 8) + (height / 2) * stride + (width / 2) * 3;
                return Color.FromArgb(avi[at + 2], avi[at + 1], avi[at]);
            };
            Assert.Equal(Color.Red.ToArgb(), centre(0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), centre(frames - 1).ToArgb());
        }

        private class LinksView : FTM.UI.MediaModule.IMediaDetailsPeoplePlaceView
        {
            public readonly System.Threading.ManualResetEventSlim Refreshed = new System.Threading.ManualResetEventSlim();
            public void RefreshLinksList() { Refreshed.Set(); }
            public void UpdateMedia(IList<IMedia> media) { }
            public void SelectListItem(int index) { }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info) { }
            public void Wait(bool waiting) { }
        }

        // Details / usage (017's people-and-places list): the picture selected lists what it
        // is linked to, by the owner's name (Ann before Bob, whatever the order of linking).
        [Fact]
        public void LinksOfTheSelectedPictureAreListedByTheOwnersName()
        {
            var dm = Open(true);
            var bob = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });
            BusinessRules.Media.Link((IMediaContainer)bob, new List<IMedia> { media[0] });
            BusinessRules.Media.Link((IMediaContainer)ann, new List<IMedia> { media[0] });

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var details = root.WorkItems.AddNew<WorkItem>();
            details.Activate();
            var presenter = details.Items.AddNew<FTM.UI.MediaModule.MediaDetailsPeoplePlaceViewPresenter>();
            var view = new LinksView();
            presenter.View = view;
            presenter.OnMediaSelected(this, new MediaEventArgs(new List<IMedia> { media[0] }));

            Assert.True(view.Refreshed.Wait(TimeSpan.FromSeconds(20)));
            var links = presenter.SortedMediaLinksList;
            Assert.Equal(new[] { (int)ann.ID, (int)bob.ID }, Enumerable.Range(0, links.Count).Select(i => links[i].OwnerId).ToArray());
            Assert.Equal(1, links.FindFirstPersonIndex((int)bob.ID));
        }

        // Details / usage: unlinking the link chosen in the picture's list (Bob's) hands the
        // unlink command that link's owner, so Bob no longer has the picture and Ann keeps it, in
        // the reopened tree file too. (The list's unlink button calls DetachMediaLink.)
        [Fact]
        public void UnlinkInTheLinksListTakesThePictureFromTheOwnerChosen()
        {
            var dm = Open(true);
            var bob = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red) });
            BusinessRules.Media.Link((IMediaContainer)bob, media);
            BusinessRules.Media.Link((IMediaContainer)ann, media);

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var details = root.WorkItems.AddNew<WorkItem>();
            details.Activate();
            // As the media module's unlink command does with its warnings turned off.
            details.Commands["MediaUnlinkMedia"].ExecuteAction += (s, e) =>
                BusinessRules.Media.Unlink((IMediaContainer)details.State["SelectedMediaContainer"], (IList<IMedia>)details.State["SelectedMedia"]);
            var presenter = details.Items.AddNew<FTM.UI.MediaModule.MediaDetailsPeoplePlaceViewPresenter>();
            var view = new LinksView();
            presenter.View = view;
            presenter.OnMediaSelected(this, new MediaEventArgs(media));
            Assert.True(view.Refreshed.Wait(TimeSpan.FromSeconds(20)));
            var links = presenter.SortedMediaLinksList;
            var bobs = links[links.FindFirstPersonIndex((int)bob.ID)];
            typeof(FTM.UI.MediaModule.MediaDetailsPeoplePlaceViewPresenter)
                .GetMethod("DetachMediaLink", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { bobs.GetType() }, null)
                .Invoke(presenter, new object[] { bobs });

            dm = Open(false);
            Assert.Empty(((IMediaContainer)dm.People.Get(bob.ID)).Media.GetAll());
            Assert.Single(((IMediaContainer)dm.People.Get(ann.ID)).Media.GetAll());
        }

        // Details: the strip of thumbnails under the picture, made at its first size, draws
        // its slots (no error while painting).
        [Fact]
        public void MiniNavigatorDrawsItsSlotsAtItsFirstSize()
        {
            var dm = Open(true);
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            OnUiThread(() =>
            {
                using (var nav = root.WorkItems.AddNew<WorkItem>().Items.AddNew<FTM.UI.MediaModule.MediaDetailsMiniNav>())
                {
                    var panel = nav.Controls.Find("panelImages", true).Single();
                    Assert.True(panel.Width >= 40);
                    using (var bitmap = new Bitmap(panel.Width, panel.Height))
                        panel.DrawToBitmap(bitmap, new Rectangle(Point.Empty, panel.Size));
                }
            });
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
