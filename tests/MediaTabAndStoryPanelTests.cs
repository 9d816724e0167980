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
    [Collection("SyncEngine")]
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

        // Ann, born 1890, the child of Tom and Eve.
        private IPerson AnnWithParents(DataManager dm, out IPerson tom, out IPerson eve, out IFact birth)
        {
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            var ann = Add("Ann /Lee/", Sex.Female);
            tom = Add("Tom /Lee/", Sex.Male);
            eve = Add("Eve /Ray/", Sex.Female);
            birth = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                Date.CreateInstance(SDNDate.Encode(1890, 3, 2)), null));
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(ann);
            return ann;
        }

        // Shows a story insert panel made by the story's work item in a form and hands it to body.
        private static void InPanel<T>(DataManager dm, Action<T> body) where T : Control
        {
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                using (var form = new Form())
                {
                    var panel = root.WorkItems.AddNew<WorkItem>().Items.AddNew<T>();
                    panel.Dock = DockStyle.Fill;
                    form.Controls.Add(panel);
                    form.Show();
                    form.Activate();
                    Application.DoEvents();
                    body(panel);
                }
            });
        }

        // Story, the fact insert panel: choosing the person's birth builds its date, data and
        // sentence pieces; the sentence is the item to insert, linked to the birth fact.
        [Fact]
        public void FactPanelOffersTheChosenFactsSentenceLinkedToTheFact()
        {
            var dm = Open(true);
            var ann = AnnWithParents(dm, out _, out _, out var birth);
            InsertableDataItem item = null;

            InPanel<InsertFactDataPanel>(dm, panel =>
            {
                panel.Update(ann);
                var list = (ListView)panel.Controls.Find("listView1", true).Single();
                list.Items.Cast<ListViewItem>().Single(i => ((IFact)i.Tag).ID == birth.ID).Selected = true;
                Application.DoEvents();
                // The user clicks into the sentence piece (the window manager of the test display
                // gives no focus by itself).
                var sentence = AllControls(panel).OfType<FactDisplayPanel>().Single(p => p.Title == "Sentence");
                panel.ActiveControl = sentence;
                item = (InsertableDataItem)((FormattableDataObject)panel.ItemToInsert).DataItem;
            });

            Assert.Equal(SmartStoryObjectType.Fact, item.ObjectType);
            Assert.Equal(birth.ID.ToString(), item.ObjectId);
            Assert.IsType<FTM.Shared.PersonFormatUtilities.CustomFactSentenceFormatInfo>(item.FormatProvider);
            Assert.Null(item.citationIDs);
        }

        internal static IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        internal static void Pump(Func<bool> done, QueueContext context)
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
