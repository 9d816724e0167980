using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The insert panels of the story dialog's options tab (003 StoryOptionsPanel with its
    /// presenter), written into the story editor, over a tree file the test makes.
    /// </summary>
    public class StoryInsertPanelsTests : MediaTreeTestBase
    {
        public StoryInsertPanelsTests() : base("StoryInsertPanelsTests") { }

        // P65 story options: with the notes panel chosen in place of the biography, the person's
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
    }
}
