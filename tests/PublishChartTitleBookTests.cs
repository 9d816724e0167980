using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.PublishChartExportTitleTests;
using static FTM.Tests.PublishChoiceTests;

namespace FTM.Tests
{
    /// <summary>
    /// The titles of the charts chosen in the Publish list, and the pages a chart of the list has
    /// in a book, with the Publish module loaded from its catalog name on a tree of two
    /// generations.
    /// </summary>
    public class PublishChartTitleBookTests : TreeFileTestBase
    {
        public PublishChartTitleBookTests() : base("PublishChartTitleBook") { }

        // The chart of the type chosen in the list, its preview painted once as the window shows
        // it (its Paint handler activates the meta chart), then made by the options' Generate.
        private static PublishDetailsPreviewView Made(WorkItem root, ChartReportType type, out PublishDetailsChartOptionsView options)
        {
            options = (PublishDetailsChartOptionsView)Choose(root, PublishList(root).Single(i => i.Type == type));
            var preview = (PublishDetailsPreviewView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsPreviewView"];
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
                new Painter().Paint(preview, new PaintEventArgs(graphics, new Rectangle(0, 0, 1, 1)));
            options.GenerateChart(false);
            return preview;
        }

        private class Painter : Control
        {
            internal void Paint(Control control, PaintEventArgs e) => InvokePaint(control, e);
        }

        // A chart chosen in the Publish list, the first and the next one the same
        // preview shows, gets its title when the preview is shown, and the chart made carries it
        // above the boxes.
        [Fact]
        public void ChartChosenInTheListIsTitledWhenItsPreviewIsShown()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, TwoGenerations(dm));
                Assert.NotNull(Made(root, ChartReportType.AncestorChart_M_FanChart, out _).Presenter.ChartOptions.ChartTitle);
                PublishDetailsPreviewView preview = Made(root, ChartReportType.AncestorChart_B_Descendant, out _);

                Assert.StartsWith(GlobalStrings.DescendantChartFor + " ", preview.Presenter.ChartOptions.ChartTitle);
                Assert.True(preview.MetaChart.Gadgets.ToList().OfType<ChartTitleView>().Single().Bounds.Width > 0);
            });
        }

        // The options' title reset names the chart's person as the chart's boxes
        // name him, without the slashes his surname is stored in.
        [Fact]
        public void TitleResetNamesThePersonWithoutTheSurnameSlashes()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, TwoGenerations(dm));
                using (var window = new Form())
                {
                    window.Controls.Add((Control)root.Workspaces["MainWorkspace"]);
                    window.Show();
                    PublishDetailsPreviewView preview = Made(root, ChartReportType.AncestorChart_B_Descendant, out var options);
                    preview.Presenter.ChartOptions.ChartTitle = "Lee family";

                    ((Button)options.Controls.Find("buttonResetChartTitle", true).Single()).PerformClick();
                    Assert.Equal(GlobalStrings.DescendantChartFor + " Tom Lee", preview.Presenter.ChartOptions.ChartTitle);
                }
            });
        }

        // The fan chart of the Publish list added to a book (the book outline's
        // add-item dialog) has the pages the same chart has in the list: one page for its three
        // people, showing the chart from where the list's page shows it.
        [Fact]
        public void ChartAddedToABookHasThePagesOfTheSameChartInTheList()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, TwoGenerations(dm));
                PublishDetailsPreviewView preview = Made(root, ChartReportType.AncestorChart_M_FanChart, out _);
                var inList = preview.Pages.Select(p => p.MiddleViewOrigin).ToArray();

                IPublication book = BookOfCharts(dm, root, ChartReportType.AncestorChart_M_FanChart);
                var saved = new PersistableBook(new BookProperties());
                saved.Set(dm.Publications.Get(book.ID).Xml);
                var pages = new PageRecorder();
                new BookBuilder(saved, saved.BookProperties, dm).PaginateBook(pages, null, CancellationToken.None);

                Assert.Single(inList);
                Assert.Equal(inList, pages.Origins);
            });
        }
    }
}
