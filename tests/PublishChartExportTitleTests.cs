using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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

namespace FTM.Tests
{
    /// <summary>
    /// A chart of the Publish list as the button panel's share menu offers it, and the titles of
    /// the charts a book is given, with the Publish module loaded from its catalog name.
    /// </summary>
    [Collection("SyncEngine")]
    public class PublishChartExportTitleTests : TreeFileTestBase
    {
        public PublishChartExportTitleTests() : base("PublishChartExportTitle") { }

        // Tom and Eve, and their daughter Ann.
        private static IPerson TwoGenerations(DataManager dm)
        {
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            IPerson ann = Add("Ann /Lee/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male), eve = Add("Eve /Ray/", Sex.Female);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(ann);
            return tom;
        }

        // The shell's root with the Publish module loaded, its collection and details opened.
        private static WorkItem PublishModule(DataManager dm, IPerson selected)
        {
            var root = ShellRoot("Publish_View", "Publish_ViewCollection", "Publish_ViewDetails", "MediaPrintMediaItemReport");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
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

        private static WorkItem ModuleWorkItem(WorkItem root, string name) =>
            root.WorkItems.FindByType<ControlledWorkItem<FTM.UI.PublishModule.ModuleController>>().Single().WorkItems.Get<WorkItem>(name);

        private static ChartReportTypesList PublishList(WorkItem root) => (ChartReportTypesList)root.State["ChartReportTypeList"];

        // P83: the pedigree chart chosen in the Publish list and made: the share button's menu
        // offers the chart's exports (PDF, one-page PDF, image) and not the report ones (CSV, RTF,
        // HTML), and its image item writes the chart to the PNG the save dialog names.
        [Fact]
        public void ChartChosenOffersTheChartExportsAndItsImageItemWritesThePng()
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
                    ModuleWorkItem(root, "CollectionWorkItem").Items.FindByType<PublishCollectionListCollectionViewPresenter>().Single()
                        .SelectItem(pedigree.Group, pedigree.DisplayableText, null);
                    var editView = ModuleWorkItem(root, "DetailsWorkItem").Items.FindByType<PublishDetailsEditView>().Single();
                    ((PublishDetailsChartOptionsView)editView.Controls.Find("panelEditView", true).Single().Controls[0]).GenerateChart(false);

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

        // P80/P82: a pedigree and a descendant chart of the Publish list added to a book through
        // the book outline's add-item dialog are saved with the title of their own type for the
        // person the book is made for.
        [Fact]
        public void PedigreeAndDescendantChartsAddedToABookCarryTheirOwnTitles()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson tom = TwoGenerations(dm);
                WorkItem root = PublishModule(dm, tom);
                var assistant = (PublicationManagerAssistant)root.State["PublicationManagerAssistant"];
                var book = assistant.Create(new PublicationData { Category = PublicationCategory.Book, Type = "BOOK", Name = "Lee family",
                    Xml = new PersistableBook(new BookProperties { BookTitle = "Lee family" }).GetXml() });
                WorkItem details = ModuleWorkItem(root, "DetailsWorkItem");
                var outline = (PublishDetailsBookOutlineView)details.Items["PublishDetailsBookOutlineView"];
                var presenter = details.Items.FindByType<PublishDetailsBookOutlineViewPresenter>().Single();
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    outline.LoadSavedBook(book);
                    foreach (ChartReportType type in new[] { ChartReportType.AncestorChart_A_Pedigree, ChartReportType.AncestorChart_B_Descendant })
                    {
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
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                }

                var titles = outline.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i =>
                {
                    using (var options = new BaseChartOptions())
                    {
                        options.Set(PersistableChart.Factory(((IPublication)i.Tag).Xml).ChartOptionsXml);
                        return options.ChartTitle;
                    }
                }).ToArray();
                string name = tom.Name.Text;
                Assert.Equal(new[] { GlobalStrings.PedigreeChartFor + " " + name, GlobalStrings.DescendantChartFor + " " + name }, titles);
            });
        }

        // The save dialog's file name box takes the path; its accept button saves.
        private static void SaveAs(Form dialog, string path)
        {
            ControlsOf(dialog).OfType<ComboBox>().Last(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
            dialog.AcceptButton.PerformClick();
        }

        private static IEnumerable<Control> ControlsOf(Control c)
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
