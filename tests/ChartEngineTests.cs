using System.Drawing;
using System.Linq;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Data;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The chart engine's (012) gadgets: a view finds the box under a point through its margins and origin.
    /// </summary>
    public class ChartEngineTests
    {
        [Fact]
        public void View_HitsAChildBoxThroughItsMarginsAndOrigin()
        {
            // A 1 in. view at (1,1) with a quarter-inch margin, scrolled so its content starts at (2,2):
            // a child box at (2.5,2.5) in the content sits at (1.75,1.75) on the page.
            var view = new ViewRect(new RectangleF(1, 1, 1, 1), new PointF(2, 2));
            view.Margins = new MarginsF(0.25f, 0.25f, 0.25f, 0.25f);
            var box = new ViewRect(new RectangleF(2.5f, 2.5f, 0.2f, 0.2f), PointF.Empty);
            view.AddContentGadget(box);

            Assert.Same(box, view.HitGadget(new PointF(1.8f, 1.8f)));
            Assert.Same(view, view.HitGadget(new PointF(1.6f, 1.6f)));
        }

        // A segment from left of a box to above it meets the box only where it cuts the corner;
        // passing outside the corner it crosses the edges' lines but not the edges.
        [Theory]
        [InlineData(-4, 6, 6, -4, true)]
        [InlineData(-4, 2, 2, -4, false)]
        public void LineMeetsABoxOnlyWhereItCrossesAnEdge(int ax, int ay, int bx, int by, bool meets)
        {
            Assert.Equal(meets, LineUtils.Intersects(new LineF(new PointF(ax, ay), new PointF(bx, by)), new RectangleF(0, 0, 10, 10)));
            Assert.Equal(meets, LineUtils.Intersects(new Line(new Point(ax, ay), new Point(bx, by)), new Rectangle(0, 0, 10, 10)));
        }
    }

    /// <summary>
    /// The chart engine lays out a pedigree read from a tree file.
    /// </summary>
    public class ChartPedigreeLayoutTests : TreeFileTestBase
    {
        public ChartPedigreeLayoutTests() : base("ChartPedigree") { }

        [Fact]
        public void ThreeGenerationPedigree_EachGenerationInItsColumnAndChildrenCentredOnTheirParents()
        {
            var dm = Open(true);
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            void Parents(IPerson child, IPerson father, IPerson mother) =>
                dm.Relationships.Create(new RelationshipData { Primary = father, Secondary = mother }).AddChild(child);
            IPerson ann = Add("Ann /Lee/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male), eve = Add("Eve /Ray/", Sex.Female);
            IPerson ned = Add("Ned /Lee/", Sex.Male), ida = Add("Ida /Fox/", Sex.Female), abe = Add("Abe /Ray/", Sex.Male), una = Add("Una /Oak/", Sex.Female);
            Parents(ann, tom, eve);
            Parents(tom, ned, ida);
            Parents(eve, abe, una);

            // Book boxes 2.25 x 1.5 in.; Perfect spacing: 0.5 in. between generations, 0.125 in. between boxes.
            using (var graph = new PersonPRGraph())
            {
                graph.InitializeGraph(ann, 3, new BaseChartOptions(), null, null);
                RectangleF Box(IPerson p) => graph.GetNode(p.ID).Value.Bounds;

                Assert.Equal(new[] { 1, 2, 4 }, new[] { 0, -1, -2 }.Select(g => graph.GetGenerationLists()[g].Count));
                Assert.Equal(new[] { 0f, 2.75f, 2.75f, 5.5f, 5.5f, 5.5f, 5.5f }, new[] { ann, tom, eve, ned, ida, abe, una }.Select(p => Box(p).X));
                // Grandparents stacked top down, each parent centred on its parents, the root on its parents.
                Assert.Equal(new[] { 0f, 1.625f, 3.25f, 4.875f }, new[] { ned, ida, abe, una }.Select(p => Box(p).Y));
                Assert.Equal(0.8125f, Box(tom).Y, 4);
                Assert.Equal(4.0625f, Box(eve).Y, 4);
                Assert.Equal(2.4375f, Box(ann).Y, 4);
            }
        }

        [Fact]
        public void BookBoxesShrinkToTheirTextAndAreStackedByTheirOwnHeights()
        {
            var dm = Open(true);
            IPerson Add(string name) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Unknown });
            IPerson ann = Add("Ann /Lee/"), tom = Add("Tom /Lee/"), eve = Add("Eve /Ray/");
            ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                Date.CreateInstance(SDNDate.Encode(1870, 3, 2)), null));
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = eve }).AddChild(ann);

            using (var scratch = new Bitmap(8, 8))
            using (var graph = new PersonPRGraph())
            {
                graph.InitializeGraph(ann, 2, new BaseChartOptions(), null, new ImageGraphicsGenerator(scratch));
                RectangleF Box(IPerson p) => graph.GetNode(p.ID).Value.Bounds;

                // A book box keeps its width and takes its text's height, at most the chosen 1.5 in.
                Assert.Equal(2.25f, Box(tom).Width);
                Assert.InRange(Box(eve).Height, 0.1f, Box(tom).Height - 0.05f);
                Assert.True(Box(tom).Height < 1.5f);
                Assert.Equal(Box(tom).Bottom + 0.125f, Box(eve).Y, 4);
            }
        }
    }
}
