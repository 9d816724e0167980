using System;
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

        internal static IFact Fact(IFactContainer owner, FactTypeID type, int year, int month, int day) =>
            owner.Facts.Create(new FactData(FactTypeData.GetDefault(type), null, Date.CreateInstance(SDNDate.Encode(year, month, day)), null));

        // Opens the story dialog, as the Media module does, on a new story file of the tree; body
        // gets the dialog's work item and the dialog once it is up.
        internal static void InStoryDialog(DataManager dm, string file, Action<WorkItem, Form> body)
        {
            InStoryDialog(dm, NewStory(dm, file), body);
        }

        // A new (empty) story file added to the tree.
        internal static IMedia NewStory(DataManager dm, string file)
        {
            using (var box = new RichTextBox())
                File.WriteAllText(file, box.Rtf);
            return BusinessRules.Media.Add(dm, new List<string> { file }).Single();
        }

        // Opens the story dialog, as the Media module does, on a story of the tree; services adds
        // the root's services besides the tree.
        internal static void InStoryDialog(DataManager dm, IMedia story, Action<WorkItem, Form> body, Action<WorkItem> services = null)
        {
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                services?.Invoke(root);
                var workItem = root.WorkItems.AddNew<ControlledWorkItem<StoryDialogController>>();
                workItem.Controller.Story = story;
                Modal(() => workItem.Run(), dialog =>
                {
                    body(workItem, dialog);
                    dialog.Close();
                });
                workItem.Terminate();
            });
        }

        // Smart story: the biography of Ann (the second child of Tom and Eve, Bob's sister,
        // married to Jim at 25), inserted from the story dialog's options, reads in the editor
        // with each of its items written: her child number, her count of siblings, her age at
        // the marriage, and her sex as its word ("Female").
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

            string text = null;
            InStoryDialog(dm, Path.Combine(_dir, "Ann Lee Story.ftms"), (workItem, dialog) =>
            {
                ((Button)dialog.Controls.Find("btnInsertBiography", true).Single()).PerformClick();
                text = dialog.Controls.Find("richTextBox", true).Single().Text;
            });

            Assert.Contains("Ann Lee was born on 02 Mar 1890", text);
            Assert.Contains(Words.OrdinalWord_2 + string.Format(GlobalStrings.Of, "C".ToKinship()) + "Tom Lee", text);
            Assert.Contains(Words.CardinalWord_1 + string.Format(GlobalStrings.BioSentenceNamely, GlobalStrings.BioSentenceSibling) + "Bob", text);
            Assert.Contains(string.Format(GlobalStrings.BioSentenceWhen, GlobalStrings.BioSentenceShe) + "25, she married Jim Day on 02 Jun 1915.", text);
            Assert.Contains("Ann Lee was recorded as Female.", text);
        }
    }
}
