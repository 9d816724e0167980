/*
 * Chart options for the Publish module, built on BaseChartOptions. They add header and footer
 * settings, snapping flags that publish change events, a print document that DrawingAreaSize and
 * Landscape follow, and the hookup to a CompositeUI WorkItem. The WorkItem setter, filled by
 * service injection, must run before Privatized, RootPerson's fallback or
 * SetSelectedPersonAsRootPerson are used, because they read the data service or the work item's
 * state. The options can be written as XML and trimmed to a settings template, which is saved per
 * chart type in the ChartPreferredSettings setting and applied back. The static factory methods
 * build the options class for each chart type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using FTM.Charting.Shared.Models;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Interfaces;
using IChartPrintDocument = FTM.Charting.Shared.Utilities.IChartPrintDocument;
using SavedPublicationAssistant = FTM.Charting.Shared.Utilities.SavedPublicationAssistant;
using XmlDocUtil = FTM.Shared.XmlUtil.XmlDocUtil;

namespace FTM.UI.PublishModule.Models.ChartOptions
{
    /// <summary>
    /// ChartOptions holds and maintains the present state of all aspects of a chart.
    /// 
    /// </summary>

    [SmartPart]
    public class BasicChartOptions : BaseChartOptions
    {
        #region Constructors

        /// <summary>
        /// The print document is created first because the base fields for the print document,
        /// drawing area size and orientation are taken from it. Its UpdateEvent is hooked only
        /// later, when WorkItem is set, so page setup changes made before then reach no handler.
        /// </summary>
        protected BasicChartOptions()
        {
            pubPrintDocument = new PublishPrintDocument();
            // Setting these two members this way bypasses the PageSetup event trigger.            
            chartPrintDocument = pubPrintDocument as IChartPrintDocument;
            drawingAreaSize = pubPrintDocument.DrawingAreaSizeInInches;
            landscape = pubPrintDocument.Landscape;
        }

        /// <summary>
        /// Running the default constructor first gives the copy its own print document, which Set
        /// then fills from the source's instead of sharing it.
        /// </summary>
        protected BasicChartOptions(BasicChartOptions src) : this()
        {
            Set(src);
        }

        #endregion

        #region Public Member Variables

        /// <summary>
        /// Null until the WorkItem setter runs. The RootPerson fallback and
        /// SetSelectedPersonAsRootPerson dereference it without a check.
        /// </summary>
        protected WorkItem _workItem;

        #endregion

        #region Private Member Variables

        /// <summary>
        /// Created once per instance and never replaced; Set copies another document's values into
        /// it, and the base chartPrintDocument field refers to this same object.
        /// </summary>
        private PublishPrintDocument pubPrintDocument;

        #endregion

        #region Public Properties

        private string headerFooterNote = string.Empty;
        private bool headerFooterDrawBox;
        private bool headerFooterPageChartNumbers;
        /// <summary>
        /// Defaults for a new chart: no note and no box. Page numbers are off, but go at the bottom
        /// when turned on. Both the first page and the continuation pages number from 1.
        /// </summary>
        private PageNumberLocation headerFooterPageChartNumberLocation = PageNumberLocation.Bottom;
        private int headerFooterStartingNumber = 1;
        private int headerFooterContinuationNumber = 1;

        /// <summary>
        /// The note the chart's header and footer carry, whether they are boxed, and the chart's
        /// page numbers: shown or not, at the bottom or top, and the numbers the first page and
        /// the continuation pages start from (the header and footer dialog edits them on a copy).
        /// </summary>
        public string HeaderFooterNote
        {
            // These accessors only guard their field with lockObj and publish no change event,
            // unlike the snapping flags below; Set copies the fields directly without using them.
            get { lock (lockObj) { return headerFooterNote; } }
            set { lock (lockObj) { headerFooterNote = value; } }
        }

        public bool HeaderFooterDrawBox
        {
            get { lock (lockObj) { return headerFooterDrawBox; } }
            set { lock (lockObj) { headerFooterDrawBox = value; } }
        }

        public bool HeaderFooterPageChartNumbers
        {
            get { lock (lockObj) { return headerFooterPageChartNumbers; } }
            set { lock (lockObj) { headerFooterPageChartNumbers = value; } }
        }

        public PageNumberLocation HeaderFooterPageChartNumberLocation
        {
            get { lock (lockObj) { return headerFooterPageChartNumberLocation; } }
            set { lock (lockObj) { headerFooterPageChartNumberLocation = value; } }
        }

        public int HeaderFooterStartingNumber
        {
            get { lock (lockObj) { return headerFooterStartingNumber; } }
            set { lock (lockObj) { headerFooterStartingNumber = value; } }
        }

        public int HeaderFooterContinuationNumber
        {
            get { lock (lockObj) { return headerFooterContinuationNumber; } }
            set { lock (lockObj) { headerFooterContinuationNumber = value; } }
        }

        private bool allowSmartSnapping;
        private bool dimSmartSnappingCheckbox;

        /// <summary>
        /// Whether dragged boxes snap to the other boxes and the page margins.
        /// </summary>
        public bool AllowSmartSnapping
        {
            get { lock (lockObj) { return allowSmartSnapping; } }
            // The comparison and store happen under the lock, but PublishChange runs after the
            // lock is released, so handlers can read these options without holding lockObj.
            // Setting the same value twice publishes only once.
            set
            {
                bool changed;
                lock (lockObj)
                {
                    changed = allowSmartSnapping != value;
                    allowSmartSnapping = value;
                }
                if (changed)
                {
                    PublishChange("AllowSmartSnappingEvent");
                }
            }
        }

        /// <summary>
        /// Whether the smart snapping check box is dimmed (snapping concerns one dragged item).
        /// </summary>
        public bool DimSmartSnappingCheckbox
        {
            get { lock (lockObj) { return dimSmartSnappingCheckbox; } }
            // Same pattern as AllowSmartSnapping: DimSmartSnappingEvent is published only when the
            // stored value actually changes.
            set
            {
                bool changed;
                lock (lockObj)
                {
                    changed = dimSmartSnappingCheckbox != value;
                    dimSmartSnappingCheckbox = value;
                }
                if (changed)
                {
                    PublishChange("DimSmartSnappingEvent");
                }
            }
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            // WorkItem is used to manage the Services (such as the DataService).
            get
            {
                WorkItem val = null;
                lock (lockObj)
                {
                    val = _workItem;
                }
                return val;
            }
            // Besides storing the work item, the setter does four things. It registers the print
            // document with the work item's items and subscribes to its updates, so page setup
            // changes call PageSetupChanged. It takes the root person from the root work item's
            // SelectedPerson state. It fetches the data service.
            set
            {
                lock (lockObj)
                {
                    _workItem = value;
                    _workItem.Items.Add(pubPrintDocument);
                    pubPrintDocument.UpdateEvent += PublishPrintDocumentUpdateEventHandler;
                    RootPerson = _workItem.RootWorkItem.State["SelectedPerson"] as IPerson;

                    // note that the only reason this is here is that the word needs to be brought in via the workitem rather then at construction time
                    IDataService = _workItem.Services.Get<IDataService>();
                    // With no data service, the chart counts as privatized; otherwise the flag
                    // follows the service's read-only state.
                    privatized  = IDataService != null ? IDataService.IsReadOnly : true;
                }
            }
        }
        /// <summary>
        /// Please remember that the Privatized value should not be set until after the WorkItem as its value comes from the
        /// dataService and the dataService will not be set until the WorkItem has been.
        /// </summary>
        public override bool Privatized
        {
            // Before a work item is set, this returns the stored field as it is. After that, each
            // read first writes the data service's read-only flag (or true when there is no data
            // service) through base.Privatized, then returns the privatized field.
            get
            {
                if (_workItem != null)
                {
                    base.Privatized = IDataService != null ? IDataService.IsReadOnly : true;
                }
                return privatized;
            }
            set { base.Privatized = value; }
        }

        public override IPerson RootPerson
        {
            // The layout options hold the root person. When they have none, the root work item's
            // SelectedPerson state is stored into them and returned, which requires WorkItem to
            // have been set.
            get
            {
                IPerson val = null;
                lock (lockObj)
                {
                    // These set up because sometimes the layoutOptions.RootPerson is not set correctly.  Hence, we
                    // again specify the correct value here.
                    if (layoutOptions.RootPerson == null)
                    {
                        layoutOptions.RootPerson = _workItem.RootWorkItem.State["SelectedPerson"] as IPerson;
                    }
                    val = layoutOptions.RootPerson;
                }
                return val;
            }
            set { base.RootPerson = value; }
        }

        /// <summary>
        /// Reads the selected person from the root work item's state again and assigns it through
        /// the RootPerson setter, which passes it to the base.
        /// </summary>
        public void SetSelectedPersonAsRootPerson()
        {
            RootPerson = _workItem.RootWorkItem.State["SelectedPerson"] as IPerson;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The copy is built by the copy constructor while this object's lock is held, so writers
        /// that go through the locked accessors cannot change the source mid-copy.
        /// </summary>
        public override object Clone()
        {
            BasicChartOptions result = null;
            lock (lockObj)
            {
                result = new BasicChartOptions(this);

                result.suppressPublication = true; // to prevent a move action in the chart tree control double publishing.
            }
            return result;
        }

        // For copying values from an Options Object to an existing Options Object
        // (Faster than a Clone)
        public virtual void Set(BasicChartOptions src)
        {
            // base.Set copies the base state first. The print document is copied into this
            // object's own document rather than shared. The background worker goes through its
            // setter, so a null source worker becomes a NullBackgroundWorkerEx and
            // BackgroundWorkerChanged runs. That setter takes lockObj again, which a C# lock
            // allows on the same thread.
            lock (lockObj)
            {
                base.Set(src);
                headerFooterNote = src.headerFooterNote;
                headerFooterDrawBox = src.headerFooterDrawBox;
                headerFooterPageChartNumbers = src.headerFooterPageChartNumbers;
                headerFooterPageChartNumberLocation = src.headerFooterPageChartNumberLocation;
                headerFooterStartingNumber = src.headerFooterStartingNumber;
                headerFooterContinuationNumber = src.headerFooterContinuationNumber;
                BackgroundWorker = src.BackgroundWorker;       // set's up & replaces the BW for scans    
                pubPrintDocument.Set(src.PublishPrintDocument);
            }
        }
        #endregion
        /// <summary>
        /// Applies a template such as GetSettingsTemplateXML produces, passing its ChartOptions
        /// element to Set(string). Publication stays suppressed while the values change, and the
        /// finally block clears the flag even when parsing throws. Nothing is changed when the XML
        /// has no ChartSettingsTemplate element.
        /// </summary>
        public void ApplySettingsTemplate(string xmlData)
        {
            lock (lockObj)
            {
                suppressPublication = true;
                try
                {
                    var doc = new XmlDocUtil(xmlData);
                    var chartSettingsTemplateNode = doc.GetXMLNode("//ChartSettingsTemplate");

                    if (chartSettingsTemplateNode != null)
                    {
                        var nav = chartSettingsTemplateNode.CreateNavigator();
                        if (nav != null)
                        {
                            // Because the path begins with //, the search starts at the document
                            // root rather than at the template node, so the first ChartOptions
                            // element anywhere in the document is taken.
                            XPathNavigator chartOptionsNode = nav.SelectSingleNode("//ChartOptions");
                            if (chartOptionsNode != null)
                            {
                                Set(chartOptionsNode.OuterXml);
                            }
                        }
                    }
                    suppressPublication = false;
                }
                finally
                {
                    suppressPublication = false;
                }
            }
        }

        /// <summary>
        /// Keeps the chart's settings template as the preferred settings of its chart type (one
        /// Chart element a type in the ChartPreferredSettings setting): a new chart of the type and
        /// a reset to the preferred settings start from them.
        /// </summary>
        public void SaveSettings()
        {
            // Loads the stored document (or an empty root), finds this type's Chart element or
            // appends a new one, replaces its content with the current template, and writes the
            // whole document back. Example: with nothing stored yet, the setting becomes a
            // PreferredChartSettings root holding one Chart element. Its type attribute is this
            // chart type's string and its content is a ChartSettingsTemplate. Saving again for the
            // same type replaces that element's content rather than adding a second element.
            XmlDocument doc = PreferredSettingsDocument();
            XmlElement chart = PreferredSettingsElement(doc);
            if (chart == null)
            {
                chart = doc.CreateElement("Chart");
                chart.SetAttribute("type", BasePublicationType.TypeString(ChartReportType));
                doc.DocumentElement.AppendChild(chart);
            }
            chart.InnerXml = GetSettingsTemplateXML();
            FTM.UI.PublishModule.Properties.Settings.Default.ChartPreferredSettings = doc.OuterXml;
        }

        /// <summary>
        /// The preferred settings start from the chart type's settings, then take the saved
        /// preferred settings of the type when there are any.
        /// </summary>
        protected override void SetToChartTypeSettings(bool useFactorySettings)
        {
            // The base chart type settings are applied first. Saved preferred settings are laid
            // over them only when factory settings were not asked for, so a factory request gets
            // the base settings alone.
            base.SetToChartTypeSettings(useFactorySettings);
            if (!useFactorySettings)
            {
                XmlElement chart = PreferredSettingsElement(PreferredSettingsDocument());
                if (chart != null)
                {
                    ApplySettingsTemplate(chart.InnerXml);
                }
            }
        }

        /// <summary>
        /// A null or empty setting yields an empty PreferredChartSettings root. Stored text that is
        /// not well-formed XML makes LoadXml throw.
        /// </summary>
        private static XmlDocument PreferredSettingsDocument()
        {
            XmlDocument doc = new XmlDocument();
            string xml = FTM.UI.PublishModule.Properties.Settings.Default.ChartPreferredSettings;
            doc.LoadXml(string.IsNullOrEmpty(xml) ? "<PreferredChartSettings/>" : xml);
            return doc;
        }

        /// <summary>
        /// Compares each child element's type attribute of the root with this chart type's type
        /// string, and returns the first match or null when none matches.
        /// </summary>
        private XmlElement PreferredSettingsElement(XmlDocument doc)
        {
            string type = BasePublicationType.TypeString(ChartReportType);
            foreach (XmlElement chart in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                if (chart.GetAttribute("type") == type)
                {
                    return chart;
                }
            }
            return null;
        }

        #region IPersistable Members

        /// <summary>
        /// Only the inner XML and the print document XML are built under the lock. The ChartOptions
        /// wrapper around them is the element ApplySettingsTemplate later looks for.
        /// </summary>
        public override string GetXML(ChartStateLevel chartStateLevel)
        {
            StringBuilder buf = new StringBuilder();
            buf.Append("<ChartOptions>");
            lock (lockObj)
            {
                buf.Append(GetInnerXML(chartStateLevel));
                buf.Append(pubPrintDocument.GetXML());
            }
            buf.Append("</ChartOptions>");
            return buf.ToString();
        }

        /// <summary>
        /// Takes the settings-level XML, strips chart-specific nodes with RemoveUnusedNodes, and
        /// wraps the result with a version element. SaveSettings stores this string and
        /// ApplySettingsTemplate reads it back.
        /// </summary>
        public string GetSettingsTemplateXML()
        {
            var sb = new StringBuilder();
            lock (lockObj)
            {
                {
                    sb.Append("<ChartSettingsTemplate>");
                    sb.Append("<Version>1.0</Version>");

                    var tempSB = GetXML(ChartStateLevel.Settings);
                    tempSB = RemoveUnusedNodes(tempSB);

                    sb.Append(tempSB);
                    sb.Append("</ChartSettingsTemplate>");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Removes zoom, the generation counts, layout, the header and footer note, chart state,
        /// page count, title and both orientations, so a saved template carries none of these
        /// values.
        /// </summary>
        private String RemoveUnusedNodes(String chartOptionsXml)
        {
            var excludeNodes = new List<string>();
            excludeNodes.Add("//ChartOptions/LayoutOptions/zoom");
            excludeNodes.Add("//ChartOptions/LayoutOptions/generations");
            excludeNodes.Add("//ChartOptions/LayoutOptions/generationsPerPage");
            excludeNodes.Add("//ChartOptions/LayoutOptions/hourglassAncestorGenerations");
            excludeNodes.Add("//ChartOptions/LayoutOptions/hourglassDescendantGenerations");
            excludeNodes.Add("//ChartOptions/LayoutOptions/layout");
            excludeNodes.Add("//ChartOptions/HeaderFooterOptions/headerFooterNote");
            excludeNodes.Add("//ChartOptions/ChartState");
            excludeNodes.Add("//ChartOptions/PageCount");
            excludeNodes.Add("//ChartOptions/ChartTitle");
            excludeNodes.Add("//ChartOptions/HourGlassOrientation");
            excludeNodes.Add("//ChartOptions/PrimaryOrientation");

            XmlDocUtil doc = new XmlDocUtil(chartOptionsXml);
            doc.RemoveNodes(excludeNodes);

            return doc.ToString();
        }

        #endregion IPersistable Members

        /// <summary>
        /// Does nothing when no work item was set, because nothing was registered. Otherwise it
        /// undoes the WorkItem setter's subscription and registration. chartPrintDocument is the
        /// same object the constructor took from pubPrintDocument, so the registered document is
        /// the one removed.
        /// </summary>
        public override void Dispose()
        {
            if (_workItem != null)
            {
                pubPrintDocument.UpdateEvent -= PublishPrintDocumentUpdateEventHandler;
                _workItem.Items.Remove(chartPrintDocument);
            }
        }

        public PublishPrintDocument PublishPrintDocument
        {
            get
            {
                PublishPrintDocument val = null;
                lock (lockObj)
                {
                    val = pubPrintDocument;
                }
                return val;
            }
        }

        /// <summary>
        /// The base field is refreshed from the print document on every read, so the print
        /// document's page setup decides the size; the value stored by the constructor is only a
        /// starting value.
        /// </summary>
        public override SizeF DrawingAreaSize
        {
            get
            {
                lock (lockObj)
                {
                    // get this value from PublishPrintDocument
                    drawingAreaSize = pubPrintDocument.DrawingAreaSizeInInches;
                }
                return base.DrawingAreaSize;
            }
        }

        /// <summary>
        /// Same refresh for orientation: the print document decides, and the base field mirrors it
        /// on each read.
        /// </summary>
        public override bool Landscape
        {
            get
            {
                lock (lockObj)
                {
                    // get this value from PublishPrintDocument
                    landscape = pubPrintDocument.Landscape;
                }
                return base.Landscape;
            }
        }

        /// <summary>
        /// Subscribed by the WorkItem setter. Any print document update, whatever its arguments, is
        /// treated as a page setup change.
        /// </summary>
        public void PublishPrintDocumentUpdateEventHandler(ChartPrintDocumentEventArgs args)
        {
            PageSetupChanged();
        }

        /// <summary>
        /// A null value is replaced by a NullBackgroundWorkerEx, so the field is never null after a
        /// set. BackgroundWorkerChanged runs after this setter's own lock block.
        /// </summary>
        public override IBackgroundWorkerEx BackgroundWorker
        {
            get { return base.BackgroundWorker; }
            set
            {
                lock (lockObj)
                {
                    if (value != null)
                    {
                        backgroundWorker = value;
                    }
                    else
                    {
                        backgroundWorker = new NullBackgroundWorkerEx();
                    }
                }
                BackgroundWorkerChanged();
            }
        }


        // Resets the chart state to the factory settings
        // of its current type
        public override void ResetToFactorySettings()
        {
            // Set overwrites everything, including the title, so the title is generated from the
            // root person afterwards, and ResetChanged runs after all the writes. The two-argument
            // factory returns null for types outside its switch, so the current type must be one
            // of those.
            BasicChartOptions factoryOptions = GenerateChartOptions(ChartReportType, true);
            Set(factoryOptions);
            ChartTitle = GenerateChartTitle(RootPerson);
            ResetChanged();
        }


        // Called by the UI in response to a user's request to reset the current 
        // display to it's preconfigured settings for the current type.
        public override void ResetToPreferredSettings()
        {
            // Unlike the factory reset, the current title is saved before Set and written back to
            // the field, so only the settings change.
            BasicChartOptions preferredOptions = GenerateChartOptions(ChartReportType, false);
            string title = chartTitle;
            Set(preferredOptions);
            chartTitle = title;
            ResetChanged();
        }
        #region Publication-related methods

        public void SaveChart()
        {
            // Nothing is raised while publication is suppressed (as it is for a Clone) or when no
            // handler is stored under SaveChartEvent. The handler receives null as its second
            // argument.
            if (!suppressPublication)
            {
                var saveChartHandler = events["SaveChartEvent"] as ChartOptionEventHandler;
                if (saveChartHandler != null)
                {
                    // when called stand-alone, without a SavedChart attached. 
                    saveChartHandler(this, null);
                }
            }
        }

        public override SavedPublicationAssistant GeneratePublicationAssistant()
        {
            SavedPublicationAssistant savedPublicationAssistant = null;
            // Returns null when there is no data service, so callers must handle a missing
            // assistant.
            if (dataService != null)
            {
                savedPublicationAssistant =
                    new FTM.UI.PublishModule.Utilities.PublicationManagerAssistant(dataService.Publications);
            }
            return savedPublicationAssistant;
        }
        #endregion

        #region Static Factory Methods

        // returns a ChartOptions object using generic factory settings
        public static BasicChartOptions GenerateChartOptions(ChartReportType chartType)
        {
            // Only constructs the subclass, keeping the defaults its constructor sets; no factory
            // or preferred settings are applied. Returns null for any type not listed, including
            // the AncestorChart_* and *Chart values that the two-argument overload accepts.
            BasicChartOptions result = null;
            switch (chartType)
            {
                case ChartReportType.BowTie:
                    result = new BowTieChartOptions();
                    break;
                case ChartReportType.Descendant:
                    result = new DescendantChartOptions();
                    break;
                case ChartReportType.Fan180:
                    result = new Fan180ChartOptions();
                    break;
                case ChartReportType.HorizontalHourglass:
                    result = new HorizontalHourglassChartOptions();
                    break;
                case ChartReportType.Hourglass:
                    result = new HourglassChartOptions();
                    break;
                case ChartReportType.StandardPedigree:
                    result = new StandardPedigreeChartOptions();
                    break;
                case ChartReportType.Tree:
                    result = new TreeChartOptions();
                    break;
                case ChartReportType.VerticalPedigree:
                    result = new VerticalPedigreeChartOptions();
                    break;
                case ChartReportType.ExtendedFamily:
                    result = new ExtendedFamilyChartOptions();
                    break;
                case ChartReportType.Fan:
                    result = new FanChartOptions();
                    break;
                case ChartReportType.AllInOneFanChart:
                    result = new AllInOneChartOptions();
                    break;
            }
            return result;
        }

        // returns a ChartOptions object that's initialized with it's state determined
        // by the factory parameter
        public static BasicChartOptions GenerateChartOptions(ChartReportType chartType, bool useFactorySettings)
        {
            // Several enum values map to one options class; for example, FanChart,
            // AncestorChart_M_FanChart and AncestorChart_J_360fan all produce FanChartOptions. The
            // flag is passed on to that class's SetTo method. Unlisted types give null.
            BasicChartOptions result = null;
            // The Publish list names the chart types AncestorChart_*, the chart options (and the
            // charts saved from them) as the options do: the same charts in other words.
            switch (chartType)
            {
                case ChartReportType.BowTie:
                case ChartReportType.AncestorChart_I_BowTie:
                    result = GenerateBowTieChartOptions(useFactorySettings);
                    break;
                case ChartReportType.Descendant:
                case ChartReportType.DescendantChart:
                case ChartReportType.AncestorChart_B_Descendant:
                    result = GenerateDescendantChartOptions(useFactorySettings);
                    break;
                case ChartReportType.Fan180:
                case ChartReportType.AncestorChart_J_180fan:
                    result = Generate180FanChartOptions(useFactorySettings);
                    break;
                case ChartReportType.Fan:
                case ChartReportType.FanChart:
                case ChartReportType.AncestorChart_M_FanChart:
                case ChartReportType.AncestorChart_J_360fan:
                    result = GenerateFanChartOptions(useFactorySettings);
                    break;
                case ChartReportType.HorizontalHourglass:
                case ChartReportType.AncestorChart_G_HorizontalHourglass:
                    result = GenerateHorizontalHourglassChartOptions(useFactorySettings);
                    break;
                case ChartReportType.Hourglass:
                case ChartReportType.AncestorChart_D_Hourglass:
                    result = GenerateHourglassChartOptions(useFactorySettings);
                    break;
                case ChartReportType.StandardPedigree:
                case ChartReportType.AncestorChart_A_Pedigree:
                    result = GenerateStandardPedigreeChartOptions(useFactorySettings);
                    break;
                case ChartReportType.Tree:
                case ChartReportType.AncestorChart_K_Tree:
                    result = GenerateTreeChartOptions(useFactorySettings);
                    break;
                case ChartReportType.VerticalPedigree:
                case ChartReportType.AncestorChart_E_VerticalPedigree:
                    result = GenerateVerticalPedigreeChartOptions(useFactorySettings);
                    break;
                case ChartReportType.ExtendedFamily:
                case ChartReportType.ExtendedFamilyChart:
                case ChartReportType.AncestorChart_K_ExtendedFamily:
                    result = GenerateExtendedFamilyChartOptions(useFactorySettings);
                    break;
                case ChartReportType.AllInOneFanChart:
                case ChartReportType.AllInOneDescendantAncestorChart:
                case ChartReportType.AncestorChart_N_AllInOne:
                    result = GenerateAllInOneChartOptions(useFactorySettings);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Each helper constructs the subclass and then has it run its SetTo method with the flag.
        /// For the subclasses that override that method, the print document's orientation is set
        /// before the base settings are applied.
        /// </summary>
        public static BasicChartOptions GenerateStandardPedigreeChartOptions(bool useFactorySettings)
        {
            StandardPedigreeChartOptions opt = new StandardPedigreeChartOptions();
            opt.SetToStandardPedigreeChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions GenerateDescendantChartOptions(bool useFactorySettings)
        {
            DescendantChartOptions opt = new DescendantChartOptions();
            opt.SetToDescendantChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions GenerateHourglassChartOptions(bool useFactorySettings)
        {
            HourglassChartOptions opt = new HourglassChartOptions();
            opt.SetToHourglassChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions GenerateVerticalPedigreeChartOptions(bool useFactorySettings)
        {
            VerticalPedigreeChartOptions opt = new VerticalPedigreeChartOptions();
            opt.SetToVerticalPedigreeChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions GenerateHorizontalHourglassChartOptions(bool useFactorySettings)
        {
            HorizontalHourglassChartOptions opt = new HorizontalHourglassChartOptions();
            opt.SetToHorizontalHourglassChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions GenerateBowTieChartOptions(bool useFactorySettings)
        {
            BowTieChartOptions opt = new BowTieChartOptions();
            opt.SetToBowTieChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions Generate180FanChartOptions(bool useFactorySettings)
        {
            Fan180ChartOptions opt = new Fan180ChartOptions();
            opt.SetTo180FanChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions GenerateFanChartOptions(bool useFactorySettings)
        {
            FanChartOptions opt = new FanChartOptions();
            opt.SetToFanChartOptions(useFactorySettings);
            return opt;
        }

        public static BasicChartOptions GenerateTreeChartOptions(bool useFactorySettings)
        {
            TreeChartOptions opt = new TreeChartOptions();
            opt.SetToTreeChartOptions(useFactorySettings);
            return opt;
        }


        public static BasicChartOptions GenerateExtendedFamilyChartOptions(bool useFactorySettings)
        {
            ExtendedFamilyChartOptions opt = new ExtendedFamilyChartOptions();
            opt.SetToExtendedFamilyChartOptions(useFactorySettings);
            return opt;
        }
        public static BasicChartOptions GenerateAllInOneChartOptions(bool useFactorySettings)
        {
            AllInOneChartOptions opt = new AllInOneChartOptions();
            opt.SetToAllInOneChartOptions(useFactorySettings);
            return opt;
        }

        

        #endregion
    }
}
