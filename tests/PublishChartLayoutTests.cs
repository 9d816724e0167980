using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Data;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.Dialogs;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The chart layout dialog (the chart options' Layout button) on a pedigree chart the
    /// details pane made: its buttons move the chart's boxes and Reset puts them back.
    /// </summary>
    public class PublishChartLayoutTests : TreeFileTestBase
    {
        public PublishChartLayoutTests() : base("PublishChartLayout") { }

        // Ann, her parents and her father's parents, in the details pane's pedigree preview.
        private static PublishDetailsPreviewView Pedigree(DataManager dm)
        {
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            IPerson ann = Add("Ann /Lee/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male), eve = Add("Eve /Ray/", Sex.Female);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(ann);
            dm.Relationships.Create(new RelationshipData { Primary = Add("Ned /Lee/", Sex.Male), Secondary = Add("Ida /Fox/", Sex.Female) }).AddChild(tom);

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.State["SelectedPerson"] = ann;
            root.State["PublicationManagerAssistant"] = new PublicationManagerAssistant(dm.Publications);
            var list = new GroupedList<ChartReportGroup, ChartReportTypeInfo>(ChartReportGroup.Undefined);
            list.Add(new ChartReportTypeInfo(ChartReportType.AncestorChart_A_Pedigree, ChartReportGroup.Charts, null), ChartReportGroup.Charts);
            list.SelectedIndex = 0;
            root.State["ChartReportTypeList"] = list;
            var details = root.WorkItems.AddNew<WorkItem>();
            details.Items.AddNew<PublishDetailsPreviewContainerView>("PublishDetailsPreviewContainerView");
            details.Activate();
            root.EventTopics["topic://TaldaTor/FTM/UI/PublishModule/GenerateChart"].Fire(null,
                new EventArgsWithKeyData<ChartStateLevel>(ChartStateLevel.NoChange, Keys.None), details, PublicationScope.Global);
            return (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
        }

        private static void Click(Control dialog, string name) =>
            ((Button)dialog.Controls.Find(name, true).Single()).PerformClick();

        [Fact]
        public void CentringMovesTheChartOnItsPagesAndResetPutsTheBoxesBack()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                PublishDetailsPreviewView preview = Pedigree(dm);
                var view = preview.MetaChart.Gadgets.OfType<BasicGraphChartView>().First();
                var options = preview.Presenter.ChartOptions;
                RectangleF before = view.Graph.BoundingRect;
                SizeF page = options.ChartPrintDocument.DrawingAreaSizeInInches;

                using (var dialog = new GraphChartLayout())
                {
                    dialog.Gadgets = preview.MetaChart.Gadgets;
                    dialog.ChartOptions = options;
                    dialog.PageDrawableSize = page;
                    dialog.Show();

                    // Centred on the page it takes: the room left over is shared on both sides.
                    Click(dialog, "buttonCenter");
                    RectangleF centred = view.Graph.BoundingRect;
                    Assert.Equal(before.Width, centred.Width, 3);
                    Assert.Equal(before.Height, centred.Height, 3);
                    Assert.Equal(page.Width - centred.Right, centred.Left, 3);
                    Assert.Equal(page.Height - centred.Bottom, centred.Top, 3);
                    Assert.NotEqual(before.Location, centred.Location);

                    Click(dialog, "buttonColumnReset");
                    Assert.Equal(before, view.Graph.BoundingRect);
                    dialog.Close();
                }
            });
        }

        // The header and footer dialog edits a copy of the chart options: OK is offered only while
        // a value differs from the chart's, and OK hands the copy back.
        [Fact]
        public void HeaderFooterDialogHandsBackTheEditedNoteOnACopy()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                var options = Pedigree(dm).Presenter.ChartOptions;
                using (var dialog = new HeaderFooterDialog(options))
                {
                    dialog.Show();
                    var note = dialog.Controls.Find("textBoxNote", true).Single();
                    var ok = (Button)dialog.Controls.Find("buttonOK", true).Single();
                    Assert.False(ok.Enabled);

                    note.Text = "Lee family";
                    Assert.True(ok.Enabled);
                    note.Text = string.Empty;
                    Assert.False(ok.Enabled);

                    note.Text = "Lee family";
                    ok.PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal("Lee family", dialog.Options.HeaderFooterNote);
                    Assert.NotSame(options, dialog.Options);
                    Assert.Equal(string.Empty, options.HeaderFooterNote);
                }
            });
        }
    }
}
