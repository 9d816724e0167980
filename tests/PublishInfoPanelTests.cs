using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.UI.Common;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using Microsoft.Practices.CompositeUI;
using Xunit;
using static FTM.Tests.PublishChoiceTests;

namespace FTM.Tests
{
    /// <summary>
    /// The Publish list's info panel as the list's selection fills it, with the Publish module
    /// loaded from its catalog name.
    /// </summary>
    public class PublishInfoPanelTests : TreeFileTestBase
    {
        public PublishInfoPanelTests() : base("PublishInfoPanel") { }

        // The pedigree chart and then the kinship report chosen in the list (the list's
        // selection and its event, as the list presenter sends them; the report's options views
        // are WPF and can't load under Mono): the info panel shows each one's caption and
        // description, not the previous row's.
        [Fact]
        public void ChartAndReportChosenShowTheirCaptionAndDescription()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, TwoGenerations(dm));
                WorkItem collection = ModuleWorkItem(root, "CollectionWorkItem");
                var list = collection.Items.FindByType<PublishCollectionListCollectionViewPresenter>().Single();
                var presenter = collection.Items.FindByType<PublishCollectionInfoViewPresenter>().Single();
                var info = collection.Items.FindByType<PublishCollectionInfoView>().Single();
                var caption = (CaptionPanel)info.Controls.Find("captionPanel1", true).Single();
                var description = info.Controls.Find("labelDescription", true).Single();

                var pedigree = PublishList(root).GetChartReportGroupMembers(ChartReportGroup.Charts).Single(i => i.Type == ChartReportType.AncestorChart_A_Pedigree);
                PublishList(root).Select(pedigree);
                presenter.OnPublish_Chart_Report_Selected(list, null);
                Assert.Equal(pedigree.DisplayableText, caption.CaptionText);
                Assert.Equal(ChartTypeDescriptions.Chart_Pedigree, description.Text);

                var kinship = PublishList(root).GetChartReportGroupMembers(ChartReportGroup.Relationship).Single(i => i.Type == ChartReportType.RelationshipReport_B_Kinship);
                PublishList(root).Select(kinship);
                presenter.OnPublish_Chart_Report_Selected(list, null);
                Assert.Equal(kinship.DisplayableText, caption.CaptionText);
                Assert.Equal(ChartTypeDescriptions.RelationshipReport_Kinship, description.Text);
            });
        }
    }
}
