using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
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

namespace FTM.Tests
{
    /// <summary>
    /// The Publish list's charts, reports and book items chosen as the list view chooses them
    /// (the collection presenter's SelectItem), with the Publish module loaded from its catalog
    /// name on a tree of two generations.
    /// </summary>
    public class PublishChoiceTests : TreeFileTestBase
    {
        public PublishChoiceTests() : base("PublishChoice") { }

        // Tom and Eve, and their daughter Ann.
        internal static IPerson TwoGenerations(DataManager dm)
        {
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            IPerson ann = Add("Ann /Lee/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male), eve = Add("Eve /Ray/", Sex.Female);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(ann);
            return tom;
        }

        // The shell's root with the Publish module loaded, its collection and details opened (with
        // the shell's sync service where the share menu is used).
        internal static WorkItem PublishModule(DataManager dm, IPerson selected, bool sync = false)
        {
            var root = ShellRoot("Publish_View", "Publish_ViewCollection", "Publish_ViewDetails", "MediaPrintMediaItemReport");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            if (sync)
                root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
            root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
            root.UIExtensionSites.RegisterSite("MainToolbar", new ToolStrip());
            root.UIExtensionSites.RegisterSite("ViewMenu", new ToolStripMenuItem());
            root.State["SelectedPerson"] = selected;
            root.State["BookMode"] = false;
            new ModuleLoaderService().Load(root, new ModuleInfo("FTM.UI.PublishModule.dll"));
            root.Commands["Publish_View"].Execute();
            root.Commands["Publish_ViewDetails"].Execute();
            return root;
        }

        internal static WorkItem ModuleWorkItem(WorkItem root, string name) =>
            root.WorkItems.FindByType<ControlledWorkItem<FTM.UI.PublishModule.ModuleController>>().Single().WorkItems.Get<WorkItem>(name);

        // Chooses the list's entry as the list view does (a saved one with its publication), and
        // gives the options pane's editor.
        internal static Control Choose(WorkItem root, ChartReportTypeInfo info)
        {
            var presenter = ModuleWorkItem(root, "CollectionWorkItem").Items.FindByType<PublishCollectionListCollectionViewPresenter>().Single();
            presenter.SelectItem(info.Group, info.DisplayableText, info.Publication);
            var editView = ModuleWorkItem(root, "DetailsWorkItem").Items.FindByType<PublishDetailsEditView>().Single();
            return editView.Controls.Find("panelEditView", true).Single().Controls.Cast<Control>().SingleOrDefault();
        }

        internal static ChartReportTypesList PublishList(WorkItem root) => (ChartReportTypesList)root.State["ChartReportTypeList"];

        // Every chart of the Publish list reaches its options panel (the relationship chart
        // its report view), and the options' Generate makes the chosen chart of the selected
        // person in the preview.
        [Fact]
        public void EachChartChosenReachesItsOptionsAndGenerateMakesItsPreview()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson tom = TwoGenerations(dm);
                WorkItem root = PublishModule(dm, tom);
                var charts = PublishList(root).GetChartReportGroupMembers(ChartReportGroup.Charts);
                Assert.Equal(12, charts.Count);
                foreach (var chart in charts)
                {
                    Control editor = Choose(root, chart);
                    if (chart.Type == ChartReportType.AncestorChart_F_Relationship)
                    {
                        Assert.IsType<PublishDetailsEditRelationshipChartView>(editor);
                        continue;
                    }
                    var options = Assert.IsType<PublishDetailsChartOptionsView>(editor);
                    options.GenerateChart(false);
                    var preview = (PublishDetailsPreviewView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsPreviewView"];
                    Assert.True(preview.GadgetsAreLoaded, chart.DisplayableText);
                    Assert.Same(tom, preview.Presenter.ChartOptions.RootPerson);
                    Assert.Contains(preview.MetaChart.FindAllPersonViews(), v => v.Person == tom);
                    Assert.NotEmpty(preview.Pages);
                }
            });
        }

        // Every report of the Publish list reaches the options its report views start from
        // (the preferred-settings lookup by the name the list's entry stands for, fresh options
        // for the book pages that keep none), each holding that same name, which the saved
        // report, its preferred settings and its wrapper are chosen by. (The report views and the
        // WPF wrappers can't load under Mono.) The register's text is made with its default
        // options, the root and his daughter numbered in their generations.
        [Fact]
        public void EachReportChosenReachesItsOptionsAndTheRegisterItsText()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson tom = TwoGenerations(dm);
                WorkItem root = PublishModule(dm, tom);
                var groups = new[] { ChartReportGroup.Genealogy, ChartReportGroup.Person, ChartReportGroup.Relationship, ChartReportGroup.Place,
                    ChartReportGroup.Media, ChartReportGroup.Source, ChartReportGroup.Other };
                var reports = groups.SelectMany(g => PublishList(root).GetChartReportGroupMembers(g)).ToList();
                Assert.Equal(33, reports.Count);
                Assert.All(reports, report => Assert.NotEmpty(report.DisplayableText));
                foreach (var report in reports)
                {
                    ChartReportType type = ChartReportTypeInfo.MapReportOptionsType(report.Type);
                    BaseReportOptions options = ReportUtils.RetrievePreferredOptionsForReportType(type, dm) ?? BaseReportOptions.GenerateReportOptions(type);
                    Assert.True(options != null, report.DisplayableText);
                    Assert.Equal(type, options.ChartReportType);
                }

                var register = (DescendantReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(
                    ChartReportTypeInfo.MapReportOptionsType(ChartReportType.Register), dm);
                register.RootPerson = tom;
                var text = new FTM.UI.PublishModule.Models.Reports.DescendantReportDataProvider(register, dm);
                text.GenerateData();
                Assert.Equal(new[] { 1, 2 }, text.ReportDataByGeneration.Keys.ToArray());
                Assert.Contains("Tom", text.ReportDataByGeneration[1].Single().Bio);
            });
        }

        // A chart chosen and made in the Publish details is exported through the details'
        // export buttons to a PDF file and to a picture, each saved where the save dialog says.
        [Fact]
        public void ChartChosenIsExportedToPdfAndImage()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson tom = TwoGenerations(dm);
                WorkItem root = PublishModule(dm, tom);
                using (var window = new Form())
                {
                    window.Controls.Add((Control)root.Workspaces["MainWorkspace"]);
                    window.Show();
                    var pedigree = PublishList(root).GetChartReportGroupMembers(ChartReportGroup.Charts).Single(i => i.Type == ChartReportType.AncestorChart_A_Pedigree);
                    ((PublishDetailsChartOptionsView)Choose(root, pedigree)).GenerateChart(false);
                    var buttons = ModuleWorkItem(root, "DetailsWorkItem").Items.FindByType<PublishButtonPanelPresenter>().Single();

                    string pdf = Path.Combine(_dir, "pedigree.pdf"), png = Path.Combine(_dir, "pedigree.png");
                    // The tree's settings (the submitter printed on the chart) as the open tree gives them.
                    ProjectSettingsProvider.DataProvider = dm.NextDB;
                    try
                    {
                        ModalDialogs.Modal(() => buttons.OnPublish_ExportChartToOnePagePDF(EventArgs.Empty), dialog => SaveAs(dialog, pdf));
                        ModalDialogs.Modal(() => buttons.OnPublish_ExportChartImage(EventArgs.Empty), dialog => SaveAs(dialog, png));
                    }
                    finally
                    {
                        ProjectSettingsProvider.DataProvider = null;
                    }

                    Assert.StartsWith("%PDF", File.ReadAllText(pdf));
                    using (var image = new System.Drawing.Bitmap(png))
                        Assert.True(image.Width > 0);
                }
            });
        }

        // A book is built in the details' book outline from the Publish list's register,
        // family group sheet and kinship report (the outline's add-item dialog), saved with them,
        // and on the reopened tree the outline lists the three reports, each read back as its
        // report rooted at the person the book was made for.
        [Fact]
        public void BookWithARegisterFamilyGroupSheetAndKinshipReportIsBuiltSavedAndReopened()
        {
            var chosen = new[] { ChartReportType.Register, ChartReportType.FamilyGroupSheet, ChartReportType.RelationshipReport_B_Kinship };
            int bookId = 0;
            IPerson tom = null;
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                tom = TwoGenerations(dm);
                bookId = PublishChartExportTitleTests.BookOfCharts(dm, PublishModule(dm, tom), chosen).ID;
            });

            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(false);
                WorkItem root = PublishModule(dm, dm.People.Get(tom.ID));
                var outline = (PublishDetailsBookOutlineView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsBookOutlineView"];
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    outline.LoadSavedBook(dm.Publications.Get(bookId));
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                }
                var reports = outline.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                    .Select(i => PersistableReport.Factory(((IPublication)i.Tag).Xml)).ToList();
                Assert.Equal(new[] { typeof(DescendantReportOptions), typeof(FamilyGroupSheetReportOptions), typeof(KinshipReportOptions) },
                    reports.Select(r => r.ReportOptions.GetType()).ToArray());
                Assert.All(reports, r => Assert.Equal((int)tom.ID, r.RootPersonId));
            });
        }

        // The save dialog's file name box takes the path; its accept button saves.
        internal static void SaveAs(Form dialog, string path)
        {
            ControlsOf(dialog).OfType<ComboBox>().Last(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
            dialog.AcceptButton.PerformClick();
        }

        internal static IEnumerable<Control> ControlsOf(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control inner in ControlsOf(child))
                    yield return inner;
            }
        }
    }
}
