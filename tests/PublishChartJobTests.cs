using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Publish charts in the details pane as the details controller makes it: the chart
    /// chosen in the Publish list is previewed by the preview container and written to a picture
    /// or a PDF file.
    /// </summary>
    public class PublishChartJobTests : TreeFileTestBase
    {
        public PublishChartJobTests() : base("PublishChartJob") { }

        // Ann, her parents and her father's parents.
        internal static IPerson Family(DataManager dm)
        {
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            IPerson ann = Add("Ann /Lee/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male), eve = Add("Eve /Ray/", Sex.Female);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(ann);
            dm.Relationships.Create(new RelationshipData { Primary = Add("Ned /Lee/", Sex.Male), Secondary = Add("Ida /Fox/", Sex.Female) }).AddChild(tom);
            return ann;
        }

        // The details work item with its preview container, the chart type chosen in the Publish
        // list (the root work item's "ChartReportTypeList") and the details activated.
        private static WorkItem Details(DataManager dm, IPerson selected, ChartReportType type, out PublishDetailsPreviewContainerView container)
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.State["SelectedPerson"] = selected;
            root.State["PublicationManagerAssistant"] = new PublicationManagerAssistant(dm.Publications);
            var list = new GroupedList<ChartReportGroup, ChartReportTypeInfo>(ChartReportGroup.Undefined);
            list.Add(new ChartReportTypeInfo(type, ChartReportGroup.Charts, null), ChartReportGroup.Charts);
            list.SelectedIndex = 0;
            root.State["ChartReportTypeList"] = list;
            var details = root.WorkItems.AddNew<WorkItem>();
            container = details.Items.AddNew<PublishDetailsPreviewContainerView>("PublishDetailsPreviewContainerView");
            details.Activate();
            return details;
        }

        // The chart options view's Generate button.
        internal static void Generate(WorkItem details, ChartStateLevel level)
        {
            details.RootWorkItem.EventTopics["topic://TaldaTor/FTM/UI/PublishModule/GenerateChart"].Fire(null,
                new EventArgsWithKeyData<ChartStateLevel>(level, Keys.None), details, PublicationScope.Global);
        }

        [Theory]
        [InlineData(ChartReportType.AncestorChart_A_Pedigree, false, 5)]
        [InlineData(ChartReportType.AncestorChart_B_Descendant, true, 3)]
        [InlineData(ChartReportType.AncestorChart_M_FanChart, false, 11)]
        public void ChartChosenInTheDetailsIsPreviewedAndWrittenToAPicture(ChartReportType type, bool fromFather, int boxes)
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = Family(dm);
                IPerson rootPerson = fromFather ? ann.GetParents().Single().Primary : ann;
                WorkItem details = Details(dm, rootPerson, type, out var container);

                // The container shows the chart preview and tells the chart views which options
                // are chosen.
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
                Assert.Contains(preview, container.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).SelectMany(c => c.Controls.Cast<Control>()));
                BasicChartOptions options = preview.Presenter.ChartOptions;
                Assert.Same(((ChartOptionsManager)details.Items["ChartOptionsManager"]).Get(type), options);

                Generate(details, ChartStateLevel.NoChange);
                Assert.True(preview.GadgetsAreLoaded);
                Assert.Same(rootPerson, options.RootPerson);
                Assert.Equal(boxes, preview.MetaChart.FindAllPersonViews().Count);
                Assert.NotEmpty(preview.Pages);
                Assert.Equal(preview.Pages.Count, options.PageCount);

                string png = Path.Combine(_dir, type + ".png");
                ChartPageGenerator.SaveToFile(preview.MetaChart, ImageFormat.Png, png);
                using (var image = new Bitmap(png))
                    Assert.Equal((int)System.Math.Ceiling(preview.MetaChart.CalculateGadgetsBounds().Width * 96), image.Width);
            });
        }

        // The one-page PDF export of a fan chart (the chart options' export): the chart's picture on
        // a page of its size, written by the report printing system.
        [Fact]
        public void FanChartIsExportedToAOnePagePdf()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem details = Details(dm, Family(dm), ChartReportType.AncestorChart_M_FanChart, out _);
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
                Generate(details, ChartStateLevel.NoChange);

                string pdf = Path.Combine(_dir, "fan.pdf");
                using (var report = new FTM.UI.PublishModule.Reports.ConvertedReport(preview.Presenter.ChartOptions.PublishPrintDocument, true, details))
                {
                    report.CreateDocument();
                    report.ExportToPdf(pdf);
                }
                string text = File.ReadAllText(pdf);
                Assert.StartsWith("%PDF", text);
                Assert.Contains("/Image", text);
            });
        }

        // A fan chart of half a circle (the options' 180 degree span): the ancestors' boxes stand
        // above the root's middle.
        [Fact]
        public void FanChartOfHalfACircleSetsTheAncestorsAboveTheRoot()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = Family(dm);
                WorkItem details = Details(dm, ann, ChartReportType.AncestorChart_M_FanChart, out _);
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
                preview.Presenter.ChartOptions.FanAngle = 180;

                Generate(details, ChartStateLevel.NoChange);
                var boxes = preview.MetaChart.FindAllPersonViews();
                float rootMiddle = boxes.Single(v => v.Person == ann).Bounds.Top + boxes.Single(v => v.Person == ann).Bounds.Height / 2;
                Assert.All(boxes.Where(v => v.Person != ann), v => Assert.True(v.Bounds.Top + v.Bounds.Height / 2 < rootMiddle));
            });
        }

        // A chart made again (the Generate button) keeps the marks on its boxes; the Reset button's
        // chart starts unmarked.
        [Fact]
        public void MarksOnTheBoxesSurviveARegenerationButNotAReset()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = Family(dm);
                WorkItem details = Details(dm, ann, ChartReportType.AncestorChart_A_Pedigree, out _);
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
                Generate(details, ChartStateLevel.NoChange);
                preview.MetaChart.FindAllPersonViews().Single(v => v.Person == ann).Marking = FTM.Charting.Shared.Views.Person.PersonView.MARKS.MARKING_2;

                Generate(details, ChartStateLevel.NoChange);
                Assert.Equal(FTM.Charting.Shared.Views.Person.PersonView.MARKS.MARKING_2,
                    preview.MetaChart.FindAllPersonViews().Single(v => v.Person == ann).Marking);

                Generate(details, ChartStateLevel.Reset);
                Assert.All(preview.MetaChart.FindAllPersonViews(), v => Assert.Equal(FTM.Charting.Shared.Views.Person.PersonView.MARKS.UNMARKED, v.Marking));
            });
        }

        // The descendant chart's selector (on the chart options) lists the root's descendants once
        // the chart is made, and selects the chart's direct descendant.
        [Fact]
        public void DescendantSelectorListsTheRootsDescendantsWhenTheChartIsMade()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = Family(dm);
                IPerson ned = ann.GetParents().Single().Primary.GetParents().Single().Primary;
                WorkItem details = Details(dm, ned, ChartReportType.AncestorChart_B_Descendant, out _);
                var selector = details.Items.AddNew<FTM.UI.PublishModule.Views.Controls.DescendantSelector>("DescendantSelector");
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
                preview.Presenter.ChartOptions.DirectDescendantPerson = ann;

                Generate(details, ChartStateLevel.NoChange);
                var combo = selector.Controls.OfType<ComboBox>().Single();
                // Ned's son Tom, then Tom's daughter Ann, after the box's own first item.
                Assert.Equal(new[] { "Lee, Tom", "Lee, Ann" }, combo.Items.Cast<object>().Skip(1).Select(i => i.ToString().Split(' ')[0] + " " + i.ToString().Split(' ')[1]).ToArray());
                Assert.Equal(2, combo.SelectedIndex);
            });
        }

        // The extended family chart: the root's parents above, children below, spouse beside and
        // brothers and sisters left of the root in its row.
        [Fact]
        public void ExtendedFamilyChartSetsTheSiblingsBesideTheRootBetweenItsParentsAndChildren()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = Family(dm);
                IPerson tom = ann.GetParents().Single().Primary;
                IPerson sue = dm.People.Create(new PersonData { Name = new PersonName("Sue /Lee/"), Sex = Sex.Female });
                tom.GetParents().Single().AddChild(sue);
                WorkItem details = Details(dm, tom, ChartReportType.AncestorChart_K_ExtendedFamily, out _);
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];

                Generate(details, ChartStateLevel.NoChange);
                var boxes = preview.MetaChart.FindAllPersonViews();
                RectangleF Box(IPerson p) => boxes.Single(v => v.Person == p).Bounds;
                Assert.Equal(6, boxes.Count);
                IPerson ned = tom.GetParents().Single().Primary;
                Assert.True(Box(ned).Bottom < Box(tom).Top);
                Assert.True(Box(ann).Top > Box(tom).Bottom);
                Assert.Equal(Box(tom).Y, Box(sue).Y);
                Assert.True(Box(sue).Right < Box(tom).Left);
            });
        }

        // Quick print of a standard pedigree (the module's pedigree command): the dialog's preview
        // makes the chart of the options the work item's ChartOptionsManager holds.
        [Fact]
        public void QuickPrintDialogPreviewsThePedigreeOfTheSelectedPerson()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = Family(dm);
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.State["SelectedPerson"] = ann;
                root.State["PublicationManagerAssistant"] = new PublicationManagerAssistant(dm.Publications);
                var active = root.WorkItems.AddNew<WorkItem>();
                BasicChartOptions options = BasicChartOptions.GenerateStandardPedigreeChartOptions(true);
                options.RootPerson = ann;
                options.Generations = 3;
                active.Items.Add(options);
                var manager = new ChartOptionsManager();
                manager.Add(options);
                manager.SelectedType = options.ChartReportType;
                active.Items.Add(manager, "ChartOptionsManager");

                using (var dialog = active.Items.AddNew<FTM.UI.PublishModule.Views.Dialogs.StandardPedigreeQuickPrintDialog>("StandardPedigreeQuickPrintDialog"))
                {
                    dialog.ChartOptions = options;
                    ModalDialogs.Modal(() => dialog.ShowDialog(), form =>
                    {
                        var preview = (PublishDetailsPreviewView)active.Items["PublishDetailsPreviewViewForQuickPrint"];
                        Assert.True(preview.GadgetsAreLoaded);
                        Assert.Equal(5, preview.MetaChart.FindAllPersonViews().Count);
                        Assert.NotEmpty(preview.Pages);
                    });
                }
            });
        }

        // Saving a chart or report under a name a saved chart has: the dialog suggests the next free
        // numbered name, and OK saves the publication under it.
        [Fact]
        public void SaveDialogSuggestsAFreeNameAndSavesThePublication()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                var assistant = new PublicationManagerAssistant(dm.Publications);
                assistant.Create(new PublicationData { Name = "Ann", Category = PublicationCategory.Chart, Type = "Pedigree", Xml = "<SavedChart/>" });
                var pub = new PublicationData { Category = PublicationCategory.Chart, Type = "Pedigree", Xml = "<SavedChart/>" };

                using (var dialog = new FTM.UI.PublishModule.Views.Dialogs.SaveChartDialog("Ann", assistant, pub, "Saved Charts"))
                {
                    ModalDialogs.Modal(() => dialog.ShowDialog(), form =>
                    {
                        var name = form.Controls.OfType<TextBox>().Single();
                        Assert.Equal("Ann (2)", name.Text);
                        form.AcceptButton.PerformClick();
                    });
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                }
                Assert.Equal(new[] { "Ann", "Ann (2)" }, assistant.GetAll().Select(p => p.Name).OrderBy(n => n).ToArray());
            });
        }

        // The chart options' "save settings" as preferred: a new chart of the type starts from them,
        // a chart at the factory settings does not.
        [Fact]
        public void SavedPreferredSettingsAreWhereANewChartOfTheTypeStarts()
        {
            var settings = FTM.UI.PublishModule.Properties.Settings.Default;
            try
            {
                BasicChartOptions options = BasicChartOptions.GenerateChartOptions(ChartReportType.AncestorChart_A_Pedigree, false);
                bool factory = options.IncludeEmptyNodes;
                options.IncludeEmptyNodes = !factory;
                options.SaveSettings();

                Assert.Equal(!factory, BasicChartOptions.GenerateChartOptions(ChartReportType.AncestorChart_A_Pedigree, false).IncludeEmptyNodes);
                Assert.Equal(factory, BasicChartOptions.GenerateChartOptions(ChartReportType.AncestorChart_A_Pedigree, true).IncludeEmptyNodes);
                Assert.Equal(factory, BasicChartOptions.GenerateChartOptions(ChartReportType.AncestorChart_B_Descendant, false).IncludeEmptyNodes);
            }
            finally
            {
                settings.ChartPreferredSettings = string.Empty;
            }
        }

        // The chart options pane (as the details' edit pane makes it for a chart): its Generate
        // button makes the chosen chart in the preview.
        [Fact]
        public void GenerateOfTheChartOptionsMakesTheChosenChart()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = Family(dm);
                WorkItem details = Details(dm, ann, ChartReportType.AncestorChart_A_Pedigree, out _);
                var optionsView = details.Items.AddNew<PublishDetailsChartOptionsView>();
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
                Assert.False(preview.GadgetsAreLoaded);

                optionsView.GenerateChart(false);
                Assert.True(preview.GadgetsAreLoaded);
                Assert.Equal(5, preview.MetaChart.FindAllPersonViews().Count);
            });
        }

        // Program settings changed while the details are active and the chart options pane shows:
        // the chart is made again in the preview with the new settings.
        [Fact]
        public void ChangedProgramSettingsRemakeTheChartOnScreen()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem details = Details(dm, Family(dm), ChartReportType.AncestorChart_A_Pedigree, out _);
                var optionsView = details.Items.AddNew<PublishDetailsChartOptionsView>();
                var preview = (PublishDetailsPreviewView)details.Items["PublishDetailsPreviewView"];
                Assert.Equal(WorkItemStatus.Active, details.Status);
                Assert.False(preview.GadgetsAreLoaded);

                optionsView.OnProgramSettingsChanged(null, new FTM.Shared.EventArgs<FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged>(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged.Dates));
                Assert.True(preview.GadgetsAreLoaded);
                Assert.Equal(5, preview.MetaChart.FindAllPersonViews().Count);
            });
        }

        // A report chosen in the list has no chart preview: the pane is emptied.
        [Fact]
        public void AReportChosenLeavesThePreviewPaneWithoutAChart()
        {
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                WorkItem details = Details(dm, Family(dm), ChartReportType.RelationshipReport_B_Kinship, out var container);
                Assert.False(details.Items.Contains("PublishDetailsPreviewView"));
                Assert.Empty(container.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).SelectMany(c => c.Controls.Cast<Control>()));
            });
        }
    }
}
