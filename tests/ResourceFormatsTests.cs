using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Media.Views;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// Resource strings the code fills (formats and sentence parts), read through the code that
    /// fills them: the new tree's bad birth date message and the story biography's parentage and
    /// sibling sentences.
    /// </summary>
    public class ResourceFormatsTests : MediaTreeTestBase
    {
        public ResourceFormatsTests() : base("ResourceFormatsTests") { }

        // New tree panel: a birth date that can't be read is reported on the status bar with the
        // person's name, the fact and the reason.
        [Fact]
        public void NewTreeBadBirthDateMessageNamesThePersonAndTheReason()
        {
            var presenter = new PlanNewProjectPanelPresenter();
            FtmStatusMessage shown = null;
            presenter.StatusUpdate += (s, e) => shown = e.Data;
            var name = new PersonName("Ann", "Lee", string.Empty);
            // As the create view wires it.
            var dateAuthority = new DateAuthority();
            dateAuthority.ParseFailure += (s, args) => presenter.BirthDateParseError(name, args.Error, null);

            dateAuthority.ParseDate("31 Apr 1890");

            Assert.Equal("Ann Lee's " + GlobalStrings.Birth + " date has an invalid day of the month.", shown.Message);
        }

        // Story, the biography insert panel: the parents and a sibling are written into the
        // summary around the facts to insert.
        [Fact]
        public void BioPanelWritesParentageAndSiblingSentences()
        {
            var dm = Open(true);
            var john = dm.People.Create(new PersonData { Name = new PersonName("John /Lee/"), Sex = Sex.Male });
            var mary = dm.People.Create(new PersonData { Name = new PersonName("Mary /Hart/"), Sex = Sex.Female });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var family = dm.Relationships.Create(new RelationshipData { Primary = john, Secondary = mary });
            family.AddChild(ann);
            family.AddChild(tom);
            var birth = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                Date.CreateInstance(SDNDate.Encode(1890, 3, 2)), null));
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

            // Facts and the other items to insert show as [id]; the words between them are the
            // resources' sentence parts.
            string Show(object part) => part is InsertableDataItem item ? "[" + item.ObjectId + "]" : (string)part;
            var summary = string.Concat(bio.Select(o => Show(o.DataItem))).Split(new[] { "\n\n" }, StringSplitOptions.None)[0];
            string Name(IPerson p) => "[" + p.Facts.GetPreferred(FactTypeID.Name).ID + "]";
            Assert.Equal(Name(ann) + " was born on [" + birth.ID + "] as the [" + ann.ID + "] " + "C".ToKinship() + " of "
                + Name(john) + " and " + Name(mary) + ". She had [" + ann.ID + "] sibling, namely " + Name(tom) + ".", summary);
        }
    }
}
