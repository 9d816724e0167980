using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Media.Views;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The story's person-biography insert panel (003 InsertPersonBioPanel), over a tree file the
    /// test makes: the biography's sentences are built from the person's facts.
    /// </summary>
    public class StoryBiographyTests : MediaTreeTestBase
    {
        public StoryBiographyTests() : base("StoryBiographyTests") { }

        // Story, the biography insert panel: the person's birth reads as a sentence whose
        // name and date are the name and birth facts to insert.
        [Fact]
        public void BioPanelWritesThePersonsBirthSentenceFromHerFacts()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                Date.CreateInstance(SDNDate.Encode(1890, 3, 2)), null));
            // The birth's sentence as the user writes it in Manage Facts.
            birth.Type.SentenceFormat = "{person} was born {onDate} {inPlace}.";
            FormattableDataObject[] bio = null;

            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                using (var form = new Form())
                {
                    var panel = root.WorkItems.AddNew<WorkItem>().Items.AddNew<InsertPersonBioPanel>();
                    form.Controls.Add(panel);
                    form.Show();
                    panel.Update(ann);
                    bio = (FormattableDataObject[])panel.ItemToInsert;
                }
            });

            string Show(object part) => part is InsertableDataItem item ? "[" + item.ObjectId + " " + item.FormatString + "]" : (string)part;
            // The summary comes first; the life story follows after a blank line.
            var summary = string.Concat(bio.Select(o => Show(o.DataItem))).Split(new[] { "\n\n" }, StringSplitOptions.None)[0];
            var name = ann.Facts.GetPreferred(FactTypeID.Name);
            Assert.Equal("[" + name.ID + " G] was born on [" + birth.ID + " d].", summary);
        }

        // Manage facts > Add: the custom fact dialog's example reads the typed sentence for John Doe.
        [Fact]
        public void CustomFactDialogShowsTheSentenceForTheExamplePerson()
        {
            string example;
            using (var dialog = new FTM.UI.Common.CustomFactDialog(Open(true), null))
            {
                dialog.Show();
                dialog.Controls.Find("txtLabel", true).Single().Text = "Apprenticeship";
                dialog.Controls.Find("textBoxInput", true).Single().Text = "{person} was apprenticed";
                example = dialog.Controls.Find("labelExampleOutput", true).Single().Text;
            }

            Assert.Equal("John Doe was apprenticed", example);
        }
    }
}
