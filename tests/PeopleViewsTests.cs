using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Sort;
using FTM.People.Collection;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The people views of FTM.UI.Common (people filter, mini navigator, people button panel), over a
    /// tree file made in the test.
    /// </summary>
    public class PeopleViewsTests : TreeFileTestBase
    {
        public PeopleViewsTests() : base("PeopleViews") { }

        private static IPerson Add(DataManager dm, string name, Sex sex) =>
            dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });

        // The people filter's "Filter in" as PeopleFilterDialog calls it: the filter dialog
        // opens on the vital facts, Sex equal to Female is chosen, and OK gives the women only.
        [Fact]
        public void PeopleFilterKeepsTheWomenOnly()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female), tom = Add(dm, "Tom /Lee/", Sex.Male), eve = Add(dm, "Eve /Ray/", Sex.Female);
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var presenter = root.Items.AddNew<PeopleFilterDialogPresenter>();
            var people = ((FtmPersonManager)dm.People).GetSortedBySortOrder(FtmPersonSortOrder.FamilyName, FtmPersonSortOrder.GivenName, PersonFormatInfo.Default).Result;
            bool shown = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<PeopleFilterInOutDialog>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                shown = true;
                Control Find(string name) => dialog.Controls.Find(name, true).Single();
                var types = (ComboBox)Find("cbxFactTypes");
                types.SelectedIndex = types.Items.IndexOf(dm.FactTypes.Get(FactTypeID.Sex).ToString());
                var sex = (ComboBox)Find("cbxSex");
                sex.SelectedIndex = sex.Items.IndexOf(SexFormatInfo.Format(Sex.Female));
                ((Button)Find("btnOK")).PerformClick();
            };
            timer.Start();
            var women = presenter.FilterInOut(true, people);
            timer.Dispose();

            Assert.True(shown);
            Assert.Equal(new[] { (int)ann.ID, (int)eve.ID }.OrderBy(i => i), women.Select(id => (int)id).OrderBy(i => i));
        }

        // The mini navigator follows the selected person, and a click on the father's box moves the
        // focus to him, with his wife as spouse and the child he came from.
        [Fact]
        public void MiniNavigatorMovesToTheFather()
        {
            var dm = Open(true);
            IPerson tom = Add(dm, "Tom /Lee/", Sex.Male), eve = Add(dm, "Eve /Ray/", Sex.Female), sam = Add(dm, "Sam /Lee/", Sex.Male);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(sam);
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.State["SelectedPerson"] = sam;
            root.Activate();
            using (var view = root.SmartParts.AddNew<PeopleMiniNavView>())
            {
                view.CreateControl();
                root.EventTopics["PersonSelected"].Fire(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(sam, false)), root, PublicationScope.Global);
                var nodes = view.Controls.OfType<MiniNavSplitButton>().ToList();
                Assert.Same(sam, nodes.Single(n => n.Selected).Tag);

                nodes.Single(n => tom.Equals(n.Tag)).PerformClick();

                var focus = nodes.Single(n => n.Selected);
                Assert.Equal(tom.ID, ((IPerson)focus.Tag).ID);
                Assert.Contains("Tom", focus.Text);
                Assert.Contains(nodes, n => eve.Equals(n.Tag));
                Assert.Contains(nodes, n => sam.Equals(n.Tag));
            }
        }

        // The mini navigator's spouse swap, done twice, goes to the wife and back to the husband
        // within their union.
        [Fact]
        public void SwappingSpouseTwiceComesBackWithinTheUnion()
        {
            var dm = Open(true);
            IPerson tom = Add(dm, "Tom /Lee/", Sex.Male), eve = Add(dm, "Eve /Ray/", Sex.Female);
            IRelationship union = dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve });

            FamilyInfo wife = new FamilyInfo { FocusPerson = tom, Union = union }.SwapSpouse();

            Assert.Equal(eve.ID, wife.FocusPerson.ID);
            Assert.Same(union, wife.Union);
            Assert.Equal(tom.ID, wife.SwapSpouse().FocusPerson.ID);
        }

        // The people button panel's colour coding of the selected person is kept in the tree and
        // read back as that person's colour.
        [Fact]
        public void ButtonPanelColoursTheSelectedPerson()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female);
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.State[SearchCriterion.SELECTED_PERSON] = ann;
            // Colour changes are undoable commands, run by the command manager the program sets up.
            FTM.Shared.Commands.CommandManager.Current = new FTM.Shared.Commands.CommandManager();
            var presenter = root.Items.AddNew<PeopleButtonPanelPresenter>();

            presenter.SetCurrentPersonColor(SingleColors.Green);

            presenter.GetSelectedPersonColors(out var person, out var ancestors, out var quad, out var descendants);
            Assert.Equal(SingleColors.Green, person);
            Assert.Equal(SingleColors.Undefined, descendants);
            Assert.True(presenter.IsAnyColorGroup());
        }
    }
}
