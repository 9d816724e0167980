using System.Linq;
using System.Windows.Forms;
using FTM.People;
using FTM.Shared.Commands;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// A fact type's name (054's FactLabel_ resources, read by FactTypeData) as a fact
    /// list shows it.
    /// </summary>
    public class FactLabelsTests : TreeFileTestBase
    {
        public FactLabelsTests() : base("FactLabels") { }

        // The Person page's fact list (EventGrid), reached by Edit person with the People module loaded
        // from its catalog line, names a birth fact by the name the tree seed gives BIRT.
        [Fact]
        public void PersonPageFactListNamesABirthByTheSeedsName()
        {
            var dm = Open(true);
            IPerson ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            IFact birth = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, null));
            var root = ShellRoot("People_View", "EditPerson");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            var main = new DeckWorkspace();
            root.Workspaces.Add(main, "MainWorkspace");
            root.State[FTM.Shared.SearchCriterion.SELECTED_PERSON] = ann;
            new ModuleLoaderService().Load(root, new ModuleInfo("FTM.UI.Common.dll"));
            // The first People command stops at the button panel's WPF popup under Mono.
            Xunit.Record.Exception(() => root.Commands["People_View"].Execute());

            ((MyCommand)root.Commands["EditPerson"]).Execute(new FTM.Shared.EventArgs<IPerson>(ann));

            var view = Assert.IsType<PeopleView>(main.ActiveSmartPart);
            var tabs = view.Controls.OfType<TabControl>().Single();
            var facts = (ListView)tabs.SelectedTab.Controls.OfType<EventGrid>().Single().Controls.Find("listEventGrid", true).Single();
            var row = facts.Items.Cast<ListViewItem>().Single(i => i.Tag is IFact fact && fact.ID.Equals(birth.ID));
            Assert.Equal("Birth", row.Text);
            root.Dispose();
        }
    }
}
