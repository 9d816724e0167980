using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Views.TextItemView;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The report side of the publish workspace (019) on a tree file the test makes.
    /// </summary>
    public class PublishReportSessionTests : TreeFileTestBase
    {
        public PublishReportSessionTests() : base("PublishReportSession") { }

        // Items to include: the add-fact dialog lists the tree's person fact types under the
        // individual group and shared ones under the shared group, offers the report-only custom
        // items for a report, and hands back the picked item's options on OK.
        [Fact]
        public void AddFactDialogListsTreeFactTypesAndReturnsThePickedItem()
        {
            var dm = Open(true);
            using (var dialog = new PublishAddFactDialog(dm, true, true))
            {
                dialog.Show();
                var list = (ListView)dialog.Controls.Find("lstFacts", false)[0];
                var items = list.Items.Cast<ListViewItem>().ToList();
                var facts = items.Where(i => !((IncludedItemOptions)i.Tag).IsCustom).ToList();
                Assert.NotEmpty(facts);
                Assert.All(facts, i => Assert.Contains(i.Group.Name, new[] { "Individual", "Shared" }));
                Assert.Contains(facts, i => i.Group.Name == "Individual");
                Assert.All(facts, i => Assert.Equal(i.Group.Name == "Shared", i.SubItems[1].Text != ""));
                Assert.DoesNotContain(items, i => ((IncludedItemOptions)i.Tag).CustomType == CustomItemTypes.Divider);

                var spouse = items.Single(i => ((IncludedItemOptions)i.Tag).CustomType == CustomItemTypes.IncSpouseName);
                list.SelectedItems.Clear();
                spouse.Selected = true;
                ((Button)dialog.Controls.Find("buttonOK", false)[0]).PerformClick();
                Assert.True(dialog._addFact);
                Assert.Same(spouse.Tag, dialog.selectedItems.Single());
            }
        }
    

        // Saved publications: renaming a saved report from the collection gives it the new
        // name on the tree file, numbered when another saved publication has it already.
        [Fact]
        public void RenameDialogRenamesTheSavedReportOnTheTree()
        {
            var dm = Open(true);
            dm.Publications.Create(new PublicationData { Category = PublicationCategory.Report, Type = "FamilyGroupSheetReport", Name = "Smith sheet" });
            var report = dm.Publications.Create(new PublicationData { Category = PublicationCategory.Report, Type = "PlaceUsageReport", Name = "Places" });
            var id = report.ID;
            using (var dialog = new RenamePublicationDialog(report.Name, new SavedPublicationAssistant(dm.Publications), report))
            {
                dialog.Show();
                ((TextBox)dialog.Controls.Find("textBoxName", false)[0]).Text = " Smith sheet ";
                ((Button)dialog.Controls.Find("buttonOK", false)[0]).PerformClick();
            }
            dm = Open(false);
            Assert.Equal("Smith sheet (2)", dm.Publications.Get(id).Name);
        }
    

        // Name options of a report: ticking family names in capitals rebuilds the sample in
        // capitals and makes the dialog's copy dirty; the caller's options stay as they were.
        [Fact]
        public void NameOptionsDialogShowsFamilyNamesInCapitalsOnTheCopy()
        {
            var options = new IncludedItemOptions(FactTypeID.Name);
            using (var dialog = new NameOptionsDialog(options, "Name"))
            {
                dialog.Show();
                var sample = (Label)dialog.Controls.Find("labelSampleText", true)[0];
                var ok = (Button)dialog.Controls.Find("buttonOK", true)[0];
                string before = sample.Text;
                ((CheckBox)dialog.Controls.Find("checkBoxNameInCapps", true)[0]).Checked = true;
                Assert.NotEqual(before, sample.Text);
                Assert.Equal(before.ToUpper(), sample.Text.ToUpper());
                Assert.True(ok.Enabled);
                Assert.True(dialog.Options.NameLastNameInCapps);
                Assert.False(options.NameLastNameInCapps);
            }
        }
    

        // Fact options of a report: leaving out the date of a birth drops it from the sample
        // (the person's birth on the tree) and from the format string handed back on OK.
        [Fact]
        public void FactOptionsDialogLeavesTheDateOutOfTheBirthFormat()
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var birth = ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                Date.CreateInstance(SDNDate.Encode(1870, 3, 2)), null));
            var options = new IncludedItemOptions(FactTypeID.Birth);
            using (var dialog = new FactOptionsDialog(options, birth, birth.Type, true, true))
            {
                dialog.Show();
                var sample = (Label)dialog.Controls.Find("labelSampleText", true)[0];
                Assert.Contains("1870", sample.Text);
                ((CheckBox)dialog.Controls.Find("checkBoxIncludeDate", true)[0]).Checked = false;
                ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.DoesNotContain(" d", dialog.Options.FactFormatString);
                Assert.Contains(" p", dialog.Options.FactFormatString);
                Assert.True(options.FactOptionsIncludeDate);
            }
        }
    

        // Text item (smart story) save: the dialog lists the tree's saved reports for a text
        // item and the story files for a media item, swapping the suggested name with the kind, and
        // saves under a name no saved report has.
        [Fact]
        public void SaveSmartStoryDialogOffersReportsOrStoriesAndSavesANewName()
        {
            var dm = Open(true);
            dm.Publications.Create(new PublicationData { Category = PublicationCategory.Report, Type = "TextItem", Name = "Lee story" });
            using (var dialog = new SaveSmartStoryDialog
            {
                SaveStoryHelper = new SaveHelper(dm.Publications.GetAll(), _dir),
                SavedReportTitles = new[] { "Lee story" },
                SavedMediaFilenames = new[] { "Lee notes" },
                SuggestedPublicationName = "Lee report",
                SuggestedStoryName = "Lee media story"
            })
            {
                dialog.ReportName = "Lee report";
                dialog.Show();
                var list = (ListBox)dialog.Controls.Find("listBoxItems", false)[0];
                Assert.Equal(new object[] { "Lee story" }, list.Items.Cast<object>().ToArray());

                ((RadioButton)dialog.Controls.Find("rbMediaItem", false)[0]).Checked = true;
                Assert.Equal(SaveSmartStoryDialog.StoryType.Media, dialog.SelectedStoryType);
                Assert.Equal(new object[] { "Lee notes" }, list.Items.Cast<object>().ToArray());
                Assert.Equal("Lee media story", dialog.ReportName);

                ((RadioButton)dialog.Controls.Find("rbTextItem", false)[0]).Checked = true;
                Assert.Equal("Lee report", dialog.ReportName);
                ((Button)dialog.Controls.Find("buttonSave", false)[0]).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.False(dialog.Replacing);
            }
        }

        // Chart styles: the box, border and line styles are edited on a copy; on OK a new
        // background asks for the background to be repainted, a double-lined box for the boxes to
        // be resized, and the chart's own options are left as they were until the caller sets them.
        [Fact]
        public void BoxBorderLineDialogEditsACopyAndRecommendsWhatTheChartRedoes()
        {
            var options = FTM.UI.PublishModule.Models.ChartOptions.BasicChartOptions.GenerateChartOptions(ChartReportType.StandardPedigree);
            string background = options.ChartBackgroundColor;
            using (var dialog = new BoxBorderLineDialog(options, null, null))
            {
                dialog.Show();
                var controls = dialog.Controls[0].Controls;
                ((ComboBox)controls[1]).SelectedIndex = 1;
                controls.OfType<CheckBox>().Single(c => c.Text == "Double line").Checked = true;
                controls.OfType<ComboBox>().ElementAt(4).Text = "LightBlue";
                Assert.Equal(BoxBorderLineDialog.RecommendedAction.CHART_RESIZE, dialog.Recommendation);
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();
                Assert.Equal(BoxBorderLineDialog.RecommendedAction.BACKGROUND_RELOAD | BoxBorderLineDialog.RecommendedAction.CHART_RESIZE, dialog.Recommendation);
                Assert.True(dialog.Options.GetBoxOptions(0, Sex.Female).DoubleLine);
                Assert.Equal("LightBlue", dialog.Options.ChartBackgroundColor);
            }
            Assert.False(options.GetBoxOptions(0, Sex.Female).DoubleLine);
            Assert.Equal(background, options.ChartBackgroundColor);
        }
    }
}
