using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Media.Views;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;
using Words = TaldaTor.Shared.Properties.Resources;

namespace FTM.Tests
{
    /// <summary>
    /// The items the story options insert into the story editor (003 FullRTFEditor through 033's
    /// SmartStoryTextFieldHelper), over a tree file the test makes.
    /// </summary>
    public class StoryItemsTests : MediaTreeTestBase
    {
        public StoryItemsTests() : base("StoryItemsTests") { }

        private static IFact Fact(IFactContainer owner, FactTypeID type, int year, int month, int day) =>
            owner.Facts.Create(new FactData(FactTypeData.GetDefault(type), null, Date.CreateInstance(SDNDate.Encode(year, month, day)), null));

        // P65 smart story: the biography of Ann (the second child of Tom and Eve, Bob's sister,
        // married to Jim at 25), inserted from the story dialog's options, reads in the editor
        // with each of its items written: her child number, her count of siblings, her age at
        // the marriage, and her sex as its word.
        [Fact]
        public void BiographyInsertedIntoTheStoryReadsEachItem()
        {
            var dm = Open(true);
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            var ann = Add("Ann /Lee/", Sex.Female);
            var tom = Add("Tom /Lee/", Sex.Male);
            var eve = Add("Eve /Ray/", Sex.Female);
            var bob = Add("Bob /Lee/", Sex.Male);
            var jim = Add("Jim /Day/", Sex.Male);
            Fact((IFactContainer)bob, FactTypeID.Birth, 1888, 1, 5);
            // The facts' sentences as the user writes them in Manage Facts.
            Fact((IFactContainer)ann, FactTypeID.Birth, 1890, 3, 2).Type.SentenceFormat = "{person} was born {onDate}.";
            ann.Facts.GetPreferred(FactTypeID.Sex).Type.SentenceFormat = "{person} was recorded as {description}.";
            var parents = dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve });
            parents.AddChild(bob);
            parents.AddChild(ann);
            var couple = dm.Relationships.Create(new RelationshipData { Primary = jim, Secondary = ann });
            Fact((IFactContainer)couple, FactTypeID.Marriage, 1915, 6, 2).Type.SentenceFormat = "{person} married {spouse} {onDate}.";
            dm.CurrentPerson = ann.ID;

            string text = StoryText(dm, _dir, dialog => ((Button)dialog.Controls.Find("btnInsertBiography", true).Single()).PerformClick());

            Assert.Contains("Ann Lee was born on 02 Mar 1890", text);
            Assert.Contains(Words.OrdinalWord_2 + string.Format(GlobalStrings.Of, "C".ToKinship()) + "Tom Lee", text);
            Assert.Contains(Words.CardinalWord_1 + string.Format(GlobalStrings.BioSentenceNamely, GlobalStrings.BioSentenceSibling) + "Bob", text);
            Assert.Contains(string.Format(GlobalStrings.BioSentenceWhen, GlobalStrings.BioSentenceShe) + "25, she married Jim Day on 02 Jun 1915.", text);
            Assert.Contains("Ann Lee was recorded as " + Words.SexFemale + ".", text);
        }

        // Opens the story dialog on a new story file of the tree (the dialog the Media module
        // opens), lets options work the options tab and returns the text of the story editor.
        internal static string StoryText(DataManager dm, string dir, System.Action<Form> options)
        {
            string file = Path.Combine(dir, "Ann Lee Story.ftms");
            using (var box = new RichTextBox())
                File.WriteAllText(file, box.Rtf);
            var story = BusinessRules.Media.Add(dm, new List<string> { file }).Single();

            string text = null;
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                var workItem = root.WorkItems.AddNew<ControlledWorkItem<StoryDialogController>>();
                workItem.Controller.Story = story;
                Modal(() => workItem.Run(), dialog =>
                {
                    options(dialog);
                    text = dialog.Controls.Find("richTextBox", true).Single().Text;
                    dialog.Close();
                });
                workItem.Terminate();
            });
            return text;
        }
    }
}
