using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.PublishBookListTests;
using static FTM.Tests.PublishChoiceTests;

namespace FTM.Tests
{
    /// <summary>
    /// A report saved from its view, with the Publish module loaded from its catalog name.
    /// </summary>
    public class PublishSavedReportTests : TreeFileTestBase
    {
        public PublishSavedReportTests() : base("PublishSavedReport") { }

        // An outline ancestor report of Ann with three generations, saved from its view's Save
        // under the name its dialog suggests, is listed under Saved Reports; opened from its row,
        // it is chosen as that saved report and read back (as the details read it before making
        // its view) as Ann's outline ancestor report with three generations. Under Mono the
        // details stop at the report's view, which hosts WPF, with the program's error box.
        [Fact]
        public void ReportSavedFromItsViewIsListedUnderSavedReportsAndReopensAsThatReport()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm);
                WorkItem root = PublishModule(dm, ann);
                var presenter = ModuleWorkItem(root, "DetailsWorkItem").Items.AddNew<OutlineAncestorReportViewPresenter>();
                presenter.ReportOptions = new OutlineAncestorReportOptions { RootPerson = ann, NumGenerations = 3 };
                string name = null;
                ModalDialogs.Modal(() => presenter.SaveReport(null), dialog =>
                {
                    name = dialog.Controls.Find("textBoxChartName", true).Single().Text;
                    ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
                });

                var collection = Collection(root);
                Click(collection.Categories, SavedPublicationsResources.J_SavedReports);
                Assert.Equal(new[] { name }, collection.Rows.Items.Cast<ListViewItem>().Select(i => i.Text));
                Click(collection.Rows, name);
                ModalDialogs.Modal(() => collection.List.CreateChartReport(), box => { });
                var chosen = PublishList(root).SelectedItem;
                Assert.Equal(ChartReportGroup.SavedReports, chosen.Group);
                var report = PersistableReport.Factory(dm.Publications.Get(chosen.Publication.ID).Xml);
                Assert.Equal(3, Assert.IsType<OutlineAncestorReportOptions>(report.ReportOptions).NumGenerations);
                Assert.Equal((int)ann.ID, report.RootPersonId);
            });
        }

        // A family view report of Ann's grandfather Ned with his wife Ida, saved from its view's
        // Save; Ned is then deleted. On the reopened tree, with Ann's father Tom selected, the
        // saved report read back has Tom as its root and shows one of Tom's own families.
        [Fact]
        public void SavedFamilyViewWhoseRootIsGoneReopensWithASpouseOfTheSelectedPerson()
        {
            PersonID tomId = PersonID.None;
            PublicationID saved = default;
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm), tom = ann.GetParents().Single().Primary;
                IPerson ned = tom.GetParents().Single().Primary;
                tomId = tom.ID;
                WorkItem root = PublishModule(dm, ned);
                var presenter = ModuleWorkItem(root, "DetailsWorkItem").Items.AddNew<PublishDetailsEditFamilyViewReportViewPresenter>();
                presenter.ReportOptions.RootPerson = ned;
                presenter.LoadSpouseList();
                ModalDialogs.Modal(() => presenter.SaveReport(null), dialog =>
                    ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick());
                saved = dm.Publications.GetAll().Last().ID;
                dm.People.Delete(ned);
            });

            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(false);
                IPerson tom = dm.People.Get(tomId);
                WorkItem root = PublishModule(dm, tom);
                var presenter = ModuleWorkItem(root, "DetailsWorkItem").Items.AddNew<PublishDetailsEditFamilyViewReportViewPresenter>();
                presenter.LoadSavedReport(dm.Publications.Get(saved).Xml);
                var options = presenter.ReportOptions;
                Assert.Equal(tomId, options.RootPerson.ID);
                Assert.Contains(options.Relationship, options.RelationshipList);
                Assert.Equal(options.Relationship.ID, options.RelationshipID);
            });
        }
    }
}
