using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FTM.Data;
using FTM.Media.Views;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TXTextControl;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The insert panels of the story dialog's options tab (003 StoryOptionsPanel with its
    /// presenter), written into the story editor, over a tree file the test makes.
    /// </summary>
    [Collection("SyncEngine")]
    public class StoryInsertPanelsTests : MediaTreeTestBase
    {
        public StoryInsertPanelsTests() : base("StoryInsertPanelsTests") { }

        // Story options: with the notes panel chosen in place of the biography, the person's
        // note inserted from the options reads in the story.
        [Fact]
        public void NoteChosenInTheStoryOptionsIsWrittenIntoTheStory()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            ((INoteContainer)ann).Notes.Create(new NoteData(NoteType.General, "Ann kept bees in the orchard.", false));
            dm.CurrentPerson = ann.ID;

            string text = null;
            StoryItemsTests.InStoryDialog(dm, System.IO.Path.Combine(_dir, "Ann Lee Story.ftms"), (workItem, dialog) =>
            {
                ((ComboBox)dialog.Controls.Find("cboInsertPanel", true).Single()).SelectedItem = GlobalStrings.InsertOrDragNotesIntoYourDocument;
                ((Button)dialog.Controls.Find("btnInsertNotes", true).Single()).PerformClick();
                text = dialog.Controls.Find("richTextBox", true).Single().Text;
            });

            Assert.Contains("Ann kept bees in the orchard.", text);
        }

        // Story options, the media panel: Ann's picture chosen in the panel and inserted with
        // its button is in the story saved (the picture file's data as a picture of the document)
        // and in the story read back when it is reopened.
        [Fact]
        public void PictureChosenInTheMediaPanelIsSavedInTheStoryAndReadBack()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var pictures = BusinessRules.Media.Add((IMediaContainer)ann, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });
            dm.CurrentPerson = ann.ID;
            var story = StoryItemsTests.NewStory(dm, Path.Combine(_dir, "Ann Lee Story.ftms"));
            string picture = BitConverter.ToString(File.ReadAllBytes(pictures[1].Filename)).Replace("-", "");
            StoryItemsTests.InStoryDialog(dm, story, (workItem, dialog) =>
            {
                // The panel's media list is filled through the context the panel is shown on.
                var context = new QueueContext();
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    ((ComboBox)dialog.Controls.Find("cboInsertPanel", true).Single()).SelectedItem = GlobalStrings.DragMedia;
                    var media = (MediaListView)dialog.Controls.Find("mediaView", true).Single();
                    MediaTabAndStoryPanelTests.Pump(() => media.MediaCollection.Count == 2, context);
                    var chosen = media.MediaCollection.ToList().Where(m => m.ID == pictures[1].ID).ToList();
                    media.SelectedItems = chosen;
                    media.SelectMediaItems(chosen);
                    ((Button)dialog.Controls.Find("btnInsertMedia", true).Single()).PerformClick();
                    ((Button)dialog.Controls.Find("btnSave", true).Single()).PerformClick();
                }
                finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
            }, root => root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>());
            string saved = File.ReadAllText(story.Filename);
            string readBack = null;
            StoryItemsTests.InStoryDialog(dm, story, (workItem, dialog) =>
                ((TextControl)dialog.Controls.Find("richTextBox", true).Single()).Save(out readBack, StringStreamType.RichTextFormat));

            Assert.Contains(@"\pict", saved);
            Assert.Contains(picture, saved, StringComparison.OrdinalIgnoreCase);
            Assert.Contains(picture, readBack, StringComparison.OrdinalIgnoreCase);
        }
    }
}
