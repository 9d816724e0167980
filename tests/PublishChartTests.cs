using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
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
    /// Publish charts (P80): a chart made from a tree file by the chart views and written to an image.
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
    }
}
