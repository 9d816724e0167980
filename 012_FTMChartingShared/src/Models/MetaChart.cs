using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using FTM.Data;
using FTM.Shared;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The whole chart: the chart views the chart type's factory makes from the chart options, the
    /// title, and the pages of the tome the views are printed on. With a paged layout the views'
    /// area is cut into pages of the print document's drawing area, Columns across and Rows down;
    /// with the one-page layout a single master page grows to hold the whole chart.
    /// Sent to gadgets as GadgetLoaded's METACHART entry.
    /// </summary>
    public class MetaChart : ViewRect
    {
        protected BaseChartOptions chartOptions;
        protected Tome tome = new Tome();
        protected IChartPrintDocument chartPrintDoc;
        protected IList<IGraphChartView> chartViews = new List<IGraphChartView>();
        protected IGadget titleGadget;
        protected IGadget submitterInfoGadget;

        /// <summary>
        /// The gap between two pages laid side by side on screen, in chart units.
        /// </summary>
        protected float pageSeparation = 0.25f;

        public BaseChartOptions ChartOptions
        {
            get { return chartOptions; }
            set { chartOptions = value; }
        }

        public IChartPrintDocument ChartPrintDocument
        {
            get { return chartPrintDoc; }
            set { chartPrintDoc = value; }
        }

        /// <summary>
        /// The tree the chart is read from (its settings hold the submitter).
        /// </summary>
        public DataManager DataManager { get; set; }

        /// <summary>
        /// The chart's pages.
        /// </summary>
        public Tome Tome
        {
            get { return tome; }
        }

        /// <summary>
        /// Whether one master page holds the whole chart (the one-page layout).
        /// </summary>
        public bool MasterPageActive
        {
            get { return tome.MasterPage != null; }
        }

        /// <summary>
        /// The strip between the first page and the next one to its right (the pages' divider).
        /// </summary>
        public RectangleF PageSeparation
        {
            get
            {
                RectangleF first = tome.Count > 0 ? tome[0].Bounds : RectangleF.Empty;
                return new RectangleF(first.Right, first.Top, pageSeparation, first.Height);
            }
        }

        /// <summary>
        /// The gadgets selected on the chart's pages, each once.
        /// </summary>
        public new HashSet<IGadget> SelectedGadgets()
        {
            HashSet<IGadget> selected = new HashSet<IGadget>();
            foreach (Page page in MasterPageActive ? new List<Page> { tome.MasterPage } : (IList<Page>)tome)
            {
                using (GadgetSack pageSelected = page.SelectedGadgets)
                {
                    foreach (IGadget gadget in pageSelected)
                    {
                        selected.Add(gadget);
                    }
                }
            }
            return selected;
        }

        /// <summary>
        /// The listener the chart's gadgets send their scroll actions to; none without a page control.
        /// </summary>
        public virtual ActionListener ScrollActionListener
        {
            get { return null; }
        }

        #region Loading

        /// <summary>
        /// Makes the chart anew: the views from the chart type's factory, the title and submitter
        /// gadgets, then the pages; the gadgets are then told they are loaded.
        /// </summary>
        public virtual void LoadChart()
        {
            Reset(false, false);
            if (chartOptions == null || chartPrintDoc == null)
            {
                return;
            }
            RectangleF templatePageRect = CalculatePageLogicalContentTemplateRectangle();
            using (GadgetSack gadgets = GetGadgets(templatePageRect))
            {
                foreach (IGadget gadget in gadgets.ToList())
                {
                    Gadgets.Add(gadget);
                }
            }
            Paginate(templatePageRect);

            GadgetLoadedEventArgs loaded = new GadgetLoadedEventArgs();
            loaded.Add(EventArgConstants.GRAPHICSGENERATOR, graphicsGenerator);
            loaded.Add(EventArgConstants.METACHART, this);
            GadgetsLoaded(loaded);
        }

        /// <summary>
        /// The chart's gadgets in a sack of their own (the chart preview makes them on a worker
        /// and moves them into Gadgets when done): the views from the chart type's factory, which
        /// become the chart's views, then the title and submitter gadgets.
        /// </summary>
        public GadgetSack GetGadgets(RectangleF templatePageRect)
        {
            GadgetSack gadgets = new GadgetSack(this);
            if (chartOptions == null || chartPrintDoc == null)
            {
                return gadgets;
            }
            IChartViewFactory factory = GenerateViewFactory(templatePageRect);
            IList<IGraphChartView> views = factory.GenerateViews(graphicsGenerator, chartOptions, 1);
            MoveViews(views, chartViews, gadgets);
            if (chartViews.Count > 0)
            {
                titleGadget = GetTitleGadget(chartViews);
                if (titleGadget != null)
                {
                    gadgets.Add(titleGadget);
                }
                submitterInfoGadget = GetSubmitterInfoGadget(chartViews, DataManager);
                if (submitterInfoGadget != null)
                {
                    gadgets.Add(submitterInfoGadget);
                }
            }
            return gadgets;
        }

        /// <summary>
        /// Cuts the loaded gadgets into the tome's pages (see GeneratePages); the template page is
        /// the options' own (CalculatePageLogicalContentTemplateRectangle).
        /// </summary>
        public void Paginate(RectangleF templatePageRect)
        {
            GeneratePages();
        }

        /// <summary>
        /// Tells the gadgets of every page that they are loaded.
        /// </summary>
        public void GadgetsLoaded(GadgetLoadedEventArgs args)
        {
            foreach (Page page in tome)
            {
                page.GadgetLoaded(args);
            }
        }

        /// <summary>
        /// The factory of the options' chart type (book layouts take the book factories).
        /// </summary>
        protected virtual IChartViewFactory GenerateViewFactory(RectangleF templatePageRect)
        {
            bool book = chartOptions.Layout == ChartLayoutTypes.Book;
            switch (chartOptions.ChartReportType)
            {
                case ChartReportType.StandardPedigree:
                    return book ? GenerateStandardPedigreeBookViewFactory(templatePageRect) : GenerateStandardPedigreeViewFactory(templatePageRect);
                case ChartReportType.Descendant:
                case ChartReportType.DescendantChart:
                    return book ? GenerateGraphChartBookViewFactory(templatePageRect) : GenerateDescendantChartViewFactory(templatePageRect);
                case ChartReportType.FanChart:
                    return GenerateFanChartViewFactory(templatePageRect);
                case ChartReportType.Fan180:
                    return GenerateFan180ChartViewFactory(templatePageRect);
                case ChartReportType.AllInOneFanChart:
                case ChartReportType.AllInOneDescendantAncestorChart:
                    return GenerateAllInOneChartViewFactory(templatePageRect);
                case ChartReportType.ExtendedFamily:
                case ChartReportType.ExtendedFamilyChart:
                    return GenerateExtendedFamilyChartViewFactory(templatePageRect);
                default:
                    return book ? GenerateGraphChartBookViewFactory(templatePageRect) : GenerateGraphChartViewFactory(templatePageRect);
            }
        }

        protected virtual IChartViewFactory GenerateStandardPedigreeViewFactory(RectangleF templatePageRect)
        {
            return new BasicPedigreeGraphChartViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateStandardPedigreeBookViewFactory(RectangleF templatePageRect)
        {
            return new BasicPedigreeGraphChartBookViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateDescendantChartViewFactory(RectangleF templatePageRect)
        {
            return new BasicDescendantChartViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateFanChartViewFactory(RectangleF templatePageRect)
        {
            return new BasicFanChartViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateFan180ChartViewFactory(RectangleF templatePageRect)
        {
            return new BasicFan180ChartViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateAllInOneChartViewFactory(RectangleF templatePageRect)
        {
            return new BasicAllInOneChartViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateExtendedFamilyChartViewFactory(RectangleF templatePageRect)
        {
            return new BasicExtendedFamilyChartViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateGraphChartViewFactory(RectangleF templatePageRect)
        {
            return new BasicGraphChartViewFactory(templatePageRect);
        }

        protected virtual IChartViewFactory GenerateGraphChartBookViewFactory(RectangleF templatePageRect)
        {
            return new BasicGraphChartBookViewFactory(templatePageRect);
        }

        /// <summary>
        /// Moves the views from src to dest and into the gadgets; src is left empty.
        /// </summary>
        protected virtual void MoveViews(IList<IGraphChartView> src, IList<IGraphChartView> dest, GadgetSack gadgets)
        {
            foreach (IGraphChartView view in src)
            {
                dest.Add(view);
                gadgets.Add(view);
            }
            src.Clear();
        }

        /// <summary>
        /// The chart's title, set above the views.
        /// </summary>
        protected virtual IGadget GetTitleGadget(IList<IGraphChartView> views)
        {
            BasicChartTitleView gadget = new BasicChartTitleView(this, views);
            using (Graphics graphics = graphicsGenerator.CreateGraphics())
            {
                graphics.PageUnit = chartOptions.GraphicsUnit;
                gadget.SizeAndPosition(graphics, RectangleF.Empty);
            }
            return gadget;
        }

        /// <summary>
        /// The submitter's block; none in the base chart.
        /// </summary>
        protected virtual IGadget GetSubmitterInfoGadget(IList<IGraphChartView> views, DataManager dataManager)
        {
            return null;
        }

        #endregion

        #region Pages

        /// <summary>
        /// Cuts the chart into the tome's pages: the pages needed for the gadgets' area, each page
        /// showing its part of the chart in its middle view; the one-page layout makes one master
        /// page as large as the chart.
        /// </summary>
        protected virtual void GeneratePages()
        {
            ClearPages();
            if (chartViews.Count == 0)
            {
                return;
            }
            RectangleF chartBounds = CalculateGadgetsBounds();
            MarginsF margins = chartPrintDoc.MarginsInInches;
            SizeF paper = chartPrintDoc.PaperSizeInInches;
            RectangleF template = CalculatePageLogicalContentTemplateRectangle();
            if (chartOptions.Layout == ChartLayoutTypes.One_Page)
            {
                Page master = NewPage(0);
                float width = Math.Max(paper.Width, chartBounds.Width + margins.Left + margins.Right);
                float height = Math.Max(paper.Height, chartBounds.Height + margins.Top + margins.Bottom);
                master.Bounds = new RectangleF(0, 0, width, height);
                master.MiddleViewOrigin = chartBounds.Location;
                tome.MasterPage = master;
                tome.Columns = tome.Rows = 1;
                return;
            }
            Size pages = CalculatePagesNeeded(chartBounds, template, chartOptions.Layout, CountBookItems(), false);
            tome.Columns = pages.Width;
            tome.Rows = pages.Height;
            for (int row = 0; row < pages.Height; row++)
            {
                for (int column = 0; column < pages.Width; column++)
                {
                    Page page = NewPage(row * pages.Width + column);
                    page.Bounds = new RectangleF(column * (paper.Width + pageSeparation), row * (paper.Height + pageSeparation), paper.Width, paper.Height);
                    page.MiddleViewOrigin = new PointF(chartBounds.X + column * template.Width, chartBounds.Y + row * template.Height);
                }
            }
        }

        Page NewPage(int index)
        {
            Page page = new Page(chartOptions);
            page.PageNumber = chartOptions.FirstPageIndex + index + 1;
            page.Margins = chartPrintDoc.MarginsInInches;
            foreach (IGadget gadget in Gadgets.ToList())
            {
                page.AddContentGadget(gadget);
                (gadget as BaseGadget)?.AddPageUser(page);
            }
            tome.Add(page);
            return page;
        }

        void ClearPages()
        {
            foreach (Page page in tome)
            {
                page.Dispose();
            }
            if (tome.MasterPage != null && !tome.Contains(tome.MasterPage))
            {
                tome.MasterPage.Dispose();
            }
            tome.Clear();
            tome.MasterPage = null;
            tome.Columns = tome.Rows = 0;
        }

        /// <summary>
        /// Pages across (Width) and down (Height) the area needs, cut into pieces of the template
        /// page's size; at least one page; a one-page layout needs one, a book one per book item.
        /// </summary>
        public virtual Size CalculatePagesNeeded(RectangleF area, RectangleF templatePageRect, ChartLayoutTypes layout, uint bookItems, bool citationsInclude)
        {
            if (layout == ChartLayoutTypes.One_Page)
            {
                return new Size(1, 1);
            }
            if (layout == ChartLayoutTypes.Book)
            {
                return new Size(1, (int)Math.Max(1, bookItems));
            }
            int across = templatePageRect.Width > 0 ? (int)Math.Ceiling(area.Width / templatePageRect.Width) : 1;
            int down = templatePageRect.Height > 0 ? (int)Math.Ceiling(area.Height / templatePageRect.Height) : 1;
            return new Size(Math.Max(1, across), Math.Max(1, down));
        }

        /// <summary>
        /// The chart views a book chart prints, one a page.
        /// </summary>
        public uint CountBookItems()
        {
            return (uint)chartViews.Count;
        }

        /// <summary>
        /// A page's content area at the origin: the paper less the print document's margins.
        /// </summary>
        public RectangleF CalculatePageLogicalContentTemplateRectangle()
        {
            if (chartPrintDoc == null)
            {
                return RectangleF.Empty;
            }
            return new RectangleF(PointF.Empty, chartPrintDoc.DrawingAreaSizeInInches);
        }

        /// <summary>
        /// The area the chart's gadgets (views, title, text) take together.
        /// </summary>
        public RectangleF CalculateGadgetsBounds()
        {
            return BoundableUtils.Bounds(Gadgets.ToList());
        }

        /// <summary>
        /// The area of the views and the title.
        /// </summary>
        public RectangleF CalculateFullDrawingArea(IList<IGraphChartView> views)
        {
            RectangleF area = BoundableUtils.Bounds(views);
            if (titleGadget != null)
            {
                area = RectangleF.Union(area, titleGadget.Bounds);
            }
            return area;
        }

        /// <summary>
        /// The area the chart's gadgets take (see CalculateFullDrawingArea(GadgetSack)).
        /// </summary>
        public RectangleF CalculateFullDrawingArea()
        {
            return CalculateFullDrawingArea(Gadgets);
        }

        /// <summary>
        /// The area of the gadgets given.
        /// </summary>
        public RectangleF CalculateFullDrawingArea(GadgetSack gadgets)
        {
            return BoundableUtils.Bounds(gadgets.ToList());
        }

        /// <summary>
        /// The area the pages take laid side by side (the master page alone when active).
        /// </summary>
        public RectangleF TotalPagesBounds()
        {
            if (MasterPageActive)
            {
                return tome.MasterPage.Bounds;
            }
            RectangleF bounds = RectangleF.Empty;
            foreach (Page page in tome)
            {
                bounds = bounds.IsEmpty ? page.Bounds : RectangleF.Union(bounds, page.Bounds);
            }
            return bounds;
        }

        /// <summary>
        /// TotalPagesBounds in the graphics' device units, zoomed as the chart options say.
        /// </summary>
        public Rectangle TotalPagesDeviceBounds(Graphics graphics)
        {
            GraphicsState state = graphics.Save();
            try
            {
                SetupGraphicsFromChartOptions(chartOptions, graphics);
                RectangleF device = GraphicsUtils.TransformRectangle(graphics, CoordinateSpace.Device, CoordinateSpace.World, TotalPagesBounds());
                return Rectangle.Ceiling(device);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// Lays the pages out again on screen; the chart has no parent control here.
        /// </summary>
        public virtual void RepositionPagesWithinParent(SCROLLBARHINT hint)
        {
        }

        public virtual void RepositionPagesWithinParent(Graphics graphics, SCROLLBARHINT hint)
        {
        }

        /// <summary>
        /// Puts the pages back at their places in chart space (the client area is where they are
        /// shown).
        /// </summary>
        public virtual void RepositionPages(Graphics graphics, Rectangle clientRect)
        {
            foreach (Page page in tome)
            {
                page.Offset = PointF.Empty;
            }
        }

        /// <summary>
        /// Asks for every page to be drawn again; the chart has no control to draw on here.
        /// </summary>
        public virtual void InvalidateAllPages()
        {
        }

        /// <summary>
        /// The first page that shows the gadget, or null.
        /// </summary>
        public Page FindPageWithGadget(IGadget gadget)
        {
            foreach (Page page in MasterPageActive ? new List<Page> { tome.MasterPage } : (IList<Page>)tome)
            {
                if (page.GadgetInPageContent(gadget))
                {
                    return page;
                }
            }
            return null;
        }

        /// <summary>
        /// The person boxes of every chart view.
        /// </summary>
        public IList<PersonView> FindAllPersonViews()
        {
            List<PersonView> personViews = new List<PersonView>();
            foreach (IGraphChartView view in chartViews)
            {
                foreach (IGadget gadget in view.GetGadgetsAndPersonViewGadgets())
                {
                    if (gadget is PersonView)
                    {
                        personViews.Add((PersonView)gadget);
                    }
                }
            }
            return personViews;
        }

        /// <summary>
        /// The page unit and zoom of the chart options.
        /// </summary>
        public void SetupGraphicsFromChartOptions(BaseChartOptions chartOptions, Graphics graphics)
        {
            chartOptions.SetupGraphicsFromChartOptions(graphics);
        }

        #endregion

        #region Views

        public IList<IGraphChartView> CurrentChartViewList()
        {
            return new List<IGraphChartView>(chartViews);
        }

        /// <summary>
        /// Forgets the saved chart state (whose chart it is stays with the options' root person).
        /// </summary>
        public void ResetChartState()
        {
            chartOptions?.ChartState.Reset();
        }

        /// <summary>
        /// Keeps whose chart it is and the marks on the first view's boxes before the chart is
        /// made again (see ChartState.SnapShotState).
        /// </summary>
        public void SnapShotChartState()
        {
            if (chartOptions != null && chartViews.Count > 0)
            {
                chartOptions.ChartState.SnapShotState(chartOptions, chartViews[0]);
            }
        }

        /// <summary>
        /// Puts the kept marks back on the boxes of the chart's views, as the level asks (see
        /// ChartState.Restore).
        /// </summary>
        public void RestoreChartState(ChartStateLevel chartStateLevel)
        {
            if (chartOptions == null)
            {
                return;
            }
            foreach (IGraphChartView view in chartViews)
            {
                chartOptions.ChartState.Restore(chartOptions, view, chartStateLevel);
            }
        }

        /// <summary>
        /// Drops the pages and views; with deleteTextGadgets the text boxes go too, with
        /// deleteImages the pictures.
        /// </summary>
        public virtual void Reset(bool deleteImages, bool deleteTextGadgets)
        {
            ClearPages();
            foreach (IGraphChartView view in chartViews)
            {
                Gadgets.Remove(view);
                view.Dispose();
            }
            chartViews.Clear();
            foreach (IGadget gadget in new[] { titleGadget, submitterInfoGadget })
            {
                if (gadget != null)
                {
                    Gadgets.Remove(gadget);
                    gadget.Dispose();
                }
            }
            titleGadget = submitterInfoGadget = null;
            foreach (IGadget gadget in Gadgets.ToList())
            {
                if ((deleteTextGadgets && gadget is BasicTextAnywhereView) || (deleteImages && gadget is PersonImageGadget))
                {
                    Gadgets.Remove(gadget);
                    gadget.Dispose();
                }
            }
        }

        public virtual BasicHeaderTextView HeaderTextViewFactory(int pageNumber, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc)
        {
            return new BasicHeaderTextView(pageNumber, chartOptions, chartPrintDoc);
        }

        public virtual BasicFooterTextView FooterTextViewFactory(int pageNumber, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc, SubmitterInfo submitterInfo)
        {
            return new BasicFooterTextView(pageNumber, chartOptions, chartPrintDoc, submitterInfo);
        }

        public virtual BasicTextAnywhereView TextAnywhereViewFactory()
        {
            return new BasicTextAnywhereView(string.Empty, chartOptions, chartPrintDoc, graphicsGenerator);
        }

        public virtual BasicTextAnywhereView TextAnywhereViewFactory(TextGadgetMetaData metaData)
        {
            return new BasicTextAnywhereView(this, metaData);
        }

        #endregion

        public override void Dispose()
        {
            Reset(true, true);
            base.Dispose();
        }
    }
}
