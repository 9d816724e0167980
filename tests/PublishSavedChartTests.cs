using System;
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
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.PublishChoiceTests;

namespace FTM.Tests
{
    /// <summary>
    /// Saved charts chosen again in the Publish list, with the Publish module loaded from
    /// its catalog name.
    /// </summary>
    public class PublishSavedChartTests : TreeFileTestBase
    {
        public PublishSavedChartTests() : base("PublishSavedChart") { }

        // A pedigree of Ann's father and a descendant chart of her grandfather are saved as a book's
        // charts (the book outline's add-item dialog, each while its root is the selected person),
        // opened from the outline and made with three generations (the outline keeps the chart as
        // made); on the reopened tree, with Ann selected, each chosen from the Publish list's saved
        // charts (after another entry) opens in the chart options with its own type, root and
        // generations.
        [Fact]
        public void SavedPedigreeAndDescendantChartsReopenWithTheirTypeRootAndSettings()
        {
            var charts = new[] { ChartReportType.AncestorChart_A_Pedigree, ChartReportType.AncestorChart_B_Descendant };
            var saved = new PublicationID[2];
            var roots = new PersonID[2];
            PersonID annId = PersonID.None;
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm), tom = ann.GetParents().Single().Primary;
                IPerson[] rootOf = { tom, tom.GetParents().Single().Primary };
                annId = ann.ID;
                WorkItem root = PublishModule(dm, ann);
                WorkItem details = ModuleWorkItem(root, "DetailsWorkItem");
                var assistant = (PublicationManagerAssistant)root.State["PublicationManagerAssistant"];
                var book = assistant.Create(new PublicationData { Category = PublicationCategory.Book, Type = "BOOK", Name = "Lee family",
                    Xml = new PersistableBook(new BookProperties { BookTitle = "Lee family" }).GetXml() });
                var outline = details.Items.FindByType<PublishDetailsBookOutlineViewPresenter>().Single();
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    // The saved book opened from the Publish list.
                    root.EventTopics["LoadSavedBook"].Fire(null, new EventArgs<IPublication>(book), null, PublicationScope.Global);
                    for (int i = 0; i < charts.Length; i++)
                    {
                        root.State["SelectedPerson"] = rootOf[i];
                        PublishChartExportTitleTests.AddToBook(root, charts[i]);
                        // The chart chosen in the outline (its list's selection), made anew.
                        IPublication added = dm.Publications.GetAll().Last();
                        outline.SelectItem(added);
                        ((PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"]).Presenter.ChartOptions.Generations = 3;
                        PublishChartJobTests.Generate(details, ChartStateLevel.NoChange);
                        saved[i] = added.ID;
                        roots[i] = rootOf[i].ID;
                    }
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                }
            });

            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(false);
                WorkItem root = PublishModule(dm, dm.People.Get(annId));
                PublishList(root).LoadListModelWithAllSavedItems();
                var expectedTypes = new[] { ChartReportType.StandardPedigree, ChartReportType.DescendantChart };
                for (int i = 0; i < charts.Length; i++)
                {
                    // Chosen after another entry (the relationship chart: a report view edits it).
                    Choose(root, PublishList(root).Single(c => c.Type == ChartReportType.AncestorChart_F_Relationship));
                    var chart = PublishList(root).Single(c => c.Publication != null && c.Publication.ID == saved[i]);
                    Assert.IsType<PublishDetailsChartOptionsView>(Choose(root, chart));
                    var options = ((PublishDetailsPreviewView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsPreviewView"]).Presenter.ChartOptions;
                    Assert.Equal(expectedTypes[i], options.ChartReportType);
                    Assert.Equal(roots[i], options.RootPerson.ID);
                    Assert.Equal(3, options.Generations);
                }
            });
        }

        // A pedigree of Ann's father, chosen in the Publish list while he is the selected person,
        // is saved with the chart options' Save button under the name its save dialog suggests; on
        // the reopened tree, with Ann selected, a click on the list's "Saved Charts" category lists
        // it, and a click on its row opens it as his pedigree.
        [Fact]
        public void ChartSavedWithTheOptionsSaveButtonIsListedAndOpensFromTheSavedChartsCategory()
        {
            PersonID annId = PersonID.None, tomId = PersonID.None;
            string name = null;
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm), tom = ann.GetParents().Single().Primary;
                annId = ann.ID;
                tomId = tom.ID;
                WorkItem root = PublishModule(dm, tom);
                var options = (PublishDetailsChartOptionsView)Choose(root, PublishList(root).Single(c => c.Type == ChartReportType.AncestorChart_A_Pedigree));
                options.GenerateChart(false);
                var save = ControlsOf(options).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == "toolStripButtonSaveChart");
                ModalDialogs.Modal(() => save.PerformClick(), dialog =>
                {
                    name = dialog.Controls.Find("textBoxChartName", true).Single().Text;
                    ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
                });
            });

            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(false);
                WorkItem root = PublishModule(dm, dm.People.Get(annId));
                root.Commands["Publish_ViewCollection"].Execute();
                var views = ModuleWorkItem(root, "CollectionWorkItem").Items;
                // The list views as shown (their handles made; the list isn't painted here).
                var categories = (ListView)views.FindByType<PublishCollectionListView>().Single().Controls.Find("listView1", true).Single();
                var list = views.FindByType<PublishCollectionListCollectionView>().Single();
                var rows = (ListView)list.Controls.Find("listView1", true).Single();
                Assert.NotEqual(IntPtr.Zero, categories.Handle);
                Assert.NotEqual(IntPtr.Zero, rows.Handle);
                categories.Items.Cast<ListViewItem>().Single(i => i.Text == SavedPublicationsResources.I_SavedCharts).Selected = true;
                ListViewItem row = rows.Items.Cast<ListViewItem>().Single();
                Assert.Equal(name, row.Text);
                Assert.NotEqual(-1, row.ImageIndex);
                // The row chosen and opened (its double-click).
                row.Selected = true;
                list.CreateChartReport();
                var chart = ((PublishDetailsPreviewView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsPreviewView"]).Presenter.ChartOptions;
                Assert.Equal(ChartReportType.StandardPedigree, chart.ChartReportType);
                Assert.Equal(tomId, chart.RootPerson.ID);
            });
        }

        // The pedigree chosen in the list and saved with the chart options' Save under the name
        // its save dialog suggests; saved again, the dialog suggests that name with its number;
        // saved under the first name, the dialog asks to replace it, and one chart keeps the name.
        [Fact]
        public void ChartSavedAgainGetsANumberedNameOrReplacesTheChartOfItsName()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, PublishChartJobTests.Family(dm));
                var options = (PublishDetailsChartOptionsView)Choose(root, PublishList(root).Single(c => c.Type == ChartReportType.AncestorChart_A_Pedigree));
                string first = PublishListDrawTests.SaveChart(root, options);
                Assert.Equal(first + " (2)", PublishListDrawTests.SaveChart(root, options));
                Assert.True(SavedAskingToReplace(root, options, first));
                Assert.Single(dm.Publications.GetAll(), p => p.Name == first);
            });
        }

        // A book with a pedigree page (the outline's add-item dialog); the list's pedigree saved
        // with the options' Save under that page's name: no question, and the book keeps its page.
        [Fact]
        public void ChartSavedUnderTheNameOfABooksPageLeavesThePage()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem root = PublishModule(dm, PublishChartJobTests.Family(dm));
                PublishChartExportTitleTests.BookOfCharts(dm, root, ChartReportType.AncestorChart_A_Pedigree);
                IPublication page = dm.Publications.GetAll().Last();
                var options = (PublishDetailsChartOptionsView)Choose(root, PublishList(root).Single(c => c.Type == ChartReportType.AncestorChart_A_Pedigree && c.Publication == null));
                Assert.False(SavedAskingToReplace(root, options, page.Name));
                Assert.Contains(dm.Publications.GetAll(), p => p.ID == page.ID);
                Assert.Equal(2, dm.Publications.GetAll().Count(p => p.Name == page.Name));
            });
        }

        // The chart saved with the options' Save under the name, a question to replace the saved
        // item of that name answered Yes: whether it was asked.
        private static bool SavedAskingToReplace(WorkItem root, PublishDetailsChartOptionsView options, string name)
        {
            bool asked = false;
            using (var answer = new Timer { Interval = 100 })
            {
                answer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null && box.Text == FTM.UI.PublishModule.Properties.Resources.ReplaceItem)
                    {
                        asked = true;
                        box.DialogResult = DialogResult.Yes;
                    }
                };
                answer.Start();
                PublishListDrawTests.SaveChart(root, options, name);
            }
            return asked;
        }

        // The pedigree created from the list and saved with the chart options' Save, then, back in
        // the list, the relationship chart created (its report view replaces the options), and the
        // descendant chart created, set to three generations and saved the same way: the second
        // save stores the descendant chart with its three generations, as it opens again.
        [Fact]
        public void EachSaveFromTheChartOptionsStoresTheChartShown()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm);
                WorkItem root = PublishModule(dm, ann.GetParents().Single().Primary.GetParents().Single().Primary);
                foreach (var type in new[] { ChartReportType.AncestorChart_A_Pedigree, ChartReportType.AncestorChart_F_Relationship, ChartReportType.AncestorChart_B_Descendant })
                {
                    var collection = PublishBookListTests.Collection(root);
                    PublishBookListTests.Click(collection.Categories, ChartTypeResources.A_Charts);
                    PublishBookListTests.Click(collection.Rows, PublishList(root).Single(c => c.Type == type).DisplayableText);
                    collection.List.CreateChartReport();
                    var editView = ModuleWorkItem(root, "DetailsWorkItem").Items.FindByType<PublishDetailsEditView>().Single();
                    if (type == ChartReportType.AncestorChart_F_Relationship) continue;
                    var options = (PublishDetailsChartOptionsView)editView.Controls.Find("panelEditView", true).Single().Controls[0];
                    if (type == ChartReportType.AncestorChart_B_Descendant)
                        ControlsOf(options).OfType<NumericUpDown>().Single(n => n.Name == "numericUpDownGenerations").Value = 3;
                    PublishListDrawTests.SaveChart(root, options);
                }
                var saved = dm.Publications.GetAll().Last().ID;
                PublishList(root).LoadListModelWithAllSavedItems();
                Choose(root, PublishList(root).Single(c => c.Publication != null && c.Publication.ID == saved));
                var chart = ((PublishDetailsPreviewView)ModuleWorkItem(root, "DetailsWorkItem").Items["PublishDetailsPreviewView"]).Presenter.ChartOptions;
                Assert.Equal(ChartReportType.DescendantChart, chart.ChartReportType);
                Assert.Equal(3, chart.Generations);
            });
        }
    }
}
