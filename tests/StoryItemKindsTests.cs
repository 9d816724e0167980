using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Commands.Sources;
using FTM.Media.Views;
using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TXTextControl;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The kinds of the items the story's fact panels (003 InsertFactDataPanel,
    /// InsertFactSourcePanel) insert into the story editor (003 FullRTFEditor through 033's
    /// SmartStoryTextFieldHelper), over a tree file the test makes.
    /// </summary>
    public class StoryItemKindsTests : MediaTreeTestBase
    {
        public StoryItemKindsTests() : base("StoryItemKindsTests") { }

        // Story, item kinds: the date of Ann's birth from the facts panel and the birth's
        // citation from the fact-source panel, both chosen in the story dialog's options tab,
        // are written into the story, the citation as its text; each field reads back as the
        // kind it was written as.
        [Fact]
        public void FactDataAndFactSourceItemsAreWrittenIntoTheStory()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = (ICitationContainer)StoryItemsTests.Fact((IFactContainer)ann, FactTypeID.Birth, 1890, 3, 2);
            var register = dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
            using (new CommandAttachCitation(birth))
                birth.Citations.Attach(dm.Citations.Create(new CitationData { MasterSourceID = register.ID, Location = "p. 4" }));
            dm.CurrentPerson = ann.ID;

            string text = null;
            SmartStoryObjectType[] kinds = null;
            StoryItemsTests.InStoryDialog(dm, Path.Combine(_dir, "Ann Lee Story.ftms"), (workItem, dialog) =>
            {
                // The panel chosen in the options tab, with the birth chosen in its list of Ann's facts.
                T Show<T>(string name) where T : BaseInsertFactDataPanel
                {
                    ((ComboBox)dialog.Controls.Find("cboInsertPanel", true).Single()).SelectedItem = name;
                    var panel = MediaTabAndStoryPanelTests.AllControls(dialog).OfType<T>().Single();
                    var list = (ListView)panel.Controls.Find("listView1", true).Single();
                    list.Items.Cast<ListViewItem>().Single(i => ((IFact)i.Tag).ID == ((IFact)birth).ID).Selected = true;
                    Application.DoEvents();
                    return panel;
                }

                var facts = Show<InsertFactDataPanel>(GlobalStrings.InsertOrDragFactsIntoYourDocument);
                facts.ActiveControl = MediaTabAndStoryPanelTests.AllControls(facts).OfType<FactDisplayPanel>().Single(p => p.Title == GlobalStrings.Date);
                ((Button)dialog.Controls.Find("btnInsertFacts", true).Single()).PerformClick();

                Show<InsertFactSourcePanel>(GlobalStrings.InsertOrDragCitationsIntoYourDocument);
                ((Button)dialog.Controls.Find("btnInsertCitations", true).Single()).PerformClick();

                var editor = (TextControl)dialog.Controls.Find("richTextBox", true).Single();
                text = editor.Text;
                kinds = editor.TextFields.Cast<TextField>().Select(f =>
                {
                    var item = new InsertableDataItem();
                    item.InitFromString(f.Name);
                    return item.ObjectType;
                }).ToArray();
            });

            Assert.Contains("02 Mar 1890", text);
            Assert.Contains("Parish register", text);
            Assert.Equal(new[] { SmartStoryObjectType.Fact, SmartStoryObjectType.Citation }, kinds);
        }
    }
}
