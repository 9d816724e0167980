using System;
using System.Collections.Generic;
using System.Drawing;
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
        protected IDataService dataService;
        protected bool privatized;
        protected SizeF drawingAreaSize;
        protected bool landscape;
        protected string chartTitle = string.Empty;
        protected bool suppressPublication;
        protected PublicationID publicationID = -1;
        protected int firstPageIndex;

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
            set { lock (lockObj) { chartTitle = value ?? string.Empty; } }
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
        /// Space between generations (Width) and between boxes of a generation (Height).
        /// </summary>
        public SizeF NodeSpacing
        {
            get { lock (lockObj) { return layoutOptions.NodeSpacing; } }
            set { lock (lockObj) { layoutOptions.NodeSpacing = value; } }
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
    }
}
