using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.PublishBookListTests;
using static FTM.Tests.PublishChartExportTitleTests;
using static FTM.Tests.PublishChoiceTests;

namespace FTM.Tests
{
    /// <summary>
    /// The Publish list's rows as its owner draw paints them, its saved categories while shown, and
    /// the info panel of a saved item, with the Publish module loaded from its catalog name.
    /// </summary>
    public class PublishListDrawTests : TreeFileTestBase
    {
        public PublishListDrawTests() : base("PublishListDraw") { }

        // With a book of a kinship report, a pedigree and a title page saved, each
        // category of the list is chosen and each of its rows drawn as the list's owner draw
        // draws it (the list's draw handler takes the row's picture); the title page is no row of
        // the other reports, nor are the LDS reports without LDS support; the book's items and the
        // book are listed under the saved categories.
        [Fact]
        public void EachCategoryIsDrawnRowByRow()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm);
                WorkItem root = PublishModule(dm, ann);
                BookOfCharts(dm, root, ChartReportType.RelationshipReport_B_Kinship, ChartReportType.AncestorChart_A_Pedigree, ChartReportType.OtherReport_C_TitlePage);
                var collection = Collection(root);
                MethodInfo draw = typeof(ListView).GetMethod("OnDrawItem", BindingFlags.NonPublic | BindingFlags.Instance);
                using (var bitmap = new Bitmap(200, 200))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    foreach (ListViewItem category in collection.Categories.Items)
                    {
                        category.Selected = true;
                        foreach (ListViewItem row in collection.Rows.Items)
                            draw.Invoke(collection.Rows, new object[] { new DrawListViewItemEventArgs(graphics, row, new Rectangle(0, 0, 150, 150), row.Index, 0) });
                    }
                }
                // The book's title page is no row of its own among the other reports.
                Assert.Equal(new[] { OtherReportsResource.OtherReport_A_Calendar, OtherReportsResource.OtherReport_B_TextItem }, Listed(collection, ChartTypeResources.H_Other));
                // The LDS reports are listed only with LDS support on (off by default).
                Assert.DoesNotContain(PersonReportsResource.PersonReport_D_LDS, Listed(collection, ChartTypeResources.C_Person));
                Assert.Equal(new[] { "Lee family" }, Listed(collection, SavedPublicationsResources.K_SavedBooks));
                Assert.Equal(2, Listed(collection, SavedPublicationsResources.J_SavedReports).Length);
                Assert.Single(Listed(collection, SavedPublicationsResources.I_SavedCharts));
            });
        }

        private static string[] Listed((ListView Categories, PublishCollectionListCollectionView List, ListView Rows) collection, string category)
        {
            Click(collection.Categories, category);
            return collection.Rows.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        // A pedigree saved with the options' Save is listed under Saved Charts; opened from
        // its row and saved again under another name, it is listed twice when the collection is
        // shown again (the list cleared while hidden is reloaded); the new row chosen, the info
        // panel shows its type's description and picture, its saved name and date, a button that
        // opens it, and a caption naming it a saved pedigree (a saved book's a saved book, a saved
        // kinship report's a saved kinship report, a book's title page a saved title page).
        [Fact]
        public void ChartSavedFromASavedChartIsListedAndTheInfoPanelShowsIt()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = PublishChartJobTests.Family(dm);
                WorkItem root = PublishModule(dm, ann);
                var first = SaveChart(root, (PublishDetailsChartOptionsView)Choose(root, PublishList(root).Single(c => c.Type == ChartReportType.AncestorChart_A_Pedigree)));
                var collection = Collection(root);
                Click(collection.Categories, SavedPublicationsResources.I_SavedCharts);
                Click(collection.Rows, first);
                collection.List.CreateChartReport();
                var editView = ModuleWorkItem(root, "DetailsWorkItem").Items.FindByType<PublishDetailsEditView>().Single();
                var second = SaveChart(root, (PublishDetailsChartOptionsView)editView.Controls.Find("panelEditView", true).Single().Controls[0], "Lee pedigree");
                root.Commands["Publish_ViewCollection"].Execute();

                Assert.Equal(new[] { first, second }.OrderBy(n => n), collection.Rows.Items.Cast<ListViewItem>().Select(i => i.Text));
                Click(collection.Rows, second);
                var info = ModuleWorkItem(root, "CollectionWorkItem").Items.FindByType<PublishCollectionInfoView>().Single();
                string description = info.Controls.Find("labelDescription", true).Single().Text;
                Assert.StartsWith(ChartTypeDescriptions.Chart_Pedigree.Replace("[RTN]", "\n"), description);
                Assert.Contains(second, description);
                Assert.Equal(string.Format(GlobalStrings.OpenCombined, GlobalStrings.ChartType), info.Controls.Find("btnCreate", true).Single().Text);
                Assert.NotNull(((PictureBox)info.Controls.Find("pictureBox1", true).Single()).Image);
                Func<string, string> saved = kind => string.Format(GlobalStrings.SavedReportsChartsLabel.Replace("&", ""), kind);
                Func<string> caption = () => ((CaptionPanel)info.Controls.Find("captionPanel1", true).Single()).CaptionText;
                Assert.Equal(saved(AncestorChartResources.Chart_A_Pedigree), caption());
                BookOfCharts(dm, root, ChartReportType.RelationshipReport_B_Kinship);
                Click(collection.Rows, Listed(collection, SavedPublicationsResources.K_SavedBooks).Single());
                Assert.Equal(saved(GlobalStrings.BookType), caption());
                Click(collection.Rows, Listed(collection, SavedPublicationsResources.J_SavedReports).Single());
                Assert.Equal(saved(RelationshipReportsResource.RelationshipReport_B_Kinship), caption());
                BookOfCharts(dm, root, ChartReportType.OtherReport_C_TitlePage);
                Click(collection.Rows, dm.Publications.GetAll().Last().Name);
                Assert.Equal(saved(OtherReportsResource.OtherReport_C_TitlePage), caption());
            });
        }

        // The chart in the options made and saved with their Save under the name given, else the
        // one its dialog suggests.
        internal static string SaveChart(WorkItem root, PublishDetailsChartOptionsView options, string name = null)
        {
            options.GenerateChart(false);
            var save = ControlsOf(options).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == "toolStripButtonSaveChart");
            ModalDialogs.Modal(() => save.PerformClick(), dialog =>
            {
                Control box = dialog.Controls.Find("textBoxChartName", true).Single();
                box.Text = name = name ?? box.Text;
                ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
            });
            return name;
        }
    }
}
