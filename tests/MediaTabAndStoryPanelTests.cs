using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Media.Views;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The media tab of a person (003 MediaTabView with its presenter) and the story insert panels,
    /// over a tree file with image files the test makes.
    /// </summary>
    public class MediaTabAndStoryPanelTests : MediaTreeTestBase
    {
        public MediaTabAndStoryPanelTests() : base("MediaTabAndStoryPanelTests") { }

        // The person's media tab lists all the person's media; its photos button keeps the
        // pictures, its stories button the story files.
        [Fact]
        public void MediaTabShowsThePersonsMediaAndFiltersPhotosAndStories()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            string story = Path.Combine(_dir, "Ann Story.ftms");
            File.WriteAllText(story, "{\\rtf1 Ann was born.}");
            BusinessRules.Media.Add((IMediaContainer)ann, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue), story });

            var shown = new List<string[]>();
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
                var context = new QueueContext();
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    using (var form = new Form { Width = 800 })
                    {
                        var tab = root.WorkItems.AddNew<WorkItem>().Items.AddNew<MediaTabView>();
                        tab.Dock = DockStyle.Fill;
                        form.Controls.Add(tab);
                        form.Show();
                        Func<string[]> names = () => tab.MediaCollection.ToList().Select(m => Path.GetFileName(m.Filename)).OrderBy(n => n, StringComparer.Ordinal).ToArray();

                        tab.DisplayMedia((IMediaContainer)ann, true);
                        Pump(() => tab.MediaCollection.Count == 3, context);
                        shown.Add(names());

                        var toolStrip = (ToolStrip)tab.Controls.Find("toolStrip", true).Single();
                        toolStrip.Items["buttonPhotos"].PerformClick();
                        Pump(() => tab.MediaCollection.Count == 2, context);
                        shown.Add(names());

                        toolStrip.Items["buttonStories"].PerformClick();
                        Pump(() => tab.MediaCollection.Count == 1, context);
                        shown.Add(names());
                    }
                }
                finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
            });

            Assert.Equal(new[] { "Ann Story.ftms", "ann.png", "bob.png" }, shown[0]);
            Assert.Equal(new[] { "ann.png", "bob.png" }, shown[1]);
            Assert.Equal(new[] { "Ann Story.ftms" }, shown[2]);
        }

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
