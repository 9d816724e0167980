/*
 * Adapts the shared MetaChart to the publish module. It supplies a concrete view factory for each
 * chart type, builds the title and submitter-info gadgets, and hands page repositioning, hit tests
 * and zoom-to-fit to an origin control and a scroller. Views, moved views and gadgets it creates
 * are added to the work item's Items when a work item is set, and are tracked by nothing when it
 * is not. Publish messages are only queued by EnqueueEvent; Activate later folds them into one
 * reload. OriginControl must be set before any gadget is made, because its setter also supplies
 * the graphics used for measuring.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using FTM.Data;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Views;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Drawing;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Views.Controls;
using FTM.UI.PublishModule.Views;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PublishModule.Models
{
    public class PublishMetaChart : MetaChart
    {
        /// <summary>
        /// Shown control, read by ContainerClientRect, InvalidateAllPages and the visible-page
        /// lookups; the OriginControl setter also makes it the graphics generator.
        /// </summary>
        protected OriginControl originControl;
        /// <summary>
        /// Operations that need page positions cast this to PageScrollster; the repositioning
        /// methods skip their work when the cast fails.
        /// </summary>
        protected Scrollster scrollster;

        /* WorkItem we owe our childrens to */
        protected WorkItem _workItem;

        /* triggered by publish messages */
        protected Queue<KeyValuePair<PublishMessageFlags, object>> eventQueue = new Queue<KeyValuePair<PublishMessageFlags, object>>();

        #region PROPERTIES

        public OriginControl OriginControl
        {
            get { return originControl; }
            // Assigning both fields means gadget text is measured with graphics from the same
            // control the chart is drawn on.
            set { graphicsGenerator = value; originControl = value; }
        }

        public Scrollster Scrollster
        {
            // Write-only; ScrollActionListener reads through it, so it has to be set before that
            // property is used.
            set { scrollster = value; }
        }

        public override ActionListener ScrollActionListener
        {
            get { return scrollster.ScrollActionListener; }
        }

        /// <summary>
        /// DataManager becomes null when the registered IDataService is not a DataManager. A book's
        /// chart made from its saved chart and the data service alone (ChartPageGenerator) has no
        /// work item: its gadgets are then owned by no work item.
        /// </summary>
        public WorkItem WorkItem { set { _workItem = value; DataManager = _workItem?.Services.Get<IDataService>() as DataManager; } }
        /// <summary>
        /// FitPagesToFitContainerClientRect uses this as the area the zoom must fit into.
        /// </summary>
        public virtual Rectangle ContainerClientRect
        {
            get { return originControl.ClientRectangle; }
        }


        #endregion

        public PublishMetaChart()
        {
        }

        /* Event Queuing */
        public void EnqueueEvent(KeyValuePair<PublishMessageFlags, object> item)
        {
            // Nothing is acted on here; the message waits until Activate drains the queue.
            eventQueue.Enqueue(item);
        }

        /* Event Queuing */
        public void ClearEventQueue()
        {
            eventQueue.Clear();
        }

        /// <summary>
        /// Each of these overrides pairs one chart type with its publish-module factory, built over
        /// the template page rectangle.
        /// </summary>
        protected override IChartViewFactory GenerateExtendedFamilyChartViewFactory(RectangleF templatePageRect)
        {
            return new ExtendedFamilyChartViewFactory(templatePageRect);
        }
        protected override IChartViewFactory GenerateFan180ChartViewFactory(RectangleF templatePageRect)
        {
            return new Fan180ChartViewFactory(templatePageRect);
        }
        protected override IChartViewFactory GenerateAllInOneChartViewFactory(RectangleF templatePageRect)
        {
            return new AllInOneChartViewFactory(templatePageRect);
        }
       
        protected override IChartViewFactory GenerateDescendantChartViewFactory(RectangleF templatePageRect)
        {
            return new DescendantChartViewFactory(templatePageRect);
        }

        protected override IChartViewFactory GenerateFanChartViewFactory(RectangleF templatePageRect)
        {
            return new FanChartViewFactory(templatePageRect);
        }

        protected override IChartViewFactory GenerateGraphChartViewFactory(RectangleF templatePageRect)
        {
            return new GraphChartViewFactory(templatePageRect);
        }

        /// <summary>
        /// For the book layout, a descendant chart whose options name a direct descendant gets the
        /// descendant book factory; every other chart gets the generic graph book factory.
        /// </summary>
        protected override IChartViewFactory GenerateGraphChartBookViewFactory(RectangleF templatePageRect)
        {
            IChartViewFactory chartViewFactory = null;

            // if it's a descendant chart, and the root person is a direct descendant
            if (chartOptions.ChartReportType == ChartReportType.DescendantChart && chartOptions.DirectDescendantPerson != null)
            {
                chartViewFactory = new DescendantChartBookViewFactory(templatePageRect);
            }
            else
            {
                chartViewFactory = new GraphChartBookViewFactory(templatePageRect);
            }

            return chartViewFactory;
        }
        protected override IChartViewFactory GenerateStandardPedigreeViewFactory(RectangleF templatePageRect)
        {
            return new PedigreeGraphChartViewFactory(templatePageRect);
        }
        protected override IChartViewFactory GenerateStandardPedigreeBookViewFactory(RectangleF templatePageRect)
        {
            return new PedigreeGraphChartBookViewFactory(templatePageRect);
        }

        /// <summary>
        /// Each source view is registered in the work item's Items before the base class moves it.
        /// Without a work item, only the move happens.
        /// </summary>
        protected override void MoveViews(IList<IGraphChartView> src, IList<IGraphChartView> dest, GadgetSack gadgets)
        {
            /* track which views were moved so we don't leak */
            foreach (var o in src)
            {
                _workItem?.Items.Add(o);
            }

            base.MoveViews(src, dest, gadgets);
        }

        protected override IGadget GetTitleGadget(IList<IGraphChartView> views)
        {
            // The title gadget is registered with the work item, then sized and placed against an
            // empty rectangle.
            var gadget = new ChartTitleView(this, views);
            _workItem?.Items.Add(gadget);
            Graphics graphics = graphicsGenerator.CreateGraphics();
            // Measuring happens in the chart's own graphics unit, so the gadget's size matches the
            // units its location is given in.
            graphics.PageUnit = chartOptions.GraphicsUnit;

            using (graphics)
            {
                gadget.SizeAndPosition(graphics, RectangleF.Empty);

                // A stored title position replaces only the computed location; the size from
                // SizeAndPosition is kept.
                if (chartOptions.ChartTitlePosition != RectangleF.Empty)
                {
                    gadget.Location = chartOptions.ChartTitlePosition.Location;
                }
            }

            return gadget;
        }

        protected override IGadget GetSubmitterInfoGadget(IList<IGraphChartView> views, DataManager dataManager)
        {
            /* don't show if the person did't specify it */
            SubmitterInfoView submitterInfoGadget = null;

            // Returns null unless the layout is one page and at least one of the four
            // header/footer items is switched on.
            if (chartOptions.Layout == ChartLayoutTypes.One_Page)
            {
                if (chartOptions.HeaderFooterIncludeSubmitterInfo == true ||
                chartOptions.HeaderFooterIncludeDate == true ||
                chartOptions.HeaderFooterIncludeTime == true ||
                chartOptions.HeaderFooterPrintCreatedWithFTM == true)
                {
                    var fullDrawingArea = CalculateFullDrawingArea(views);
                    // Combined bounds of all views; the gadget is moved below these when it
                    // overlaps the chart.
                    var needBoundsToIntersectWith = BoundableUtils.Bounds(views);
                    var submitterInfo = dataManager.Settings.SubmitterInfo;
                    submitterInfoGadget = new SubmitterInfoView(chartOptions as BasicChartOptions, chartPrintDoc, fullDrawingArea, submitterInfo);
                    _workItem?.Items.Add(submitterInfoGadget);
                    Graphics graphics = graphicsGenerator.CreateGraphics();
                    graphics.PageUnit = chartOptions.GraphicsUnit;

                    using (graphics)
                    {
                        submitterInfoGadget.SizeAndPosition(graphics);

                        // Only a gadget the user has not placed, and whose bounds touch the views'
                        // combined bounds, is checked further. The individual gadgets and person
                        // boxes of the last view are then tested one by one, so that overlap with
                        // empty space inside the bounds does not move it.
                        if (submitterInfoGadget.UserPositioned == false &&
                        needBoundsToIntersectWith.IntersectsWith(submitterInfoGadget.Bounds) == true)
                        {
                            var view = views[views.Count - 1];
                            var reposition = false;
                            var allViewsAndGadgets = view.GetGadgetsAndPersonViewGadgets();

                            for (int i = 0; i < allViewsAndGadgets.Count; i++)
                            {
                                var g = allViewsAndGadgets[i];
                                var pv = g as FTM.Charting.Shared.Views.Person.PersonView;

                                if (pv != null)
                                {
                                    // A person view is tested with its rendered bounds, and then,
                                    // if that did not already hit, with its plain Bounds.
                                    if (submitterInfoGadget.Bounds.IntersectsWith(pv.GetRenderedBounds()) == true)
                                    {
                                        reposition = true;
                                    }
                                }

                                if (g != null && reposition == false)
                                {
                                    if (submitterInfoGadget.Bounds.IntersectsWith(g.Bounds) == true)
                                    {
                                        reposition = true;
                                    }
                                }

                                if (reposition == true)
                                {
                                    // On the first real overlap the gadget keeps its X and drops
                                    // to 0.125 chart units below the combined bounds. For example,
                                    // with a bottom of 10 it goes to Y = 10.125.
                                    var pt = new PointF(submitterInfoGadget.Location.X, needBoundsToIntersectWith.Bottom + 0.125f);
                                    submitterInfoGadget.Location = pt;
                                    break;
                                }
                            }

                            allViewsAndGadgets.Clear();
                            allViewsAndGadgets = null;
                        }
                    }
                }
            }

            return submitterInfoGadget;
        }

        /// <summary>
        /// Has no effect unless the scroller is a PageScrollster; the overload below does the same
        /// with a caller-supplied Graphics.
        /// </summary>
        public override void RepositionPagesWithinParent(SCROLLBARHINT hint)
        {
            var pageScrollster = scrollster as PageScrollster;

            if (pageScrollster != null)
            {
                pageScrollster.RepositionPages(hint);
            }
        }

        public override void RepositionPagesWithinParent(Graphics graphics, SCROLLBARHINT hint)
        {
            var pageScrollster = scrollster as PageScrollster;

            if (pageScrollster != null)
            {
                pageScrollster.RepositionPages(graphics, hint);
            }
        }
        
        public override void InvalidateAllPages()
        {
            // Passing true also invalidates the control's child controls, so every page control
            // repaints.
            originControl.Invalidate(true);
        }

        /* called by Publish in response to MSG to reload chart */
        internal void Activate()
        {
            // All queued flags are ORed together and the message objects are ignored, so any
            // number of messages, duplicates included, lead to a single pass.
            PublishMessageFlags pms = PublishMessageFlags.NONE;

            // process each message in the queue 
            while (eventQueue.Count != 0)
            {
                var pair = eventQueue.Dequeue();

                // handle the message 
                pms |= pair.Key;
            }

            // The title is generated before any reload, so a reload triggered in the same pass
            // sees the new title.
            if ((pms & PublishMessageFlags.GENERATE_TITLE) == PublishMessageFlags.GENERATE_TITLE)
            {
                HandleGenerateTitle();
            }

            // we lost the internal state at this point 
            if ((pms & PublishMessageFlags.RELOAD_ALL_DATA) == PublishMessageFlags.RELOAD_ALL_DATA)
            {
                HandleReloadAllData();
            }
            else if ((pms & PublishMessageFlags.RELOAD_CHART_DATA) == PublishMessageFlags.RELOAD_CHART_DATA)
            {
                HandleReloadChart();
            }
            else if ((pms & PublishMessageFlags.REGENERATE_CHART) == PublishMessageFlags.REGENERATE_CHART)
            {
                HandleRegenerateChart();
            }
        }

        void HandleGenerateTitle()
        {
            if (chartOptions != null)
            {
                chartOptions.ChartTitle = chartOptions.GenerateChartTitle(chartOptions.RootPerson);
            }
        }

        /// <summary>
        /// Only the first chart view is used. Its state is snapshotted, it is softly changed, and
        /// the full state is restored on top. An empty view list does nothing.
        /// </summary>
        void HandleRegenerateChart()
        {
            if (chartOptions != null)
            {
                var chartViewList = CurrentChartViewList();
                if (chartViewList.Count > 0)
                {
                    var chartModel = chartViewList[0];
                    chartOptions.ChartState.SnapShotState(chartOptions, chartModel);

                    chartModel.ChartChanged(ReloadFlag.SOFT);

                    chartOptions.ChartState.Restore(chartOptions, chartModel, ChartStateLevel.RestoreAll);
                }
            }
        }

        void HandleReloadChart()
        {
            if (chartOptions != null)
            {
                // A title that is already set is kept; one is generated only when none exists,
                // before ValueChanged triggers the reload.
                if (chartOptions.ChartTitle == null)
                {
                    chartOptions.ChartTitle = chartOptions.GenerateChartTitle(chartOptions.RootPerson);
                }
                chartOptions.ValueChanged();
            }
        }

        void HandleReloadAllData()
        {
            /* nuke graphics buffers (empty page images) and 
             * refetch 'person' objects
             */
            Reset(false, false);
            // The chart state is reset after the buffers and before the reload, so
            // HandleReloadChart works from a fresh state.
            ResetChartState();

            /* re-retrieve */
            HandleReloadChart();
        }

        public void RecalculateChartSizes()
        {
            if (chartOptions != null)
            {
                var chartViewList = CurrentChartViewList();

                for (int i = 0; i < chartViewList.Count; i++)
                {
                    // Views that do not implement IChart are skipped; each view that does gets a
                    // MEDIUM change so its size is recomputed.
                    IChart chart = chartViewList[i] as IChart;

                    if (chart != null)
                    {
                        chart.ChartChanged(ReloadFlag.MEDIUM);
                    }
                }
            }
        }

        /// <summary>
        /// The chart views the chart is made of (none before it is loaded).
        /// </summary>
        public int GraphChartViewCount
        {
            get { return chartViews.Count; }
        }

        /// <summary>
        /// Sets the chart in the middle of its pages: each page's piece of the chart moves back by
        /// half the room the chart leaves on the pages, across and down. The master page of the
        /// one-page layout is made to the chart's size and is left as it is.
        /// </summary>
        public void CenterCharts()
        {
            // No columns means there are no pages to shift. An existing master page means the
            // one-page layout is in use, which is left as it is.
            if (tome.Columns == 0 || tome.MasterPage != null)
            {
                return;
            }
            RectangleF chartBounds = CalculateGadgetsBounds();
            RectangleF template = CalculatePageLogicalContentTemplateRectangle();
            // The chart is taken back by half the spare room across all pages. For example, with 3
            // columns of width 8 and a chart width of 20, dx = (24 - 20) / 2 = 2, so column 1's
            // origin X becomes chartX - 2 + 8.
            float dx = (tome.Columns * template.Width - chartBounds.Width) / 2;
            float dy = (tome.Rows * template.Height - chartBounds.Height) / 2;
            for (int row = 0; row < tome.Rows; row++)
            {
                for (int column = 0; column < tome.Columns; column++)
                {
                    tome[row, column].MiddleViewOrigin = new PointF(chartBounds.X - dx + column * template.Width, chartBounds.Y - dy + row * template.Height);
                }
            }
        }

        /// <summary>
        /// Asks for the chart to be laid out again with its boxes kept off the page breaks.
        /// </summary>
        public void AvoidPageBreaks()
        {
            if (chartOptions != null)
            {
                // The flag is set before the reload, so the layout-level reload lays out boxes
                // that respect page breaks.
                chartOptions.BoxesOverlapPageBreaks = false;
                chartOptions.ReloadChart(ChartStateLevel.Layout);
            }
        }

        /// <summary>
        /// The boxes' spacing changed: the views are laid out again and the chart cut into pages
        /// anew.
        /// </summary>
        public void SpacingChanged()
        {
            // Views are resized first because GeneratePages cuts pages from the laid-out chart.
            RecalculateChartSizes();
            GeneratePages();
        }

        public void ReloadChart(ChartStateLevel chartStateLevel)
        {
            chartOptions.ReloadChart(chartStateLevel);
        }

        #region IDISPOSABLE

        public override void Dispose()
        {
            // Reset also empties the event queue. The control, scroller and print document are
            // dropped before the base class disposes.
            Reset(false, false);
            originControl = null;
            scrollster = null;
            chartPrintDoc = null;
            base.Dispose();
        }

        /// <summary>
        /// Sets a uniform zoom so the whole chart fits ContainerClientRect. Any exception is
        /// swallowed, which leaves the zoom unchanged.
        /// </summary>
        public void FitPagesToFitContainerClientRect()
        {
            try
            {
                RectangleF rectf = RectangleF.Empty;

                if (MasterPageActive == true)
                {
                    // With the master page active, the page's logical bounds are what must fit;
                    // otherwise it is the paper size times the number of pages needed across and
                    // down.
                    rectf = tome.MasterPage.LogicalBounds;
                }
                else
                {
                    // get the size of the entire print doc
                    rectf = CalculateGadgetsBounds();
                    SizeF paperrect = chartPrintDoc.PaperSizeInInches;
                    var templatepagerect = CalculatePageLogicalContentTemplateRectangle();
                    uint count = CountBookItems();
                    Size pagesneeded = CalculatePagesNeeded(rectf, templatepagerect, chartOptions.Layout, count, chartOptions.ItemsToIncludeOptions.CitationsInclude);
                    int pagesneededy = pagesneeded.Height;
                    int pagesneededx = pagesneeded.Width;
                    rectf = new RectangleF(0, 0, pagesneededx * paperrect.Width, pagesneededy * paperrect.Height);
                }

                SizeF newsize = new SizeF(1.0f, 1.0f);
                Graphics graphics = graphicsGenerator.CreateGraphics();

                using (graphics)
                {
                    
                    graphics.PageUnit = chartOptions.GraphicsUnit;
                    var drawingrect = GraphicsUtils.ConvertRectangle(ContainerClientRect);
                    // The rectangle is converted between device and page space with the chart's
                    // unit in effect, so that it can be compared with the client rectangle.
                    rectf = GraphicsUtils.TransformRectangle(graphics, CoordinateSpace.Device, CoordinateSpace.Page, rectf);

                    // An empty width or height gives a ratio of 1 instead of dividing by zero.
                    if (rectf.Width > 0)
                    {
                        newsize.Width = drawingrect.Width / rectf.Width;
                    }
                    else
                    {
                        newsize.Width = 1;
                    }

                    if (rectf.Height > 0)
                    {
                        newsize.Height = drawingrect.Height / rectf.Height;
                    }
                    else
                    {
                        newsize.Height = 1;
                    }

                    // Each ratio has a floor of 0.1. The smaller ratio is then used for both axes
                    // so the chart fits both ways and keeps its aspect. For example, ratios 0.5
                    // and 0.3 give a zoom of 0.3 × 0.3.
                    newsize.Width = Math.Max(0.1f, newsize.Width);
                    newsize.Height = Math.Max(0.1f, newsize.Height);
                    float newrect = Math.Min(newsize.Width, newsize.Height);
                    newsize = new SizeF(newrect, newrect);
                    chartOptions.Zoom = newsize;
                }
            }
            catch
            {
            }
        }

        public override BasicHeaderTextView HeaderTextViewFactory(int pageNumber, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc)
        {
            // The options are passed on cast to BasicChartOptions, which the header and footer
            // views take.
            return new HeaderTextView(pageNumber, chartOptions as BasicChartOptions, chartPrintDoc);
        }
        public override BasicFooterTextView FooterTextViewFactory(int pageNumber, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc, SubmitterInfo submitterInfo)
        {
            return new FooterTextView(pageNumber, chartOptions as BasicChartOptions, chartPrintDoc, submitterInfo);
        }

        /// <summary>
        /// Also clears queued publish messages, so none is applied to a chart that has just been
        /// reset.
        /// </summary>
        public override void Reset(bool deleteImages, bool deleteTextGadgets)
        {
            base.Reset(deleteImages, deleteTextGadgets);
            eventQueue.Clear();
        }

        /// <summary>
        /// Returns the master page when it is active. Otherwise it returns the first page, in the
        /// tome's order, whose middle view's logical bounds meet the client rectangle mapped into
        /// that page, or null if no page does.
        /// </summary>
        public Page FindFirstVisiblePage()
        {
            Page visiblePage = null;
            RectangleF clientRect = GraphicsUtils.ConvertRectangle(originControl.Bounds);
            var ps = scrollster as PageScrollster;
            var graphics = ps.CreateGraphics();

            using (graphics)
            {
                // The graphics are set up from the chart options, so that mapping client to page
                // coordinates uses the chart's unit and zoom.
                SetupGraphicsFromChartOptions(chartOptions, graphics);

                if (MasterPageActive == true)
                {
                    visiblePage = tome.MasterPage;
                }
                else
                {
                    foreach (var p in tome)
                    {
                        var r = ps.MapClientRectangleToPage(graphics, p, clientRect);

                        if (r.IntersectsWith(p.MiddleView.LogicalBounds) == true)
                        {
                            visiblePage = p;
                            break;
                        }
                    }
                }
            }
            return visiblePage;
        }

        /// <summary>
        /// Works out where the middle of the visible area falls in page coordinates, using the
        /// master page or else the first page whose middle view meets the mapped client rectangle.
        /// </summary>
        public PointF FindPointInMiddleOfView()
        {
            PointF pointf;
            pointf = new PointF();
            RectangleF clientRect = GraphicsUtils.ConvertRectangle(originControl.Bounds);
            var ps = scrollster as PageScrollster;
            var graphics = ps.CreateGraphics();
            // The graphics are configured before the using block, and the using block still
            // disposes of them.
            SetupGraphicsFromChartOptions(chartOptions, graphics);

            using (graphics)
            {
                var pointinpage = RectangleF.Empty;

                if (MasterPageActive == true)
                {
                    pointinpage = ps.MapClientRectangleToPage(graphics, tome.MasterPage, clientRect);
                }
                else
                {
                    foreach (var p in tome)
                    {
                        pointinpage = ps.MapClientRectangleToPage(graphics, p, clientRect);

                        if (pointinpage.IntersectsWith(p.MiddleView.LogicalBounds) == true)
                        {
                            break;
                        }
                        else
                        {
                            // A mapping that misses its page is cleared, so that if no page
                            // matches, the rectangle used for the center is Empty and not the last
                            // page's mapping.
                            pointinpage = RectangleF.Empty;
                        }
                    }
                }

                pointf = GraphicsUtils.RectangleCenter(pointinpage);
            }
            return pointf;
        }

        public override BasicTextAnywhereView TextAnywhereViewFactory()
        {
            // A new free-text box starts at 1 by 0.75 chart units and holds the default empty-box
            // text.
            SizeF size = new SizeF(1.0f, 0.75f);
            var view = new TextAnywhereView(GlobalStrings.EmptyTextBoxText, ChartOptions, ChartPrintDocument, GraphicsGenerator);
            view.Size = size;
            return view;
        }

        public override BasicTextAnywhereView TextAnywhereViewFactory(TextGadgetMetaData metaData)
        {
            // This overload builds the text view from saved gadget metadata and passes this chart
            // in, unlike the empty-box factory above.
            return new TextAnywhereView(this, metaData);
        }
        #endregion
    }
}
