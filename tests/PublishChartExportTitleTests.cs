using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.PublishChoiceTests;

namespace FTM.Tests
{
    /// <summary>
    /// A chart of the Publish list as the button panel's share menu offers it, and the titles of
    /// the charts a book is given and the pages its builder makes of them, with the Publish
    /// module loaded from its catalog name.
    /// </summary>
    [Collection("SyncEngine")]
    public class PublishChartExportTitleTests : TreeFileTestBase
    {
        public PublishChartExportTitleTests() : base("PublishChartExportTitle") { }

        // The pedigree chart chosen in the Publish list and made: the share button's menu
        // offers the chart's exports (PDF, one-page PDF, image) and not the report ones (CSV, RTF,
        // HTML), and its image item writes the chart to the PNG the save dialog names.
        [Fact]
        public void ChartChosenOffersTheChartExportsAndItsImageItemWritesThePng()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson tom = TwoGenerations(dm);
                WorkItem root = PublishModule(dm, tom, true);
                using (var window = new Form())
                {
                    window.Controls.Add((Control)root.Workspaces["MainWorkspace"]);
                    window.Show();
                    var pedigree = PublishList(root).GetChartReportGroupMembers(ChartReportGroup.Charts).Single(i => i.Type == ChartReportType.AncestorChart_A_Pedigree);
                    ((PublishDetailsChartOptionsView)Choose(root, pedigree)).GenerateChart(false);

                    var panel = (PublishButtonPanel)ModuleWorkItem(root, "DetailsWorkItem").Items.FindByType<PublishButtonPanelPresenter>().Single().View;
                    panel._PublishButtonPanel.buttonShare.PerformClick();
                    ContextMenuStrip menu = panel._PublishButtonPanel.buttonShare.ContextMenuStrip;
                    Func<string, ToolStripItem> item = name => menu.Items.Find(name, false).Single();
                    var offered = new[] { "exportToPDFToolStripMenuItem", "exportToOnePagePDFToolStripMenuItem", "exportToJPGToolStripMenuItem",
                        "exportToCSVToolStripMenuItem", "exportToRTFToolStripMenuItem", "exportToHTMLToolStripMenuItem" }.Where(n => item(n).Available).ToArray();
                    Assert.Equal(new[] { "exportToPDFToolStripMenuItem", "exportToOnePagePDFToolStripMenuItem", "exportToJPGToolStripMenuItem" }, offered);

                    string png = Path.Combine(_dir, "pedigree.png");
                    ProjectSettingsProvider.DataProvider = dm.NextDB;
                    try
                    {
                        ModalDialogs.Modal(() => item("exportToJPGToolStripMenuItem").PerformClick(), dialog => SaveAs(dialog, png));
                    }
                    finally
                    {
                        ProjectSettingsProvider.DataProvider = null;
                        menu.Close();
                    }
                    using (var image = new System.Drawing.Bitmap(png))
                        Assert.True(image.Width > 0);
                }
            });
        }

        // A pedigree and a descendant chart of the Publish list added to a book through
        // the book outline's add-item dialog are saved with the title of their own type for the
        // person the book is made for, and reach the book's pages with it.
        [Fact]
        public void PedigreeAndDescendantChartsAddedToABookCarryTheirOwnTitles()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson tom = TwoGenerations(dm);
                WorkItem root = PublishModule(dm, tom);
                IPublication book = BookOfCharts(dm, root, ChartReportType.AncestorChart_A_Pedigree, ChartReportType.AncestorChart_B_Descendant);
                var outline = (PublishDetailsBookOutlineView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsBookOutlineView"];

                var titles = outline.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i =>
                {
                    using (var options = new BaseChartOptions())
                    {
                        options.Set(PersistableChart.Factory(((IPublication)i.Tag).Xml).ChartOptionsXml);
                        return options.ChartTitle;
                    }
                }).ToArray();
                string name = "Tom Lee";
                Assert.Equal(new[] { GlobalStrings.PedigreeChartFor + " " + name, GlobalStrings.DescendantChartFor + " " + name }, titles);

                // The saved book as its outputs (PDF, DOCX, print) read it: the book builder hands
                // on each chart's pages with its title.
                var saved = new PersistableBook(new BookProperties());
                saved.Set(dm.Publications.Get(book.ID).Xml);
                var pages = new PageRecorder();
                new BookBuilder(saved, saved.BookProperties, dm).PaginateBook(pages, null, CancellationToken.None);
                Assert.Equal(titles, pages.ChartTitles.Distinct());
            });
        }

        // The items of a book set to start on an odd page start on one: page 1 for the first,
        // and after the one page of the first chart a blank page 2, so the second starts on page 3.
        [Fact]
        public void BookItemsSetToStartOnAnOddPageStartOnOne()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, TwoGenerations(dm));
                IPublication book = BookOfCharts(dm, root, ChartReportType.AncestorChart_A_Pedigree, ChartReportType.AncestorChart_B_Descendant);
                var saved = new PersistableBook(new BookProperties());
                saved.Set(dm.Publications.Get(book.ID).Xml);
                foreach (BookItemProperties item in saved.SavedItems.Values)
                    item.ItemStartsOnOddPage = true;
                var pages = new PageKinds();
                new BookBuilder(saved, saved.BookProperties, dm).PaginateBook(pages, null, CancellationToken.None);

                var pedigree = pages.Kinds.IndexOf(GlobalStrings.PedigreeChartFor + " Tom Lee") + 1;
                var descendant = pages.Kinds.IndexOf(GlobalStrings.DescendantChartFor + " Tom Lee") + 1;
                Assert.Equal(new[] { 1, 3 }, new[] { pedigree, descendant });
                Assert.Equal("blank", pages.Kinds[1]);
            });
        }

        // Each page the book builder hands on: "blank" for a blank page, else its chart's title.
        private class PageKinds : IBookBuilderCallbacks
        {
            internal readonly List<string> Kinds = new List<string>();
            public void DocumentRenderWillStart() { }
            public void DocumentRenderDidFinish(bool res) { }
            public void ReportPaginationWillStart(bool isChart) { }
            public void DocumentRenderProgressUpdated(double p) { }
            public void AddEmptyPage(System.Windows.Size pageSize, BookHeaderFooterReportInfo extras, CancellationToken token) { Kinds.Add("blank"); }
            public void AddPageFromPaginator(FTM.Reports.ReportPaginator paginator, int pageIdx, CancellationToken token) { Kinds.Add("report"); }
            public void AddPageFromChart(Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit, CancellationToken token) { Kinds.Add(page.ChartOptions.ChartTitle); }
            public void AddPageFromDevExReport(DevExpress.XtraPrinting.Page page, DevExpress.XtraReports.UI.XtraReport report, CancellationToken token) { Kinds.Add("report"); }
        }

        // A saved book opened in the details' book outline, with the Publish list's charts of the
        // types added through the outline's add-item dialog.
        internal static IPublication BookOfCharts(DataManager dm, WorkItem root, params ChartReportType[] types)
        {
            var assistant = (PublicationManagerAssistant)root.State["PublicationManagerAssistant"];
            var book = assistant.Create(new PublicationData { Category = PublicationCategory.Book, Type = "BOOK", Name = "Lee family",
                Xml = new PersistableBook(new BookProperties { BookTitle = "Lee family" }).GetXml() });
            WorkItem details = ModuleWorkItem(root, "DetailsWorkItem");
            var outline = (PublishDetailsBookOutlineView)details.Items["PublishDetailsBookOutlineView"];
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                outline.LoadSavedBook(book);
                foreach (ChartReportType type in types)
                    AddToBook(root, type);
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }
            return book;
        }

        // The Publish list's item of the type added to the book the outline has loaded, through
        // the outline's add-item dialog.
        internal static void AddToBook(WorkItem root, ChartReportType type)
        {
            var presenter = ModuleWorkItem(root, "DetailsWorkItem").Items.FindByType<PublishDetailsBookOutlineViewPresenter>().Single();
            var chart = PublishList(root).Single(i => i.Type == type);
            ModalDialogs.Modal(() => presenter.LaunchAddBookItems(), dialog =>
            {
                var groups = (ListView)dialog.Controls.Find("listView1", true).Single();
                groups.Items.Cast<ListViewItem>().Single(i => i.Text == ChartReportTypeInfo.MapDisplayableGroup(chart.Group)).Selected = true;
                var items = (ListView)dialog.Controls.Find("listView2", true).Single();
                items.Items.Cast<ListViewItem>().Single(i => i.Text == chart.DisplayableText).Selected = true;
                ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
            });
        }

        // Takes the pages the book builder hands on, as an export's page sink does (theirs need WPF).
        internal class PageRecorder : IBookBuilderCallbacks
        {
            internal readonly List<string> ChartTitles = new List<string>();
            // Where each page's part of its chart starts.
            internal readonly List<PointF> Origins = new List<PointF>();
            public void DocumentRenderWillStart() { }
            public void DocumentRenderDidFinish(bool res) { }
            public void ReportPaginationWillStart(bool isChart) { }
            public void DocumentRenderProgressUpdated(double p) { }
            public void AddEmptyPage(System.Windows.Size pageSize, BookHeaderFooterReportInfo extras, CancellationToken token) { }
            public void AddPageFromPaginator(FTM.Reports.ReportPaginator paginator, int pageIdx, CancellationToken token) { }
            public void AddPageFromChart(Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit, CancellationToken token) { ChartTitles.Add(page.ChartOptions.ChartTitle); Origins.Add(page.MiddleViewOrigin); }
            public void AddPageFromDevExReport(DevExpress.XtraPrinting.Page page, DevExpress.XtraReports.UI.XtraReport report, CancellationToken token) { }
        }
    }
}
