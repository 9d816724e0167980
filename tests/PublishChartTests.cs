using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Data;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Publish charts: a chart made from a tree file by the chart views and written to an image.
    /// </summary>
    public class PublishChartTests : TreeFileTestBase
    {
        public PublishChartTests() : base("PublishChart") { }

        private IPerson ThreeGenerations(DataManager dm)
        {
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            void Parents(IPerson child, IPerson father, IPerson mother) =>
                dm.Relationships.Create(new RelationshipData { Primary = father, Secondary = mother }).AddChild(child);
            IPerson ann = Add("Ann /Lee/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male), eve = Add("Eve /Ray/", Sex.Female);
            Parents(ann, tom, eve);
            Parents(tom, Add("Ned /Lee/", Sex.Male), Add("Ida /Fox/", Sex.Female));
            Parents(eve, Add("Abe /Ray/", Sex.Male), Add("Una /Oak/", Sex.Female));
            return ann;
        }

        private static int DarkPixels(Bitmap image, RectangleF inches, float dpi)
        {
            int count = 0;
            for (int x = System.Math.Max(0, (int)(inches.Left * dpi)); x < (int)(inches.Right * dpi) && x < image.Width; x++)
                for (int y = System.Math.Max(0, (int)(inches.Top * dpi)); y < (int)(inches.Bottom * dpi) && y < image.Height; y++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5f)
                        count++;
            return count;
        }

        private static Bitmap Draw(BasicGraphChartView view, string png, float dpi)
        {
            RectangleF bounds = view.Bounds;
            using (var bitmap = new Bitmap((int)(bounds.Right * dpi) + 1, (int)(bounds.Bottom * dpi) + 1))
            {
                bitmap.SetResolution(dpi, dpi);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.PageUnit = GraphicsUnit.Inch;
                    view.Draw(view, new DrawableEventArgs(graphics));
                }
                bitmap.Save(png, ImageFormat.Png);
            }
            return new Bitmap(png);
        }

        private static void AssertBoxesWithNames(BasicGraphChartView view, Bitmap image, float dpi)
        {
            for (uint node = 0; node < view.Graph.NodeCount; node++)
            {
                RectangleF box = view.Graph[node].Value.Bounds;
                Assert.True(DarkPixels(image, box, dpi) > 0);
                box.Inflate(-0.05f, -0.05f);
                Assert.True(DarkPixels(image, box, dpi) > 10);
            }
        }

        [Fact]
        public void PedigreeChartOfThreeGenerationsIsDrawnToAnImage()
        {
            var dm = Open(true);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.StandardPedigree, Generations = 3 };
            options.RootPerson = ThreeGenerations(dm);
            options.IDataService = dm;
            string png = Path.Combine(_dir, "pedigree.png");
            const float dpi = 96;

            using (var scratch = new Bitmap(8, 8))
            using (var view = new BasicPedigreeGraphChartView(options))
            {
                view.LoadChart(null, new ImageGraphicsGenerator(scratch));
                Assert.Equal(7, view.Graph.NodeCount);
                Assert.Equal(7, view.GetGadgetsAndPersonViewGadgets().Count);
                using (var image = Draw(view, png, dpi))
                {
                    // Each person's box with the name written inside it, and the bracket in the gap between the
                    // root's column and her parents'; nothing above the root.
                    AssertBoxesWithNames(view, image, dpi);
                    RectangleF root = view.Graph.RootNode.Value.Bounds;
                    Assert.True(DarkPixels(image, RectangleF.FromLTRB(root.Right + 0.05f, root.Top, root.Right + 0.45f, root.Bottom), dpi) > 0);
                    Assert.Equal(0, DarkPixels(image, RectangleF.FromLTRB(root.Left, 0, root.Right, root.Top - 0.1f), dpi));
                }
            }
        }
    
        [Fact]
        public void SavedChartReopensWithItsTypeSettingsAndPersonButATemplateLeavesThePersonOut()
        {
            var dm = Open(true);
            IPerson ann = ThreeGenerations(dm);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.StandardPedigree, Generations = 3, ChartTitle = "Lee & Ray" };
            options.RootPerson = ann;
            options.Layout = ChartLayoutTypes.Poster;

            var saved = PersistableChart.Factory(new PersistableChart(options.ChartReportType, options.GetXML(ChartStateLevel.FULL_CHART)).GetPersistablePayload());
            Assert.Equal(ChartReportType.StandardPedigree, saved.Type);
            var reopened = new BaseChartOptions();
            reopened.Set(saved.ChartOptionsXml);
            Assert.Equal(3, reopened.Generations);
            Assert.Equal("Lee & Ray", reopened.ChartTitle);
            Assert.Equal(ChartLayoutTypes.Poster, reopened.Layout);
            Assert.Same(ann, dm.People.Get(reopened.ChartState.PersonID));

            var fromTemplate = new BaseChartOptions();
            fromTemplate.Set(options.GetXML(ChartStateLevel.Settings));
            Assert.Equal(3, fromTemplate.Generations);
            Assert.Equal(PersonID.None, fromTemplate.ChartState.PersonID);
        }
    
        [Fact]
        public void DescendantChartSetsPartnersBesideAndChildrenBelowTheirParents()
        {
            var dm = Open(true);
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            IPerson ned = Add("Ned /Lee/", Sex.Male), ida = Add("Ida /Fox/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male);
            IPerson sue = Add("Sue /Lee/", Sex.Female), eve = Add("Eve /Ray/", Sex.Female), ann = Add("Ann /Lee/", Sex.Female);
            var family = dm.Relationships.Create(new RelationshipData { Primary = ned, Secondary = ida });
            family.AddChild(tom);
            family.AddChild(sue);
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(ann);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.Descendant, Generations = 3 };
            options.RootPerson = ned;
            const float dpi = 96;

            using (var scratch = new Bitmap(8, 8))
            using (var view = new BasicDescendantChartView(options))
            {
                view.LoadChart(null, new ImageGraphicsGenerator(scratch));
                RectangleF Box(IPerson p) => view.Graph.GetNode(p.ID).Value.Bounds;

                Assert.Equal(6, view.Graph.NodeCount);
                // One row per generation, partners in their spouse's row, to the right.
                Assert.Equal(Box(ned).Y, Box(ida).Y);
                Assert.True(Box(ida).Left > Box(ned).Right);
                Assert.Equal(Box(tom).Y, Box(eve).Y);
                Assert.Equal(Box(tom).Y, Box(sue).Y);
                Assert.True(Box(tom).Top > Box(ned).Bottom);
                Assert.True(Box(ann).Top > Box(tom).Bottom);
                Assert.True(Box(eve).Left > Box(tom).Right && Box(sue).Left > Box(eve).Right);
                // Ann sits under her parents Tom and Eve.
                float couple = (Box(tom).Left + Box(eve).Right) / 2, annCentre = (Box(ann).Left + Box(ann).Right) / 2;
                Assert.Equal(couple, annCentre, 3);

                using (var image = Draw(view, Path.Combine(_dir, "descendants.png"), dpi))
                {
                    AssertBoxesWithNames(view, image, dpi);
                    // The bracket between Ned's row and his children's.
                    Assert.True(DarkPixels(image, RectangleF.FromLTRB(0, Box(ned).Bottom + 0.02f, image.Width / dpi, Box(tom).Top - 0.02f), dpi) > 0);
                }
            }
        }
    
        [Fact]
        public void FanChartSetsAncestorsInRingsAboveTheRootFathersToTheLeft()
        {
            var dm = Open(true);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.Fan180, Generations = 3 };
            options.RootPerson = ThreeGenerations(dm);

            using (var scratch = new Bitmap(8, 8))
            using (var view = new BasicFan180ChartView(options))
            {
                view.LoadChart(null, new ImageGraphicsGenerator(scratch));
                var graph = view.Graph;
                PointF Centre(FTM.Charting.Shared.Views.Person.PersonView v) => new PointF(v.Bounds.X + v.Bounds.Width / 2, v.Bounds.Y + v.Bounds.Height / 2);
                var root = graph.RootNode.Value;
                var father = graph.RootNode.Parents[0].Value;
                var mother = graph.RootNode.Parents[1].Value;
                var fathersFather = graph.RootNode.Parents[0].Parents[0].Value;

                Assert.Equal(7, graph.NodeCount);
                // The root stands at the bottom, in the middle; her father's line to the left, her mother's to the right.
                Assert.Equal(view.Bounds.Bottom, root.Bounds.Bottom, 3);
                Assert.Equal((view.Bounds.Left + view.Bounds.Right) / 2, Centre(root).X, 2);
                Assert.True(Centre(father).X < Centre(root).X && Centre(mother).X > Centre(root).X);
                Assert.True(Centre(father).Y < root.Bounds.Top);
                Assert.Equal(-45f, father.RadianRotationAngle * 180 / (float)System.Math.PI, 2);
                Assert.Equal(-67.5f, fathersFather.RadianRotationAngle * 180 / (float)System.Math.PI, 2);
                // The whole fan lies in the chart's bounds, which start at (0, 0).
                for (uint i = 0; i < graph.NodeCount; i++)
                    Assert.True(view.Bounds.Contains(RectangleF.Inflate(graph[i].Value.GetRenderedBounds(), -0.001f, -0.001f)));
                Assert.Equal(0, view.Bounds.X, 3);
            }
        }
    
        [Fact]
        public void ChartPageSetupIsSavedWithTheChartAndGivesTheDrawingArea()
        {
            var document = new FTM.Charting.Shared.Utilities.ChartPrintDocument();
            document.Landscape = true;
            // A landscape letter page is kept turned: 11 in. wide, 8.5 in. high.
            document.SetPaperSize(new System.Drawing.Printing.PaperSize("Letter", 1100, 850));
            document.SetMargins(new System.Drawing.Printing.Margins(50, 50, 25, 75));

            var reopened = new FTM.Charting.Shared.Utilities.ChartPrintDocument();
            reopened.Set(new FTM.Shared.XmlUtil.XmlDocUtil(document.GetXML()));

            Assert.True(reopened.Landscape);
            Assert.Equal(new SizeF(11f, 8.5f), reopened.PaperSizeInInches);
            Assert.Equal(new SizeF(10f, 7.5f), reopened.DrawingAreaSizeInInches);
            Assert.Equal(75, reopened.GetMargins().Bottom);
        }
    
        [Fact]
        public void FullCircleFanSetsTheRootInTheMiddleAndFathersLinesToTheLeft()
        {
            var dm = Open(true);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.FanChart, Generations = 3 };
            options.RootPerson = ThreeGenerations(dm);

            using (var scratch = new Bitmap(8, 8))
            using (var view = new BasicFanChartView(options))
            {
                view.LoadChart(null, new ImageGraphicsGenerator(scratch));
                var graph = view.Graph;
                float Degrees(FTM.Charting.Shared.Views.Person.PersonView v) => v.RadianRotationAngle * 180 / (float)System.Math.PI;
                var root = graph.RootNode;

                Assert.Equal(7, graph.NodeCount);
                // The root box is the fan's centre: the middle of the chart.
                Assert.Equal((view.Bounds.Left + view.Bounds.Right) / 2, root.Value.Bounds.X + root.Value.Bounds.Width / 2, 2);
                Assert.Equal((view.Bounds.Top + view.Bounds.Bottom) / 2, root.Value.Bounds.Y + root.Value.Bounds.Height / 2, 2);
                Assert.Equal(new[] { -90f, 90f }, new[] { Degrees(root.Parents[0].Value), Degrees(root.Parents[1].Value) });
                Assert.Equal(new[] { -135f, -45f }, new[] { Degrees(root.Parents[0].Parents[0].Value), Degrees(root.Parents[0].Parents[1].Value) });
                Assert.True(root.Parents[0].Value.GetRenderedBounds().Right < root.Value.Bounds.Left);
            }
        }
    
        [Fact]
        public void VerticalPedigreeSetsTheRootAtTheBottomUnderItsParents()
        {
            var dm = Open(true);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.VerticalPedigree, Generations = 3 };
            options.RootPerson = ThreeGenerations(dm);
            const float dpi = 96;

            using (var scratch = new Bitmap(8, 8))
            using (var view = new BasicGraphChartView(options))
            {
                view.LoadChart(null, new ImageGraphicsGenerator(scratch));
                var root = view.Graph.RootNode;
                RectangleF father = root.Parents[0].Value.Bounds, mother = root.Parents[1].Value.Bounds, ann = root.Value.Bounds;

                // Grandparents on top, parents below them, the root at the bottom under her parents, fathers to the left.
                Assert.Equal(view.Bounds.Bottom, ann.Bottom, 3);
                Assert.True(father.Bottom < ann.Top && root.Parents[0].Parents[0].Value.Bounds.Bottom < father.Top);
                Assert.Equal(father.Y, mother.Y);
                Assert.True(father.Right < mother.Left);
                Assert.Equal((father.Left + father.Right + mother.Left + mother.Right) / 4, (ann.Left + ann.Right) / 2, 3);

                using (var image = Draw(view, Path.Combine(_dir, "vertical.png"), dpi))
                {
                    AssertBoxesWithNames(view, image, dpi);
                }
            }
        }
    
        [Fact]
        public void HourglassSetsAncestorsAboveAndDescendantsBelowTheRoot()
        {
            var dm = Open(true);
            IPerson ann = ThreeGenerations(dm);
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            IPerson bob = Add("Bob /Kay/", Sex.Male), cat = Add("Cat /Kay/", Sex.Female), dan = Add("Dan /Kay/", Sex.Male);
            var family = dm.Relationships.Create(new RelationshipData { Primary = bob, Secondary = ann });
            family.AddChild(cat);
            family.AddChild(dan);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.Hourglass, AncestorGenerations = 3, DescendantsGenerations = 3 };
            options.RootPerson = ann;

            using (var scratch = new Bitmap(8, 8))
            using (var view = new BasicGraphChartView(options))
            {
                view.LoadChart(null, new ImageGraphicsGenerator(scratch));
                RectangleF Box(IPerson p) => view.Graph.GetNode(p.ID).Value.Bounds;
                var root = view.Graph.RootNode;

                Assert.Equal(10, view.Graph.NodeCount);
                // Grandparents, parents, Ann with her husband beside her, their children below, side by side.
                Assert.True(root.Parents[0].Value.Bounds.Bottom < Box(ann).Top && root.Parents[0].Parents[0].Value.Bounds.Bottom < root.Parents[0].Value.Bounds.Top);
                Assert.Equal(Box(ann).Y, Box(bob).Y);
                Assert.True(Box(bob).Left > Box(ann).Right);
                Assert.True(Box(cat).Top > Box(ann).Bottom);
                Assert.Equal(Box(cat).Y, Box(dan).Y);
                Assert.True(Box(dan).Left > Box(cat).Right);
                Assert.Equal((Box(ann).Left + Box(bob).Right) / 2, (Box(cat).Left + Box(dan).Right) / 2, 3);
                Assert.Equal(0, view.Bounds.X, 3);
            }
        }
    

        /// <summary>
        /// The page setup of a chart: the chart print document with letter paper.
        /// </summary>
        private sealed class LetterPrintDocument : FTM.Charting.Shared.Utilities.IChartPrintDocument
        {
            private readonly FTM.Charting.Shared.Utilities.ChartPrintDocument document = new FTM.Charting.Shared.Utilities.ChartPrintDocument();

            public LetterPrintDocument()
            {
                document.SetPaperSize(new System.Drawing.Printing.PaperSize("Letter", 850, 1100));
                document.SetMargins(new System.Drawing.Printing.Margins(50, 50, 50, 50));
            }

            public bool Landscape { get => document.Landscape; set => document.Landscape = value; }
            public System.Drawing.Printing.PrintDocument PrintDocument => document;
            public PointF PaperOriginInInches => document.PaperOriginInInches;
            public SizeF PaperSizeInInches => document.PaperSizeInInches;
            public SizeF DrawingAreaSizeInInches => document.DrawingAreaSizeInInches;
            public PointF HardMargin { get => document.HardMargin; set => document.HardMargin = value; }
            public MarginsF MarginsInInches => document.MarginsInInches;
            public void SetPaperSize(System.Drawing.Printing.PaperSize paperSize) => document.SetPaperSize(paperSize);
            public System.Drawing.Printing.PaperSize GetPaperSize() => document.GetPaperSize();
            public void SetMargins(System.Drawing.Printing.Margins margins) => document.SetMargins(margins);
            public System.Drawing.Printing.Margins GetMargins() => document.GetMargins();
            public int PageCount() => 0;
            public void Set(string xml) => document.Set(new FTM.Shared.XmlUtil.XmlDocUtil(xml));
            public string GetXML() => document.GetXML();
        }

        [Fact]
        public void PedigreeChartIsCutIntoLetterPagesAndSavedToAPictureFile()
        {
            var dm = Open(true);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.StandardPedigree, Generations = 3, Layout = ChartLayoutTypes.Poster };
            options.RootPerson = ThreeGenerations(dm);
            options.IDataService = dm;
            options.ChartPrintDocument = new LetterPrintDocument();
            // Paper of 3 x 3 in. with half-inch margins: 2 x 2 in. of chart a page.
            options.ChartPrintDocument.SetPaperSize(new System.Drawing.Printing.PaperSize("Small", 300, 300));
            string png = Path.Combine(_dir, "pedigree-pages.png");

            using (var generator = new FTM.Charting.Shared.Utilities.BaseChartPageGenerator(options))
            {
                MetaChart chart = generator.MetaChart;
                Assert.Equal(7, chart.FindAllPersonViews().Count);
                RectangleF area = chart.CalculateGadgetsBounds();
                // The chart is cut into 2 x 2 in. pieces: enough pages across and down, each showing its piece.
                Assert.True(chart.Tome.Columns > 1);
                Assert.Equal((int)System.Math.Ceiling(area.Width / 2f), chart.Tome.Columns);
                Assert.Equal((int)System.Math.Ceiling(area.Height / 2f), chart.Tome.Rows);
                Assert.Equal(chart.Tome.Columns * chart.Tome.Rows, chart.Tome.Count);
                Assert.False(chart.MasterPageActive);
                FTM.Charting.Shared.Gadgets.Page last = chart.Tome[chart.Tome.Count - 1];
                Assert.Equal(area.X + (chart.Tome.Columns - 1) * 2f, last.MiddleViewOrigin.X, 3);
                Assert.Equal(area.Y + (chart.Tome.Rows - 1) * 2f, last.MiddleViewOrigin.Y, 3);
                Assert.Equal(chart.Tome.Count, last.PageNumber);

                // Printing a page draws its piece of the chart inside the margins: the root's box on its page.
                var root = chart.FindAllPersonViews().First(v => v.Person == options.RootPerson);
                var rootPage = chart.FindPageWithGadget(root);
                using (var pageImage = new Bitmap(3 * 96, 3 * 96))
                {
                    pageImage.SetResolution(96, 96);
                    using (var renderer = ChartRendererWF.FromImage(pageImage))
                    {
                        rootPage.SetupGraphics(renderer);
                        var args = new DrawableEventArgs(renderer);
                        args.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT, rootPage.Bounds);
                        rootPage.Draw(this, args);
                    }
                    RectangleF shown = RectangleF.Intersect(root.Bounds, new RectangleF(rootPage.MiddleViewOrigin, new SizeF(2, 2)));
                    shown.Offset(0.5f - rootPage.MiddleViewOrigin.X, 0.5f - rootPage.MiddleViewOrigin.Y);
                    shown.Inflate(-0.03f, -0.03f);
                    Assert.True(DarkPixels(pageImage, shown, 96) > 0);
                    Assert.Equal(0, DarkPixels(pageImage, new RectangleF(0, 0, 3, 0.45f), 96));
                }

                FTM.Charting.Shared.Utilities.BaseChartPageGenerator.SaveToFile(chart, ImageFormat.Png, png);
                using (var image = new Bitmap(png))
                {
                    const float dpi = 96;
                    Assert.Equal((int)System.Math.Ceiling(area.Width * dpi), image.Width);
                    foreach (var box in chart.FindAllPersonViews())
                    {
                        RectangleF inImage = box.Bounds;
                        inImage.Offset(-area.X, -area.Y);
                        inImage.Inflate(-0.05f, -0.05f);
                        Assert.True(DarkPixels(image, inImage, dpi) > 10);
                    }
                }
            }
        }

        [Fact]
        public void OnePageLayoutGrowsOneMasterPageToHoldTheWholeChart()
        {
            var dm = Open(true);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.Descendant, Generations = 3, Layout = ChartLayoutTypes.One_Page };
            IPerson ann = ThreeGenerations(dm);
            options.RootPerson = ann.GetParents().Single().Primary;
            options.IDataService = dm;
            options.ChartPrintDocument = new LetterPrintDocument();

            using (var generator = new FTM.Charting.Shared.Utilities.BaseChartPageGenerator(options))
            {
                MetaChart chart = generator.MetaChart;
                Assert.True(chart.MasterPageActive);
                Assert.Single(chart.Tome);
                RectangleF area = chart.CalculateGadgetsBounds();
                RectangleF page = chart.Tome.MasterPage.Bounds;
                Assert.True(page.Width >= area.Width + 1f && page.Height >= area.Height + 1f);
                Assert.Equal(area.Location, chart.Tome.MasterPage.MiddleViewOrigin);
                Assert.Same(chart.Tome.MasterPage, chart.FindPageWithGadget(chart.FindAllPersonViews()[0]));
            }
        }

        [Fact]
        public void SelectingAPersonAndAncestorsSelectsTheBoxAndItsAncestorsOnly()
        {
            var dm = Open(true);
            var options = new BaseChartOptions { ChartReportType = ChartReportType.StandardPedigree, Generations = 3 };
            options.RootPerson = ThreeGenerations(dm);

            using (var scratch = new Bitmap(8, 8))
            using (var view = new FTM.UI.PublishModule.Views.PedigreeGraphChartView(options))
            using (var presenter = new FTM.UI.PublishModule.Views.PedigreeGraphChartViewPresenter { View = view })
            {
                view.LoadChart(null, new ImageGraphicsGenerator(scratch));
                var tom = view.Graph.RootNode.Parents[0];
                presenter.OnSelectPersonAndAllAncestors(tom.Value, System.EventArgs.Empty);
                var selected = new System.Collections.Generic.List<string>();
                for (uint i = 0; i < view.Graph.NodeCount; i++)
                    if (view.Graph[i].Value.Selected)
                        selected.Add(view.Graph[i].Value.Person.Name.FullNameReversed);
                selected.Sort();
                Assert.Equal(new[] { "Fox, Ida", "Lee, Ned", "Lee, Tom" }, selected);

                // Marking takes the right-clicked box and the selected ones; unmarking all clears every mark.
                var args = new FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs();
                args.Add("BOXTYPE", BoxType.Marking_2);
                presenter.OnMarkNodeSelection(view.Graph.RootNode.Value, args);
                Assert.Equal(FTM.Charting.Shared.Views.Person.PersonView.MARKS.MARKING_2, view.Graph.RootNode.Value.Marking);
                Assert.Equal(FTM.Charting.Shared.Views.Person.PersonView.MARKS.MARKING_2, tom.Value.Marking);
                Assert.Equal(FTM.Charting.Shared.Views.Person.PersonView.MARKS.UNMARKED, view.Graph.RootNode.Parents[1].Value.Marking);
                presenter.OnUnmarkAllNodes(null, System.EventArgs.Empty);
                Assert.Equal(FTM.Charting.Shared.Views.Person.PersonView.MARKS.UNMARKED, tom.Value.Marking);
            }
        }
    

        [Theory]
        [InlineData(ChartReportType.StandardPedigree, false, 7)]
        [InlineData(ChartReportType.Descendant, true, 3)]
        // The fan keeps a place for every ancestor of its four generations, known or not.
        [InlineData(ChartReportType.Fan180, false, 15)]
        public void ChartIsMadeByThePublishPageGeneratorAndSavedToAPictureFile(ChartReportType type, bool fromFather, int boxes)
        {
            var dm = Open(true);
            IPerson ann = ThreeGenerations(dm);
            IPerson rootPerson = fromFather ? ann.GetParents().Single().Primary : ann;
            var root = new Microsoft.Practices.CompositeUI.WorkItem();
            root.Services.Add<IDataService>(dm);
            root.State["SelectedPerson"] = rootPerson;
            var options = FTM.UI.PublishModule.Models.ChartOptions.BasicChartOptions.GenerateChartOptions(type);
            options.WorkItem = root;
            string png = Path.Combine(_dir, "publish-" + type + ".png");

            using (var generator = new FTM.UI.PublishModule.Utilities.ChartPageGenerator(options))
            {
                var chart = generator.MetaChart;
                Assert.IsType<FTM.UI.PublishModule.Models.PublishMetaChart>(chart);
                Assert.Same(rootPerson, options.RootPerson);
                Assert.Equal(boxes, chart.FindAllPersonViews().Count);
                Assert.NotEmpty(chart.Tome);
                // The chart's views, title and boxes are owned by the work item, as the publish views are.
                Assert.Contains(chart.CurrentChartViewList()[0], root.Items.Values);

                FTM.UI.PublishModule.Utilities.ChartPageGenerator.SaveToFile(chart, ImageFormat.Png, png);
                RectangleF area = chart.CalculateGadgetsBounds();
                using (var image = new Bitmap(png))
                {
                    Assert.Equal((int)System.Math.Ceiling(area.Width * 96), image.Width);
                    // Under Mono turned boxes draw incompletely (see the README), so the fan's boxes are not looked for.
                    foreach (var box in type == ChartReportType.Fan180 ? new FTM.Charting.Shared.Views.Person.PersonView[0] : chart.FindAllPersonViews().ToArray())
                    {
                        RectangleF inImage = box.Bounds;
                        inImage.Offset(-area.X, -area.Y);
                        inImage.Inflate(-0.05f, -0.05f);
                        Assert.True(DarkPixels(image, inImage, 96) > 10);
                    }
                }
            }
        }
    

        [Fact]
        public void OnePageChartWithTheSubmitterSetsTheSubmitterBlockClearOfTheBoxes()
        {
            var dm = Open(true);
            IPerson ann = ThreeGenerations(dm);
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                dm.Settings.SubmitterInfo = new FTM.Shared.SubmitterInfo { FirstName = "Kim", LastName = "Lee", City = "Leeds" };
                var root = new Microsoft.Practices.CompositeUI.WorkItem();
                root.Services.Add<IDataService>(dm);
                root.State["SelectedPerson"] = ann;
                var options = FTM.UI.PublishModule.Models.ChartOptions.BasicChartOptions.GenerateChartOptions(ChartReportType.StandardPedigree);
                options.WorkItem = root;
                options.Layout = ChartLayoutTypes.One_Page;
                options.HeaderFooterIncludeSubmitterInfo = true;

                using (var generator = new FTM.UI.PublishModule.Utilities.ChartPageGenerator(options))
                {
                    var chart = generator.MetaChart;
                    var submitter = chart.Gadgets.GetList<FTM.UI.PublishModule.Views.SubmitterInfoView>().Single();
                    foreach (var box in chart.FindAllPersonViews())
                        Assert.False(submitter.Bounds.IntersectsWith(box.Bounds));
                    Assert.True(chart.Tome.MasterPage.Bounds.Height >= chart.CalculateGadgetsBounds().Height);
                }

                // Without any header or footer item the one-page chart has no submitter block.
                options.HeaderFooterIncludeSubmitterInfo = false;
                using (var generator = new FTM.UI.PublishModule.Utilities.ChartPageGenerator(options))
                {
                    Assert.Empty(generator.MetaChart.Gadgets.GetList<FTM.UI.PublishModule.Views.SubmitterInfoView>());
                }
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }
        }
    }
}
