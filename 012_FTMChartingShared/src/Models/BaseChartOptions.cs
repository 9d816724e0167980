using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The state of a chart that the chart engine reads while laying out and drawing: who is in
    /// it and how (held by the layout options, which each chart type swaps in through
    /// InternalFactory), the page, the zoom, the look of the boxes, lines and pictures. Sizes are
    /// in inches, line widths in points, colours are option strings (empty draws nothing). All
    /// access goes through lockObj, as charts are built on a worker thread.
    /// </summary>
    public class BaseChartOptions : ICloneable, IDisposable
    {
        #region Member Variables

        protected readonly object lockObj = new object();

        protected BasicLayoutOptions layoutOptions;
        protected int pageCount;
        protected bool allBoxesSameSize = true;
        protected int fanAngle = 360;
        protected bool rootNodeAtFanOrigin = true;
        protected bool centerTreeOnPage;
        protected bool includeDuplicateAncestorLines = true;
        protected PedigreeBracketAlignment pedigreeBracketAlignment = PedigreeBracketAlignment.Center;
        protected LayoutPosition nodeImagePosition = LayoutPosition.UpperLeft;
        protected RectangleF chartSubmitterInfoPosition = RectangleF.Empty;
        protected ImageGadgetMetaData backgroundImageMetaData;
        protected string imageName = string.Empty;
        protected LayoutPosition imageLayout = LayoutPosition.CENTER;
        protected float transparency;
        protected FontOptions fontOptions = new FontOptions();
        protected IDataService dataService;
        protected bool privatized;
        protected SizeF drawingAreaSize;
        protected bool landscape;
        protected string chartTitle;
        protected bool suppressPublication;
        protected PublicationID publicationID = -1;
        protected int firstPageIndex;
        protected ChartReportType chartReportType = ChartReportType.Undefined;
        protected ChartsPrimaryOrientation primaryOrientation = ChartsPrimaryOrientation.HorizontalChart;
        protected bool boxesOverlapPageBreaks;
        protected IChartPrintDocument chartPrintDocument;
        protected IPerson directDescendantPerson;
        protected RectangleF chartTitlePosition = RectangleF.Empty;
        protected bool headerFooterIncludeSubmitterInfo;
        protected bool headerFooterIncludeDate;
        protected bool headerFooterIncludeTime;
        protected bool headerFooterPrintCreatedWithFTM;
        protected ItemsToIncludeOptions itemsToIncludeOptions = new ItemsToIncludeOptions();
        protected bool posterPageBreaks;
        protected IBackgroundWorkerEx backgroundWorker = new NullBackgroundWorkerEx();

        // The consumers of each named change (AddConsumer), by name.
        protected readonly Hashtable events = new Hashtable();
        protected ChartState chartState = new ChartState();

        protected SizeF zoom = new SizeF(1.0f, 1.0f);
        protected string chartBackgroundColor = string.Empty;
        protected string chartLineColor = string.Empty;
        protected string pedigreeLineColor = "Black";
        protected float pedigreeLineSize = 1.0f;
        protected bool verticalShrub;

        protected SizeF personNodeSizeForBook = new SizeF(2.25f, 1.5f);
        protected SizeF personNodeSizeForPoster = new SizeF(2.25f, 1.5f);
        protected bool drawPersonImage;
        protected bool drawSilhouetteImage;
        protected bool useThumbnailImage;
        protected NodeImageLocation nodeImageLocation = NodeImageLocation.LEFT;
        protected SizeF imageSize = new SizeF(0.5f, 0.5f);
        protected SilhouetteIndex silhouetteIndex = SilhouetteIndex.First;

        // Person boxes by sex, and the marking and picture boxes by type.
        protected BoxOptions[] sexBoxOptions;
        protected Dictionary<BoxType, BoxOptions> typeBoxOptions = new Dictionary<BoxType, BoxOptions>();

        #endregion

        #region Constructors

        public BaseChartOptions()
        {
            InternalFactory();
            Array sexes = Enum.GetValues(typeof(Sex));
            sexBoxOptions = new BoxOptions[sexes.Length];
            for (int i = 0; i < sexBoxOptions.Length; i++)
            {
                sexBoxOptions[i] = new BoxOptions { BorderColor = "Black" };
            }
            foreach (BoxType boxType in Enum.GetValues(typeof(BoxType)))
            {
                typeBoxOptions[boxType] = new BoxOptions { BorderColor = "Black" };
            }
        }

        /// <summary>
        /// Puts in the layout options that match the chart type. Each chart type supplies its own.
        /// </summary>
        public virtual void InternalFactory()
        {
            layoutOptions = new BasicLayoutOptions();
        }

        #endregion

        #region Copying

        public virtual object Clone()
        {
            BaseChartOptions result = new BaseChartOptions();
            result.Set(this);
            return result;
        }

        /// <summary>
        /// Copies every value of src into this object. The layout options are cloned, so they keep
        /// src's layout type; the box options are cloned, so the two never share a box.
        /// </summary>
        public virtual void Set(BaseChartOptions src)
        {
            if (src == null || src == this)
                return;
            lock (lockObj)
            {
                lock (src.lockObj)
                {
                    layoutOptions = (BasicLayoutOptions)src.layoutOptions.Clone();
                    dataService = src.dataService;
                    privatized = src.privatized;
                    drawingAreaSize = src.drawingAreaSize;
                    landscape = src.landscape;
                    chartTitle = src.chartTitle;
                    pageCount = src.pageCount;
                    allBoxesSameSize = src.allBoxesSameSize;
                    fanAngle = src.fanAngle;
                    rootNodeAtFanOrigin = src.rootNodeAtFanOrigin;
                    centerTreeOnPage = src.centerTreeOnPage;
                    includeDuplicateAncestorLines = src.includeDuplicateAncestorLines;
                    pedigreeBracketAlignment = src.pedigreeBracketAlignment;
                    nodeImagePosition = src.nodeImagePosition;
                    chartSubmitterInfoPosition = src.chartSubmitterInfoPosition;
                    backgroundImageMetaData = src.backgroundImageMetaData;
                    imageName = src.imageName;
                    imageLayout = src.imageLayout;
                    transparency = src.transparency;
                    fontOptions = (FontOptions)src.fontOptions.Clone();
                    zoom = src.zoom;
                    chartBackgroundColor = src.chartBackgroundColor;
                    chartLineColor = src.chartLineColor;
                    pedigreeLineColor = src.pedigreeLineColor;
                    pedigreeLineSize = src.pedigreeLineSize;
                    verticalShrub = src.verticalShrub;
                    personNodeSizeForBook = src.personNodeSizeForBook;
                    personNodeSizeForPoster = src.personNodeSizeForPoster;
                    drawPersonImage = src.drawPersonImage;
                    drawSilhouetteImage = src.drawSilhouetteImage;
                    useThumbnailImage = src.useThumbnailImage;
                    nodeImageLocation = src.nodeImageLocation;
                    imageSize = src.imageSize;
                    silhouetteIndex = src.silhouetteIndex;
                    publicationID = src.publicationID;
                    firstPageIndex = src.firstPageIndex;
                    chartReportType = src.chartReportType;
                    primaryOrientation = src.primaryOrientation;
                    boxesOverlapPageBreaks = src.boxesOverlapPageBreaks;
                    directDescendantPerson = src.directDescendantPerson;
                    chartTitlePosition = src.chartTitlePosition;
                    headerFooterIncludeSubmitterInfo = src.headerFooterIncludeSubmitterInfo;
                    headerFooterIncludeDate = src.headerFooterIncludeDate;
                    headerFooterIncludeTime = src.headerFooterIncludeTime;
                    headerFooterPrintCreatedWithFTM = src.headerFooterPrintCreatedWithFTM;
                    itemsToIncludeOptions = new ItemsToIncludeOptions(src.itemsToIncludeOptions);
                    posterPageBreaks = src.posterPageBreaks;
                    chartState = src.chartState.Clone();
                    for (int i = 0; i < sexBoxOptions.Length; i++)
                    {
                        sexBoxOptions[i] = (BoxOptions)src.sexBoxOptions[i].Clone();
                    }
                    foreach (KeyValuePair<BoxType, BoxOptions> pair in src.typeBoxOptions)
                    {
                        typeBoxOptions[pair.Key] = (BoxOptions)pair.Value.Clone();
                    }
                }
            }
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// The saved publication the chart was opened from (-1: none).
        /// </summary>
        public PublicationID PublicationID
        {
            get { lock (lockObj) { return publicationID; } }
            set { lock (lockObj) { publicationID = value; } }
        }

        /// <summary>
        /// Makes the chart's page numbers continue a book's from the given zero-based page index:
        /// page i of the chart prints as number firstPageIndex + i + 1.
        /// </summary>
        /// <summary>
        /// The zero-based book page index the chart's first page takes (0 outside a book).
        /// </summary>
        public int FirstPageIndex
        {
            get { lock (lockObj) { return firstPageIndex; } }
        }

        public void SetupPageNumbering(int firstPageIndex)
        {
            lock (lockObj)
            {
                this.firstPageIndex = firstPageIndex;
            }
        }

        #endregion

        #region Who is in the chart

        public virtual IPerson RootPerson
        {
            get { lock (lockObj) { return layoutOptions.RootPerson; } }
            set { lock (lockObj) { layoutOptions.RootPerson = value; } }
        }

        /// <summary>
        /// The descendant a descendant chart leads down to (its line is the one shown), or null.
        /// </summary>
        public virtual IPerson DirectDescendantPerson
        {
            get { lock (lockObj) { return directDescendantPerson; } }
            set
            {
                lock (lockObj)
                {
                    directDescendantPerson = value;
                    chartState.DirectDescendantPersonID = value != null ? value.ID : PersonID.None;
                }
            }
        }

        /// <summary>
        /// Makes the person the chart's root; with publish the chart's consumers are told.
        /// </summary>
        public void SetRootPerson(IPerson person, bool publish)
        {
            RootPerson = person;
            if (person != null)
            {
                lock (lockObj) { chartState.PersonID = person.ID; }
            }
            if (publish)
            {
                ValueChanged();
            }
        }

        public void SetDirectDescendantPerson(IPerson person, bool publish)
        {
            DirectDescendantPerson = person;
            if (publish)
            {
                ValueChanged();
            }
        }

        /// <summary>
        /// Where the user put the chart's title (empty: set above the chart).
        /// </summary>
        public RectangleF ChartTitlePosition
        {
            get { lock (lockObj) { return chartTitlePosition; } }
            set { lock (lockObj) { chartTitlePosition = value; } }
        }

        /// <summary>
        /// What the chart's header and footer show: the submitter, the date and time printed, and
        /// the program's name.
        /// </summary>
        public bool HeaderFooterIncludeSubmitterInfo
        {
            get { lock (lockObj) { return headerFooterIncludeSubmitterInfo; } }
            set { lock (lockObj) { headerFooterIncludeSubmitterInfo = value; } }
        }

        public bool HeaderFooterIncludeDate
        {
            get { lock (lockObj) { return headerFooterIncludeDate; } }
            set { lock (lockObj) { headerFooterIncludeDate = value; } }
        }

        public bool HeaderFooterIncludeTime
        {
            get { lock (lockObj) { return headerFooterIncludeTime; } }
            set { lock (lockObj) { headerFooterIncludeTime = value; } }
        }

        public bool HeaderFooterPrintCreatedWithFTM
        {
            get { lock (lockObj) { return headerFooterPrintCreatedWithFTM; } }
            set { lock (lockObj) { headerFooterPrintCreatedWithFTM = value; } }
        }

        /// <summary>
        /// While true, changes are not published to the consumers (a template or settings being
        /// applied as a whole).
        /// </summary>
        public bool SuppressPublication
        {
            get { lock (lockObj) { return suppressPublication; } }
            set { lock (lockObj) { suppressPublication = value; } }
        }

        /// <summary>
        /// Whether a poster shows where its pages break (boxes are kept off the breaks).
        /// </summary>
        public bool PosterPageBreaks
        {
            get { lock (lockObj) { return posterPageBreaks; } }
            set
            {
                bool changed;
                lock (lockObj)
                {
                    changed = posterPageBreaks != value;
                    posterPageBreaks = value;
                }
                if (changed)
                {
                    PublishChange("PosterPageBreaksEvent");
                }
            }
        }

        /// <summary>
        /// The facts, notes and sources the chart's boxes include.
        /// </summary>
        public ItemsToIncludeOptions ItemsToIncludeOptions
        {
            get { lock (lockObj) { return itemsToIncludeOptions; } }
            set { lock (lockObj) { itemsToIncludeOptions = value; } }
        }

        /// <summary>
        /// A file name for the chart's picture: its title without the characters a file name
        /// cannot hold (the chart type's name when it has no title).
        /// </summary>
        public string SuggestedChartSaveName()
        {
            string name = string.IsNullOrWhiteSpace(ChartTitle) ? ChartTypeName : ChartTitle;
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c.ToString(), string.Empty);
            }
            return name.Trim();
        }

        /// <summary>
        /// Asks the chart to be made again: what is kept of the current one is the level's part of
        /// the chart state.
        /// </summary>
        public void ReloadChart(ChartStateLevel chartStateLevel)
        {
            if (chartStateLevel == ChartStateLevel.Reset)
            {
                chartState.Reset();
            }
            ValueChanged();
        }

        /// <summary>
        /// The page unit and zoom of the options.
        /// </summary>
        public void SetupGraphicsFromChartOptions(Graphics graphics)
        {
            graphics.PageUnit = GraphicsUnit;
            if (zoom.Width > 0 && zoom.Height > 0)
            {
                graphics.ScaleTransform(zoom.Width, zoom.Height);
            }
        }

        public IDataService IDataService
        {
            get { lock (lockObj) { return dataService; } }
            set { lock (lockObj) { dataService = value; } }
        }

        /// <summary>
        /// Whether the chart hides private facts (the tree is read-only).
        /// </summary>
        public virtual bool Privatized
        {
            get { lock (lockObj) { return privatized; } }
            set { lock (lockObj) { privatized = value; } }
        }

        public virtual bool IncludeEmptyNodes
        {
            get { lock (lockObj) { return layoutOptions.IncludeEmptyNodes; } }
            set { lock (lockObj) { layoutOptions.IncludeEmptyNodes = value; } }
        }

        public virtual bool IncludeSiblingsOfRootNode
        {
            get { lock (lockObj) { return layoutOptions.IncludeSiblingsOfRootNode; } }
            set { lock (lockObj) { layoutOptions.IncludeSiblingsOfRootNode = value; } }
        }

        public virtual bool IncludeSpousesOfRootNode
        {
            get { lock (lockObj) { return layoutOptions.IncludeSpousesOfRootNode; } }
            set { lock (lockObj) { layoutOptions.IncludeSpousesOfRootNode = value; } }
        }

        #endregion

        #region Page and layout

        public string ChartTitle
        {
            get { lock (lockObj) { return chartTitle; } }
            set { lock (lockObj) { chartTitle = value; } }
        }

        public virtual SizeF DrawingAreaSize
        {
            get { lock (lockObj) { return drawingAreaSize; } }
        }

        public virtual bool Landscape
        {
            get { lock (lockObj) { return landscape; } }
        }

        /// <summary>
        /// The unit every chart size is given in.
        /// </summary>
        public GraphicsUnit GraphicsUnit
        {
            get { return GraphicsUnit.Inch; }
        }

        public SizeF Zoom
        {
            get { lock (lockObj) { return zoom; } }
            set { lock (lockObj) { zoom = value; } }
        }

        public virtual ChartLayoutTypes Layout
        {
            get { lock (lockObj) { return layoutOptions.Layout; } }
            set { lock (lockObj) { layoutOptions.Layout = value; } }
        }

        /// <summary>
        /// The named spacing of the boxes (setting it sets NodeSpacing to match).
        /// </summary>
        public virtual Spacing Spacing
        {
            get { lock (lockObj) { return layoutOptions.Spacing; } }
            set { lock (lockObj) { layoutOptions.Spacing = value; } }
        }

        /// <summary>
        /// Space between generations (Width) and between boxes of a generation (Height).
        /// </summary>
        public SizeF NodeSpacing
        {
            get { lock (lockObj) { return layoutOptions.NodeSpacing; } }
            set { lock (lockObj) { layoutOptions.NodeSpacing = value; } }
        }

        public virtual int Generations
        {
            get { lock (lockObj) { return layoutOptions.Generations; } }
            set { lock (lockObj) { layoutOptions.Generations = value; } }
        }

        /// <summary>
        /// The hourglass's generations of ancestors and of descendants, the root's included.
        /// </summary>
        public virtual int AncestorGenerations
        {
            get { lock (lockObj) { return layoutOptions.AncestorGenerations; } }
            set { lock (lockObj) { layoutOptions.AncestorGenerations = value; } }
        }

        public virtual int DescendantsGenerations
        {
            get { lock (lockObj) { return layoutOptions.DescendantsGenerations; } }
            set { lock (lockObj) { layoutOptions.DescendantsGenerations = value; } }
        }

        public virtual int GenerationsPerPage
        {
            get { lock (lockObj) { return layoutOptions.GenerationsPerPage; } }
            set { lock (lockObj) { layoutOptions.GenerationsPerPage = value; } }
        }

        /// <summary>
        /// Whether every box of the chart takes the size of the largest.
        /// </summary>
        public bool AllBoxesSameSize
        {
            get { lock (lockObj) { return allBoxesSameSize; } }
            set { lock (lockObj) { allBoxesSameSize = value; } }
        }

        /// <summary>
        /// The span of the full fan chart, in degrees (360, 180, 135, 90 or 45), centred on the top.
        /// </summary>
        public int FanAngle
        {
            get { lock (lockObj) { return fanAngle; } }
            set { lock (lockObj) { fanAngle = value; } }
        }

        /// <summary>
        /// Whether the fan's root box stands at the fan's centre.
        /// </summary>
        public bool RootNodeAtFanOrigin
        {
            get { lock (lockObj) { return rootNodeAtFanOrigin; } }
            set { lock (lockObj) { rootNodeAtFanOrigin = value; } }
        }

        /// <summary>
        /// Whether a tree chart is set in the middle of its page.
        /// </summary>
        public bool CenterTreeOnPage
        {
            get { lock (lockObj) { return centerTreeOnPage; } }
            set { lock (lockObj) { centerTreeOnPage = value; } }
        }

        /// <summary>
        /// Whether an ancestor met again on another line of the pedigree gets its line again.
        /// </summary>
        public bool IncludeDuplicateAncestorLines
        {
            get { lock (lockObj) { return includeDuplicateAncestorLines; } }
            set { lock (lockObj) { includeDuplicateAncestorLines = value; } }
        }

        public bool IncludeGenerationLabels
        {
            get { lock (lockObj) { return layoutOptions.IncludeGenerationLabels; } }
            set { lock (lockObj) { layoutOptions.IncludeGenerationLabels = value; } }
        }

        public PedigreeBracketAlignment PedigreeBracketAlignment
        {
            get { lock (lockObj) { return pedigreeBracketAlignment; } }
            set { lock (lockObj) { pedigreeBracketAlignment = value; } }
        }

        /// <summary>
        /// The corner of the box a person's picture takes.
        /// </summary>
        public LayoutPosition NodeImagePosition
        {
            get { lock (lockObj) { return nodeImagePosition; } }
            set { lock (lockObj) { nodeImagePosition = value; } }
        }

        /// <summary>
        /// Where the user put the submitter's block (Empty: placed by default).
        /// </summary>
        public RectangleF ChartSubmitterInfoPosition
        {
            get { lock (lockObj) { return chartSubmitterInfoPosition; } }
            set { lock (lockObj) { chartSubmitterInfoPosition = value; } }
        }

        /// <summary>
        /// The chart's background picture: its gadget data, file name, layout and transparency.
        /// </summary>
        public ImageGadgetMetaData BackgroundImageMetaData
        {
            get { lock (lockObj) { return backgroundImageMetaData; } }
            set { lock (lockObj) { backgroundImageMetaData = value; } }
        }

        public bool HasBackgroundImageMetaData
        {
            get { lock (lockObj) { return backgroundImageMetaData != null; } }
        }

        public string ImageName
        {
            get { lock (lockObj) { return imageName; } }
            set { lock (lockObj) { imageName = value; } }
        }

        public LayoutPosition ImageLayout
        {
            get { lock (lockObj) { return imageLayout; } }
            set { lock (lockObj) { imageLayout = value; } }
        }

        public float Transparency
        {
            get { lock (lockObj) { return transparency; } }
            set { lock (lockObj) { transparency = value; } }
        }

        /// <summary>
        /// The fonts of the chart's texts.
        /// </summary>
        public FontOptions FontOptions
        {
            get { lock (lockObj) { return fontOptions; } }
        }

        /// <summary>
        /// The items the boxes show (the items-to-include options' list).
        /// </summary>
        public List<IncludedItemOptions> IncludedItemsList
        {
            get { return ItemsToIncludeOptions.IncludedItemsList; }
        }

        public virtual bool IncludeUnrelatedIndividuals
        {
            get { lock (lockObj) { return layoutOptions.IncludeUnrelatedIndividuals; } }
            set { lock (lockObj) { layoutOptions.IncludeUnrelatedIndividuals = value; } }
        }

        /// <summary>
        /// The pages the chart was last cut into (the chart preview sets it).
        /// </summary>
        public int PageCount
        {
            get { lock (lockObj) { return pageCount; } }
            set { lock (lockObj) { pageCount = value; } }
        }

        public virtual bool LastGenerationVertical
        {
            get { lock (lockObj) { return layoutOptions.LastGenerationVertical; } }
            set { lock (lockObj) { layoutOptions.LastGenerationVertical = value; } }
        }

        /// <summary>
        /// Whether a parent's single child is set under the parent instead of beside it.
        /// </summary>
        public bool VerticalShrub
        {
            get { lock (lockObj) { return verticalShrub; } }
            set { lock (lockObj) { verticalShrub = value; } }
        }

        #endregion

        #region Lines and colours

        public string ChartBackgroundColor
        {
            get { lock (lockObj) { return chartBackgroundColor; } }
            set { lock (lockObj) { chartBackgroundColor = value ?? string.Empty; } }
        }

        /// <summary>
        /// The colour of the border round a paged chart; empty or None draws none.
        /// </summary>
        public string ChartLineColor
        {
            get { lock (lockObj) { return chartLineColor; } }
            set { lock (lockObj) { chartLineColor = value ?? string.Empty; } }
        }

        public string PedigreeLineColor
        {
            get { lock (lockObj) { return pedigreeLineColor; } }
            set { lock (lockObj) { pedigreeLineColor = value ?? string.Empty; } }
        }

        /// <summary>
        /// Width of the lines joining the boxes, in points.
        /// </summary>
        public float PedigreeLineSize
        {
            get { lock (lockObj) { return pedigreeLineSize; } }
            set { lock (lockObj) { pedigreeLineSize = value; } }
        }

        #endregion

        #region Boxes and pictures

        /// <summary>
        /// The size of a person box for the current layout.
        /// </summary>
        public SizeF PersonNodeSize
        {
            get { lock (lockObj) { return layoutOptions.Layout == ChartLayoutTypes.Poster ? personNodeSizeForPoster : personNodeSizeForBook; } }
        }

        public SizeF PersonNodeSizeForBook
        {
            get { lock (lockObj) { return personNodeSizeForBook; } }
            set { lock (lockObj) { personNodeSizeForBook = value; } }
        }

        public SizeF PersonNodeSizeForPoster
        {
            get { lock (lockObj) { return personNodeSizeForPoster; } }
            set { lock (lockObj) { personNodeSizeForPoster = value; } }
        }

        /// <summary>
        /// On a poster the chosen box size is the least a box takes; its text may make it taller.
        /// </summary>
        public SizeF PersonNodeMinimumSize
        {
            get { lock (lockObj) { return personNodeSizeForPoster; } }
        }

        public bool DrawPersonImage
        {
            get { lock (lockObj) { return drawPersonImage; } }
            set { lock (lockObj) { drawPersonImage = value; } }
        }

        /// <summary>
        /// Whether a silhouette is drawn for a person who has no picture.
        /// </summary>
        public bool DrawSilhouetteImage
        {
            get { lock (lockObj) { return drawSilhouetteImage; } }
            set { lock (lockObj) { drawSilhouetteImage = value; } }
        }

        public bool UseThumbnailImage
        {
            get { lock (lockObj) { return useThumbnailImage; } }
            set { lock (lockObj) { useThumbnailImage = value; } }
        }

        public NodeImageLocation NodeImageLocation
        {
            get { lock (lockObj) { return nodeImageLocation; } }
            set { lock (lockObj) { nodeImageLocation = value; } }
        }

        public SizeF ImageSize
        {
            get { lock (lockObj) { return imageSize; } }
            set { lock (lockObj) { imageSize = value; } }
        }

        public SilhouetteIndex SilhouetteIndex
        {
            get { lock (lockObj) { return silhouetteIndex; } }
            set { lock (lockObj) { silhouetteIndex = value; } }
        }

        public BoxOptions GetBoxOptions(BoxType boxType)
        {
            lock (lockObj)
            {
                return typeBoxOptions[boxType];
            }
        }

        /// <summary>
        /// A marked person (marking 1 to 3) gets the box of the marking, any other the box of
        /// the person's sex (an empty box, null, that of Unknown).
        /// </summary>
        public BoxOptions GetBoxOptions(int marking, Sex? sex)
        {
            lock (lockObj)
            {
                if (marking >= (int)BoxType.Marking_1 && marking <= (int)BoxType.Marking_3)
                    return typeBoxOptions[(BoxType)marking];
                return sexBoxOptions[(int)(sex ?? Sex.Unknown)];
            }
        }

        #endregion
    
        #region Chart type

        public virtual ChartReportType ChartReportType
        {
            get { lock (lockObj) { return chartReportType; } }
            set { lock (lockObj) { chartReportType = value; } }
        }

        /// <summary>
        /// The chart type as a saved publication stores it.
        /// </summary>
        public virtual string ChartTypeName
        {
            get { return BasePublicationType.TypeString(ChartReportType); }
        }

        public virtual ChartsPrimaryOrientation PrimaryOrientation
        {
            get { lock (lockObj) { return primaryOrientation; } }
            set { lock (lockObj) { primaryOrientation = value; } }
        }

        public virtual Overlap Overlap
        {
            get { lock (lockObj) { return layoutOptions.Overlap; } }
            set { lock (lockObj) { layoutOptions.Overlap = value; } }
        }

        /// <summary>
        /// Whether a box may lie across a page break (else the layout moves it onto one page).
        /// </summary>
        public virtual bool BoxesOverlapPageBreaks
        {
            get { lock (lockObj) { return boxesOverlapPageBreaks; } }
            set { lock (lockObj) { boxesOverlapPageBreaks = value; } }
        }

        /// <summary>
        /// "&lt;chart type&gt; For &lt;person&gt;": the title a chart of the person gets.
        /// </summary>
        public virtual string GenerateChartTitle(IPerson person)
        {
            string part1;
            // The chart options name their type as they do (DescendantChart, ExtendedFamilyChart, ...),
            // the Publish list (a book's chart) as AncestorChart_*: the same charts in other words.
            switch (ChartReportType)
            {
                case ChartReportType.StandardPedigree:
                case ChartReportType.AncestorChart_A_Pedigree: part1 = GlobalStrings.PedigreeChartFor; break;
                case ChartReportType.VerticalPedigree:
                case ChartReportType.AncestorChart_E_VerticalPedigree: part1 = GlobalStrings.VerticalPedigreeChartFor; break;
                case ChartReportType.Descendant:
                case ChartReportType.DescendantChart:
                case ChartReportType.AncestorChart_B_Descendant: part1 = GlobalStrings.DescendantChartFor; break;
                case ChartReportType.Hourglass:
                case ChartReportType.AncestorChart_D_Hourglass: part1 = GlobalStrings.HourglassChartFor; break;
                case ChartReportType.HorizontalHourglass:
                case ChartReportType.AncestorChart_G_HorizontalHourglass: part1 = GlobalStrings.HorizontalHourglassChartFor; break;
                case ChartReportType.BowTie:
                case ChartReportType.AncestorChart_I_BowTie: part1 = GlobalStrings.BowtieChartFor; break;
                case ChartReportType.Fan180:
                case ChartReportType.FanChart:
                case ChartReportType.AncestorChart_J_180fan:
                case ChartReportType.AncestorChart_M_FanChart: part1 = GlobalStrings.FanChartFor; break;
                case ChartReportType.Tree:
                case ChartReportType.AncestorChart_K_Tree: part1 = GlobalStrings.TreeChartFor; break;
                case ChartReportType.ExtendedFamily:
                case ChartReportType.ExtendedFamilyChart:
                case ChartReportType.AncestorChart_K_ExtendedFamily: part1 = GlobalStrings.ExtendedFamilyChartFor; break;
                case ChartReportType.AllInOneFanChart:
                case ChartReportType.AllInOneDescendantAncestorChart:
                case ChartReportType.AncestorChart_N_AllInOne: part1 = GlobalStrings.AllInOneChartFor; break;
                default: part1 = GlobalStrings.ChartFor; break;
            }
            string name = new NameStringGenerator().GetFormattedPersonName(person);
            return string.IsNullOrEmpty(name) ? part1 : part1 + " " + name;
        }

        #endregion

        #region Settings of each chart type

        /// <summary>
        /// Puts this object in the settings a new chart of its type starts with. Each chart type's
        /// options override their own SetTo method (the page orientation first) and call it.
        /// </summary>
        protected virtual void SetToChartTypeSettings(bool useFactorySettings)
        {
            lock (lockObj)
            {
                chartTitle = null;
                zoom = new SizeF(1.0f, 1.0f);
            }
        }

        protected virtual void SetToStandardPedigreeChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToVerticalPedigreeChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToDescendantChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToHourglassChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToHorizontalHourglassChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToBowTieChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetTo180FanChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToFanChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToTreeChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToExtendedFamilyChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }
        protected virtual void SetToAllInOneChartOptions(bool useFactorySettings) { SetToChartTypeSettings(useFactorySettings); }

        /// <summary>
        /// Back to the settings a new chart of this type starts with (the publish options own the
        /// factory and preferred settings of each type).
        /// </summary>
        public virtual void ResetToFactorySettings()
        {
            SetToChartTypeSettings(true);
            ResetChanged();
        }

        public virtual void ResetToPreferredSettings()
        {
            SetToChartTypeSettings(false);
            ResetChanged();
        }

        /// <summary>
        /// The saved publications of the chart's tree (null without a data service).
        /// </summary>
        public virtual SavedPublicationAssistant GeneratePublicationAssistant()
        {
            return dataService != null ? new SavedPublicationAssistant(dataService.Publications) : null;
        }

        #endregion

        #region Print document and worker

        /// <summary>
        /// The page setup the chart is laid out on.
        /// </summary>
        public IChartPrintDocument ChartPrintDocument
        {
            get { lock (lockObj) { return chartPrintDocument; } }
            set
            {
                lock (lockObj)
                {
                    chartPrintDocument = value;
                    if (value != null)
                    {
                        drawingAreaSize = value.DrawingAreaSizeInInches;
                        landscape = value.Landscape;
                    }
                }
                PageSetupChanged();
            }
        }

        /// <summary>
        /// The worker the chart's gadgets are loaded with.
        /// </summary>
        public virtual IBackgroundWorkerEx BackgroundWorker
        {
            get { lock (lockObj) { return backgroundWorker; } }
            set
            {
                lock (lockObj) { backgroundWorker = value ?? new NullBackgroundWorkerEx(); }
                BackgroundWorkerChanged();
            }
        }

        #endregion

        #region Change events

        /// <summary>
        /// Registers a consumer of the named change ("ValueChanged", "PageSetupEvent",
        /// "ResetEvent", "SaveChartEvent"...).
        /// </summary>
        public void AddConsumer(string eventName, ChartOptionEventHandler handler)
        {
            lock (lockObj)
            {
                events[eventName] = Delegate.Combine(events[eventName] as Delegate, handler);
            }
        }

        public void RemoveConsumer(string eventName, ChartOptionEventHandler handler)
        {
            lock (lockObj)
            {
                events[eventName] = Delegate.Remove(events[eventName] as Delegate, handler);
            }
        }

        /// <summary>
        /// Tells the consumers of the named change, unless publication is suppressed (while a
        /// template or saved chart is applied).
        /// </summary>
        protected void PublishChange(string eventName)
        {
            ChartOptionEventHandler handler;
            lock (lockObj)
            {
                if (suppressPublication)
                    return;
                handler = events[eventName] as ChartOptionEventHandler;
            }
            if (handler != null)
            {
                handler(this, new ChartOptionsEventArgs());
            }
        }

        public void ValueChanged()
        {
            PublishChange("ValueChanged");
        }

        public void PageSetupChanged()
        {
            PublishChange("PageSetupEvent");
        }

        public void ResetChanged()
        {
            PublishChange("ResetEvent");
        }

        public void BackgroundWorkerChanged()
        {
            PublishChange("BackgroundWorkerEvent");
        }

        /// <summary>
        /// The chart's background colour or picture changed.
        /// </summary>
        public void BackgroundColorChanged()
        {
            PublishChange("BackgroundImageColorEvent");
        }

        /// <summary>
        /// The boxes' borders or lines changed: they are drawn again.
        /// </summary>
        public void ChartBorderChanged()
        {
            ValueChanged();
        }

        public void BoxesRedraw()
        {
            ValueChanged();
        }

        /// <summary>
        /// The boxes' sizes changed: the chart is laid out again and cut into pages anew, as for
        /// a change of spacing.
        /// </summary>
        public void BoxesResize()
        {
            PublishChange("SpacingEvent");
        }

        /// <summary>
        /// The spacing is applied to the chart again (reapply: even when it did not change).
        /// </summary>
        public void SpacingChanged(bool reapply)
        {
            PublishChange("SpacingEvent");
        }

        #endregion

        #region XML

        /// <summary>
        /// Whose chart it is, as last saved or restored.
        /// </summary>
        public ChartState ChartState
        {
            get { lock (lockObj) { return chartState; } }
        }

        /// <summary>
        /// The options as a ChartOptions element, as a saved chart keeps them. At the Settings
        /// level (a settings template) the root person is left out.
        /// </summary>
        public virtual string GetXML(ChartStateLevel chartStateLevel)
        {
            StringBuilder buf = new StringBuilder();
            buf.Append("<ChartOptions>");
            buf.Append(GetInnerXML(chartStateLevel));
            buf.Append("</ChartOptions>");
            return buf.ToString();
        }

        protected virtual string GetInnerXML(ChartStateLevel chartStateLevel)
        {
            StringBuilder sb = new StringBuilder();
            lock (lockObj)
            {
                sb.AppendFormat("<ChartReportType>{0}</ChartReportType>", BasePublicationType.TypeString(chartReportType));
                if (chartTitle != null) sb.AppendFormat("<ChartTitle>{0}</ChartTitle>", XmlDocUtil.EncodeXML(chartTitle));
                sb.AppendFormat("<PrimaryOrientation>{0}</PrimaryOrientation>", primaryOrientation);
                sb.AppendFormat("<BoxesOverlapPageBreaks>{0}</BoxesOverlapPageBreaks>", boxesOverlapPageBreaks);
                sb.Append("<LayoutOptions>");
                sb.AppendFormat(CultureInfo.InvariantCulture, "<zoom>{0},{1}</zoom>", zoom.Width, zoom.Height);
                sb.AppendFormat("<generations>{0}</generations>", layoutOptions.Generations);
                sb.AppendFormat("<generationsPerPage>{0}</generationsPerPage>", layoutOptions.GenerationsPerPage);
                sb.AppendFormat("<hourglassAncestorGenerations>{0}</hourglassAncestorGenerations>", layoutOptions.AncestorGenerations);
                sb.AppendFormat("<hourglassDescendantGenerations>{0}</hourglassDescendantGenerations>", layoutOptions.DescendantsGenerations);
                sb.AppendFormat("<layout>{0}</layout>", layoutOptions.Layout);
                sb.AppendFormat("<overlap>{0}</overlap>", layoutOptions.Overlap);
                sb.AppendFormat("<spacing>{0}</spacing>", layoutOptions.Spacing);
                sb.AppendFormat("<includeEmptyNodes>{0}</includeEmptyNodes>", layoutOptions.IncludeEmptyNodes);
                sb.AppendFormat("<includeSiblingsOfRootNode>{0}</includeSiblingsOfRootNode>", layoutOptions.IncludeSiblingsOfRootNode);
                sb.AppendFormat("<includeSpousesOfRootNode>{0}</includeSpousesOfRootNode>", layoutOptions.IncludeSpousesOfRootNode);
                sb.AppendFormat("<includeGenerationLabels>{0}</includeGenerationLabels>", layoutOptions.IncludeGenerationLabels);
                sb.Append("</LayoutOptions>");
                sb.AppendFormat("<PageCount>{0}</PageCount>", pageCount);
                sb.AppendFormat("<AllBoxesSameSize>{0}</AllBoxesSameSize>", allBoxesSameSize);
                sb.AppendFormat("<FanAngle>{0}</FanAngle>", fanAngle);
                sb.AppendFormat("<ChartBackgroundColor>{0}</ChartBackgroundColor>", XmlDocUtil.EncodeXML(chartBackgroundColor));
                sb.AppendFormat("<ChartLineColor>{0}</ChartLineColor>", XmlDocUtil.EncodeXML(chartLineColor));
                sb.AppendFormat("<PedigreeLineColor>{0}</PedigreeLineColor>", XmlDocUtil.EncodeXML(pedigreeLineColor));
                sb.AppendFormat(CultureInfo.InvariantCulture, "<PedigreeLineSize>{0}</PedigreeLineSize>", pedigreeLineSize);
                sb.AppendFormat("<DrawPersonImage>{0}</DrawPersonImage>", drawPersonImage);
                if (chartStateLevel != ChartStateLevel.Settings)
                {
                    PersonID rootID = layoutOptions.RootPerson != null ? layoutOptions.RootPerson.ID : chartState.PersonID;
                    sb.AppendFormat("<ChartState><PersonID>{0}</PersonID><DirectDescendantPersonID>{1}</DirectDescendantPersonID></ChartState>",
                        (int)rootID, (int)chartState.DirectDescendantPersonID);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads what GetXML wrote (a saved chart's or a template's ChartOptions element); what
        /// the XML lacks keeps its value. Whose chart it is goes to ChartState (the caller looks the
        /// person up in its tree). No change is published while the values are applied.
        /// </summary>
        public virtual void Set(string xml)
        {
            XmlDocUtil doc = new XmlDocUtil(xml);
            lock (lockObj)
            {
                bool suppressed = suppressPublication;
                suppressPublication = true;
                try
                {
                    string value;
                    if (doc.GetXMLNodeValue("//ChartOptions/ChartTitle", out value)) chartTitle = value;
                    if (doc.GetXMLNodeValue("//ChartOptions/PrimaryOrientation", out value)) PrimaryOrientation = (ChartsPrimaryOrientation)Enum.Parse(typeof(ChartsPrimaryOrientation), value);
                    if (doc.GetXMLNodeValue("//ChartOptions/BoxesOverlapPageBreaks", out value)) BoxesOverlapPageBreaks = bool.Parse(value);
                    if (doc.GetXMLNodeValue("//ChartOptions/ChartState/PersonID", out value)) chartState.PersonID = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/ChartState/DirectDescendantPersonID", out value)) chartState.DirectDescendantPersonID = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/zoom", out value))
                    {
                        string[] parts = value.Split(',');
                        zoom = new SizeF(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
                    }
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/generations", out value)) layoutOptions.Generations = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/hourglassAncestorGenerations", out value)) layoutOptions.AncestorGenerations = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/hourglassDescendantGenerations", out value)) layoutOptions.DescendantsGenerations = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/PageCount", out value)) pageCount = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/generationsPerPage", out value)) layoutOptions.GenerationsPerPage = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/AllBoxesSameSize", out value)) allBoxesSameSize = bool.Parse(value);
                    if (doc.GetXMLNodeValue("//ChartOptions/FanAngle", out value)) fanAngle = int.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/layout", out value)) layoutOptions.Layout = (ChartLayoutTypes)Enum.Parse(typeof(ChartLayoutTypes), value);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/overlap", out value)) Overlap = (Overlap)Enum.Parse(typeof(Overlap), value);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/spacing", out value)) layoutOptions.SetNodeSpacing((Spacing)Enum.Parse(typeof(Spacing), value));
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/includeEmptyNodes", out value)) IncludeEmptyNodes = bool.Parse(value);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/includeSiblingsOfRootNode", out value)) IncludeSiblingsOfRootNode = bool.Parse(value);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/includeSpousesOfRootNode", out value)) IncludeSpousesOfRootNode = bool.Parse(value);
                    if (doc.GetXMLNodeValue("//ChartOptions/LayoutOptions/includeGenerationLabels", out value)) layoutOptions.IncludeGenerationLabels = bool.Parse(value);
                    if (doc.GetXMLNodeValue("//ChartOptions/ChartBackgroundColor", out value)) chartBackgroundColor = value;
                    if (doc.GetXMLNodeValue("//ChartOptions/ChartLineColor", out value)) chartLineColor = value;
                    if (doc.GetXMLNodeValue("//ChartOptions/PedigreeLineColor", out value)) pedigreeLineColor = value;
                    if (doc.GetXMLNodeValue("//ChartOptions/PedigreeLineSize", out value)) pedigreeLineSize = float.Parse(value, CultureInfo.InvariantCulture);
                    if (doc.GetXMLNodeValue("//ChartOptions/DrawPersonImage", out value)) drawPersonImage = bool.Parse(value);
                }
                finally
                {
                    suppressPublication = suppressed;
                }
            }
        }

        #endregion
    }
}
