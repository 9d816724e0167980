/*
 * Holds the settings that reports share: included items, fonts, print layout, title, background
 * image, root person and footer flags. It converts them to and from an XML fragment rooted at
 * ReportOptions. GetXml writes that fragment and Set(string) reads it back, and Clone pairs the
 * two. SaveReportSettings stores the fragment, minus the person-specific nodes, in an application
 * setting chosen by report type. Set(BaseReportOptions) copies another instance field by field,
 * and Reset runs it against a default instance from the GenerateReportOptions factory while
 * keeping the root person, title and publication id. Most setters and both Set overloads lock one
 * shared object.
 */
using DevExpress.XtraPrinting.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Properties;
using Settings = FTM.UI.PublishModule.Properties.Settings;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions {
    public class BaseReportOptions : ICloneable, IPublicationId {
        /// <summary>
        /// Closes the fragment that GetXml opens with the matching start tag; it is appended after
        /// the lock is released.
        /// </summary>
        protected const string reportOptionsEndTag = "</ReportOptions>";
        /// <summary>
        /// Every locking setter, ReportTitle's getter, GetXml, both Set overloads and Clone lock
        /// this object. Most getters read their field without taking it.
        /// </summary>
        protected readonly object lockObject;
        protected FontOptions fontOptions;
        protected ItemsToIncludeOptions itemsToIncludeOptions;
        protected bool includePreparerInfo;
        protected ChartReportType chartReportType;
        protected ReportPrintOptions printOptions;
        protected string reportTitle;

        private Image watermarkImage;
        private ContentAlignment imageAlign;
        private bool tiledImage;
        private int imageTransparency;
        private ImageViewMode imageViewMode;

        /// <summary>
        /// Root person id used by GetXml when no IPerson is attached; -1 until RootPersonId is set
        /// or Set(string) reads a RootPerson node.
        /// </summary>
        protected int rootPersonId = -1;
        /// <summary>
        /// Name written to XML in place of rootPerson.Name when rootPerson is null.
        /// </summary>
        protected string rootPersonName = string.Empty;
        protected IPerson rootPerson;

        private string backgroundImagePath;
        private LayoutPosition backgroundImageLayout;

        /// <summary>
        /// Only Set(string) reads this field, to turn a stored root person id back into an IPerson;
        /// while it is null only the id is kept.
        /// </summary>
        protected IDataService dataService;

        protected bool showReportTitleOnEveryPage;
        protected bool showFooter;
        protected bool footerIncludePageNumber;
        protected bool footerIncludePrintDate;
        protected bool footerIncludePrintTime;

        /// <summary>
        /// Builds the defaults: empty title, no watermark, clipped view mode, undefined report type
        /// and transparency 50. It then applies the item label rules and trims the font options
        /// down to those that reports use.
        /// </summary>
        public BaseReportOptions() {
            lockObject = new object();
            fontOptions = new FontOptions();
            itemsToIncludeOptions = new ItemsToIncludeOptions();
            printOptions = new ReportPrintOptions();
            reportTitle = string.Empty;
            watermarkImage = null;
            imageViewMode = ImageViewMode.Clip;
            chartReportType = ChartReportType.Undefined;
            includePreparerInfo = false;
            imageTransparency = 50;

            // InitItemsToInclude is virtual, so a derived override runs here, before the derived
            // constructor's own body has run.
            InitItemsToInclude();
            fontOptions.RemoveTextOptionsNotUsedByReports();
        }

        /// <summary>
        /// Copy constructor: this() first lays down all defaults, then Set overwrites them from
        /// source; a null source leaves the defaults untouched.
        /// </summary>
        public BaseReportOptions(BaseReportOptions source)
            : this() {
            Set(source);
        }

        /// <summary>
        /// Sets report defaults on the included-item list: private facts, private and research
        /// notes and blank facts are off, and the report name format is set up. Every item's label
        /// case becomes uppercase.
        /// </summary>
        public virtual void InitItemsToInclude() {
            itemsToIncludeOptions.FactsIncludePrivateFacts = false;
            itemsToIncludeOptions.NotesPrivateInclude = false;
            itemsToIncludeOptions.NotesResearchInclude = false;
            itemsToIncludeOptions.FactsIncludeBlankFacts = false;
            itemsToIncludeOptions.SetupReportDefaultNameFormat();

            IncludedItemOptions customType = null;
            foreach (IncludedItemOptions includedItemOptions in itemsToIncludeOptions.IncludedItemsList) {
                // Birth date, death date and marriage get the WhenNoLabelSpecified label format;
                // every other fact type gets NoLabelsWithComma.
                if (includedItemOptions.FactTypeID == FactTypeID.BirthDate || includedItemOptions.FactTypeID == FactTypeID.DeathDate || includedItemOptions.FactTypeID == FactTypeID.Marriage) {
                    includedItemOptions.FactLabelFormat = FactLabelFormat.WhenNoLabelSpecified;
                    includedItemOptions.FactLabelCase = FactLabelCase.Uppercase;
                }
                else {
                    includedItemOptions.FactLabelFormat = FactLabelFormat.NoLabelsWithComma;
                    includedItemOptions.FactLabelCase = FactLabelCase.Uppercase;
                }
                // customType is overwritten on each match, so if several items have the Custom
                // type only the last one seen is removed below.
                if (includedItemOptions.CustomType == CustomFactTypeID.Custom) {
                    customType = includedItemOptions;
                }
            }
            // The removal happens after the loop finishes, so the list is not changed while it is
            // being enumerated.
            itemsToIncludeOptions.IncludedItemsList.Remove(customType);
        }

        /// <summary>
        /// Virtual, so a derived options class can replace how fonts are exposed; the setter swaps
        /// the whole FontOptions reference under the lock.
        /// </summary>
        public virtual FontOptions FontOptions {
            get {
                return fontOptions;
            }
            set {
                lock (lockObject) {
                    fontOptions = value;
                }
            }
        }

        public ItemsToIncludeOptions ItemsToIncludeOptions {
            get {
                return itemsToIncludeOptions;
            }
            set {
                lock (lockObject) {
                    itemsToIncludeOptions = value;
                }
            }
        }

        public bool IncludePreparerInfo {
            get {
                return includePreparerInfo;
            }
            set {
                lock (lockObject) {
                    includePreparerInfo = value;
                }
            }
        }

        public ChartReportType ChartReportType {
            get {
                return chartReportType;
            }
            set {
                lock (lockObject) {
                    chartReportType = value;
                }
            }
        }

        /// <summary>
        /// Margins, Landscape, PrinterName and PaperSize all pass straight through to printOptions,
        /// so replacing PrintOptions changes what they return.
        /// </summary>
        public Margins Margins {
            get {
                return printOptions.Margins;
            }
            set {
                lock (lockObject) {
                    printOptions.Margins = value;
                }
            }
        }

        public bool Landscape {
            get {
                return printOptions.Landscape;
            }
            set {
                lock (lockObject) {
                    printOptions.Landscape = value;
                }
            }
        }

        public string PrinterName {
            get {
                return printOptions.PrinterName;
            }
            set {
                lock (lockObject) {
                    printOptions.PrinterName = value;
                }
            }
        }

        public PaperSize PaperSize {
            get {
                return printOptions.PaperSize;
            }
            set {
                lock (lockObject) {
                    printOptions.PaperSize = value;
                }
            }
        }

        /// <summary>
        /// The paper size in 96ths of an inch (the WPF page units), portrait; Letter when no
        /// paper size is set.
        /// </summary>
        public System.Drawing.Size GetPaperSizeSafe() {
            // PaperSize.Width and Height are in hundredths of an inch. A missing size or a
            // non-positive side falls back to 850 or 1100 for that side alone.
            PaperSize paperSize = PaperSize;
            int width = paperSize != null && paperSize.Width > 0 ? paperSize.Width : 850;
            int height = paperSize != null && paperSize.Height > 0 ? paperSize.Height : 1100;
            // Integer math truncates. For the Letter fallback, 850 * 96 / 100 = 816 and 1100 * 96
            // / 100 = 1056, giving 816 x 1056. An A4 size of 827 x 1169 gives 793 x 1122.
            return new System.Drawing.Size(width * 96 / 100, height * 96 / 100);
        }

        /// <summary>
        /// Exposes the print options object itself. Changes made through it bypass the lock that
        /// the pass-through setters above take.
        /// </summary>
        public ReportPrintOptions PrintOptions {
            get {
                return printOptions;
            }
            set {
                lock (lockObject) {
                    printOptions = value;
                }
            }
        }

        /// <summary>
        /// The getter locks so that a lazily built title is generated and stored only once. The
        /// constructor stores an empty string, so generation happens only after the title has been
        /// set to null.
        /// </summary>
        public string ReportTitle {
            get {
                lock (lockObject) {
                    if (reportTitle == null) {
                        // Generation uses the current chartReportType and the name options of the
                        // included items, so a null title picks up their values at the time of the
                        // first read.
                        reportTitle = GenerateReportTitle(RootPerson);
                    }
                    return reportTitle;
                }
            }
            set {
                lock (lockObject) {
                    reportTitle = value;
                }
            }
        }

        public IDataService IDataService {
            get {
                return dataService;
            }
            set {
                lock (lockObject) {
                    dataService = value;
                }
            }
        }

        public bool ShowReportTitleOnEveryPage {
            get {
                return showReportTitleOnEveryPage;
            }
            set {
                lock (lockObject) {
                    showReportTitleOnEveryPage = value;
                }
            }
        }

        public bool ShowFooter {
            get {
                return showFooter;
            }
            set {
                lock (lockObject) {
                    showFooter = value;
                }
            }
        }

        public bool FooterIncludePageNumber {
            get {
                return footerIncludePageNumber;
            }
            set {
                lock (lockObject) {
                    footerIncludePageNumber = value;
                }
            }
        }

        public bool FooterIncludePrintDate {
            get {
                return footerIncludePrintDate;
            }
            set {
                lock (lockObject) {
                    footerIncludePrintDate = value;
                }
            }
        }

        public bool FooterIncludePrintTime {
            get {
                return footerIncludePrintTime;
            }
            set {
                lock (lockObject) {
                    footerIncludePrintTime = value;
                }
            }
        }

        /// <summary>
        /// Builds the title as the report-type caption, a space, the localized "for" word, a space
        /// and the formatted person name. For example, an Individual report gives the Individual
        /// caption, then the "for" word, then the name.
        /// </summary>
        public virtual string GenerateReportTitle(IPerson person) {
            string part1 = string.Empty;

            // Report types not listed here, such as Undefined, TitlePage or Placeholder, leave
            // part1 empty, so the title then starts with a space.
            switch (chartReportType) {
                case ChartReportType.Individual:
                    part1 = PersonReportsResource.PersonReport_A_Individual;
                    break;
                case ChartReportType.Ancestor:
                    part1 = GenealogyReportsResource.GenealogyReport_B_Ahnentafel;
                    break;
                case ChartReportType.Descendant:
                    part1 = GenealogyReportsResource.GenealogyReport_A_Register;
                    break;
                case ChartReportType.CalendarReportChartType:
                    part1 = OtherReportsResource.OtherReport_A_Calendar;
                    break;
                case ChartReportType.TextItem:
                    part1 = OtherReportsResource.OtherReport_B_TextItem;
                    break;
                case ChartReportType.CustomReportChartType:
                    part1 = PersonReportsResource.PersonReport_B_Custom;
                    break;
                case ChartReportType.DataErrorsChartType:
                    part1 = PersonReportsResource.PersonReport_F_DataErrors;
                    break;
                case ChartReportType.DocumentedFacts:
                    part1 = SourceReportsResource.SourceReport_C_Documented_Events;
                    break;
                case ChartReportType.UnDocumentedEvents:
                    part1 = SourceReportsResource.SourceReport_D_UnDocumented_Events;
                    break;
                case ChartReportType.FamilyGroupSheet:
                    part1 = RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet;
                    break;
                case ChartReportType.FamilyView:
                    part1 = RelationshipReportsResource.RelationshipReport_F_Family_View;
                    break;
                case ChartReportType.KinshipReport:
                    part1 = RelationshipReportsResource.RelationshipReport_B_Kinship;
                    break;
                case ChartReportType.LdsReportChartType:
                    part1 = PersonReportsResource.PersonReport_D_LDS;
                    break;
                case ChartReportType.LdsSummary:
                    part1 = PersonReportsResource.PersonReport_D_LDS_Summary;
                    break;
                case ChartReportType.MarriageReportChartType:
                    part1 = RelationshipReportsResource.RelationshipReport_C_Marriage;
                    break;
                case ChartReportType.MediaItemChartType:
                    part1 = ErrorReportsResource.MediaReport_A_MediaItem;
                    break;
                case ChartReportType.ReportsPhotoAlbum:
                    part1 = ErrorReportsResource.MediaReport_B_PhotoAlbum;
                    break;
                case ChartReportType.MediaUsageChartType:
                    part1 = ErrorReportsResource.MediaReport_C_MediaUsage;
                    break;
                case ChartReportType.OutlineDescendant:
                    part1 = RelationshipReportsResource.RelationshipReport_E_Outline;
                    break;
                case ChartReportType.OutlineAncestor:
                    part1 = RelationshipReportsResource.RelationshipReport_G_OutlineAncestor;
                    break;
                case ChartReportType.ReportsParentage:
                    part1 = RelationshipReportsResource.RelationshipReport_D_Parentage;
                    break;
                case ChartReportType.PlaceReportA:
                    part1 = SpecialtyChartResource.PlaceReport_A_PlaceUsage;
                    break;
                case ChartReportType.ReportsResearchNote:
                    part1 = PersonReportsResource.PersonReport_C_ResearchNote;
                    break;
                case ChartReportType.SourceBibliography:
                    part1 = SourceReportsResource.SourceReport_B_Bibliography;
                    break;
                case ChartReportType.SourceReportA:
                    part1 = SourceReportsResource.SourceReport_A_Source_Usage;
                    break;
                case ChartReportType.TaskList:
                    part1 = PersonReportsResource.PersonReport_E_TaskList;
                    break;
                case ChartReportType.TableOfContents:
                    part1 = OtherReportsResource.OtherReport_D_TableOfContents;
                    break;
                case ChartReportType.BookIndex:
                    part1 = OtherReportsResource.OtherReport_E_Index;
                    break;
                case ChartReportType.Timeline:
                    part1 = PersonReportsResource.PersonReport_G_Timeline;
                    break;
                case ChartReportType.Surname:
                    part1 = PersonReportsResource.PersonReport_H_Surname;
                    break;
                case ChartReportType.ListOfIndividuals:
                    part1 = PersonReportsResource.PersonReport_I_ListOfIndividuals;
                    break;
            }

            // The name format comes from the name-related entries in the included items list, so
            // changes to those items change the generated title.
            string nameString = ReportUtils.FormatPersonName(person, ReportUtils.GetNameOptions(itemsToIncludeOptions.IncludedItemsList));
            return string.Format("{0} {1} {2}", part1, GlobalStrings.For, nameString);
        }

        public Image WatermarkImage {
            get {
                return watermarkImage;
            }
            set {
                lock (lockObject) {
                    watermarkImage = value;
                }
            }
        }

        public ContentAlignment ImageAlign {
            get {
                return imageAlign;
            }
            set {
                lock (lockObject) {
                    imageAlign = value;
                }
            }
        }

        public bool TiledImage {
            get {
                return tiledImage;
            }
            set {
                lock (lockObject) {
                    tiledImage = value;
                }
            }
        }

        /// <summary>
        /// Stored as given with no range check. Set(string) falls back to 50 when the stored text
        /// does not parse as an int.
        /// </summary>
        public int ImageTransparency {
            get {
                return imageTransparency;
            }
            set {
                lock (lockObject) {
                    imageTransparency = value;
                }
            }
        }

        public ImageViewMode ImageViewMode {
            get {
                return imageViewMode;
            }
            set {
                lock (lockObject) {
                    imageViewMode = value;
                }
            }
        }

        public string BackgroundImagePath {
            get {
                return backgroundImagePath;
            }
            set {
                lock (lockObject) {
                    backgroundImagePath = value;
                }
            }
        }

        public LayoutPosition BackgroundImageLayout {
            get {
                return backgroundImageLayout;
            }
            set {
                lock (lockObject) {
                    backgroundImageLayout = value;
                }
            }
        }

        /// <summary>
        /// Setting the root person always regenerates the title and overwrites any title set
        /// earlier. Code that must keep a custom title, such as Reset, has to write reportTitle
        /// again afterwards.
        /// </summary>
        public virtual IPerson RootPerson {
            get {
                return rootPerson;
            }
            set {
                lock (lockObject) {
                    rootPerson = value;
                    reportTitle = GenerateReportTitle(rootPerson);
                }
            }
        }

        /// <summary>
        /// Write-only. The value is used only when no IPerson is attached, as the id that GetXml
        /// writes.
        /// </summary>
        public int RootPersonId {
            set {
                lock (lockObject) {
                    rootPersonId = value;
                }
            }
        }

        public string RootPersonName {
            set {
                lock (lockObject) {
                    rootPersonName = value;
                }
            }
        }

        /// <summary>
        /// Display name of the report type, taken from BasePublicationType for the current
        /// chartReportType.
        /// </summary>
        public string ReportTypeName { get { return BasePublicationType.TypeString(chartReportType); } }

        /// <summary>
        /// Virtual, so derived options can add their own nodes. The nested item, font and print
        /// fragments come first, then the fields of this class.
        /// </summary>
        public virtual string GetXml() {
            System.Text.StringBuilder reportOptions = new System.Text.StringBuilder("<ReportOptions>");
            lock (lockObject) {
                reportOptions.Append(itemsToIncludeOptions.GetXML());
                reportOptions.Append(fontOptions.GetXML());
                reportOptions.Append(printOptions.GetXml());
                // bool.ToString gives True or False, which bool.Parse in Set(string) accepts, so
                // these flags survive the XML round trip.
                reportOptions.Append("<includePrepInfo>" + includePreparerInfo.ToString() + "</includePrepInfo>");
                // An enum concatenated into a string gives its member name, and Set(string) turns
                // that name back into a value with Enum.Parse.
                reportOptions.Append("<reportType>" + chartReportType + "</reportType>");
                // The title sits in CDATA so that markup characters need no escaping. The
                // background path is entity-encoded instead and decoded again in Set(string).
                reportOptions.Append("<Title><![CDATA[" + reportTitle + "]]></Title>");
                string path = backgroundImagePath == null ? string.Empty : XmlDocUtil.EncodeXML(backgroundImagePath);
                reportOptions.Append("<BackgroundImagePath>" + path + "</BackgroundImagePath>");
                reportOptions.Append("<BackgroundImageLayout>" + backgroundImageLayout + "</BackgroundImageLayout>");
                reportOptions.Append("<BackgroundTransparency>" + imageTransparency + "</BackgroundTransparency>");

                // An attached person wins over the stored id and name. With neither set, the id
                // written is -1 and the name is empty.
                int rootPersonToUse = rootPerson == null ? rootPersonId : (int)rootPerson.ID;
                string nameToUse = rootPerson == null ? rootPersonName : rootPerson.Name.ToString();
                reportOptions.Append("<RootPerson>" + rootPersonToUse + "</RootPerson>");
                reportOptions.Append("<RootPersonName><![CDATA[" + nameToUse + "]]></RootPersonName>");
                reportOptions.Append("<showReportTitleOnEveryPage>" + showReportTitleOnEveryPage.ToString() + "</showReportTitleOnEveryPage>");
                reportOptions.Append("<showFooter>" + showFooter.ToString() + "</showFooter>");
                reportOptions.Append("<footerIncludePageNumber>" + footerIncludePageNumber.ToString() + "</footerIncludePageNumber>");
                reportOptions.Append("<footerIncludePrintDate>" + footerIncludePrintDate.ToString() + "</footerIncludePrintDate>");
                reportOptions.Append("<footerIncludePrintTime>" + footerIncludePrintTime.ToString() + "</footerIncludePrintTime>");
            }
            reportOptions.Append(reportOptionsEndTag);
            return reportOptions.ToString();
        }

        /// <summary>
        /// Overwrites this instance from source under this instance's lock. Included items and text
        /// options are rebuilt from clones of the source entries, so later edits to those entries
        /// in one instance do not reach the other.
        /// </summary>
        public virtual void Set(BaseReportOptions source) {
            if (source == null) {
                return;
            }

            lock (lockObject) {
                // The included list is cleared and refilled from clones in source order before the
                // ItemsToIncludeOptions.Set call below.
                itemsToIncludeOptions.IncludedItemsList.Clear();
                for (int i = 0; i < source.itemsToIncludeOptions.IncludedItemsList.Count; i++) {
                    itemsToIncludeOptions.IncludedItemsList.Add(source.itemsToIncludeOptions.IncludedItemsList[i].Clone() as IncludedItemOptions);
                }

                fontOptions.TextOptionsDictionary.Clear();
                foreach (int key in source.FontOptions.TextOptionsDictionary.Keys) {
                    fontOptions.TextOptionsDictionary.Add(key, source.FontOptions.TextOptionsDictionary[key].Clone() as TextOptions);
                }
                itemsToIncludeOptions.Set(source.itemsToIncludeOptions);
                includePreparerInfo = source.includePreparerInfo;
                chartReportType = source.ChartReportType;

                // Margins, Landscape and PaperSize are taken from source; PrinterName is left as
                // it was.
                printOptions.Margins = source.Margins;
                printOptions.Landscape = source.Landscape;
                printOptions.PaperSize = source.PrintOptions.PaperSize;


                backgroundImagePath = source.BackgroundImagePath;
                backgroundImageLayout = source.BackgroundImageLayout;
                tiledImage = source.TiledImage;
                imageTransparency = source.ImageTransparency;
                backgroundImageLayout = source.BackgroundImageLayout;
                imageAlign = source.ImageAlign;
                // The publication id comes from source; Reset saves its own id before calling this
                // method and restores it afterwards.
                publicationId = source.publicationId;

                showReportTitleOnEveryPage = source.showReportTitleOnEveryPage;
                showFooter = source.showFooter;
                footerIncludePageNumber = source.footerIncludePageNumber;
                footerIncludePrintDate = source.footerIncludePrintDate;
                footerIncludePrintTime = source.footerIncludePrintTime;

                // The same Image object is now referenced by both instances.
                watermarkImage = source.watermarkImage;
            }
        }
        /// <summary>
        /// Reads the fragment that GetXml writes. Null or empty XML changes nothing. XPath queries
        /// start with //, so each node is found at any depth, and a missing node mostly leaves the
        /// current value unchanged.
        /// </summary>
        public virtual void Set(string xml) {
            if (string.IsNullOrEmpty(xml)) {
                return;
            }
            lock (lockObject) {
                XmlDocUtil xmlUtil = new XmlDocUtil(xml);
                itemsToIncludeOptions.Set(xmlUtil);
                fontOptions.Set(xmlUtil);
                XmlNode includePrepInfoNode = xmlUtil.GetXMLNode("//includePrepInfo");
                if (includePrepInfoNode != null) {
                    // bool.Parse accepts True or False in any case and throws on any other text.
                    includePreparerInfo = bool.Parse(includePrepInfoNode.InnerText);
                }
                XmlNode reportTypeNode = xmlUtil.GetXMLNode("//reportType");
                if (reportTypeNode != null) {
                    // Enum.Parse needs a ChartReportType member name or number and throws on
                    // unknown text.
                    chartReportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), reportTypeNode.InnerText);
                }
                // Print options get the raw XML string rather than the parsed XmlDocUtil and read
                // their own nodes from it.
                printOptions.Set(xml);

                string reportTitleString;
                xmlUtil.GetXMLNodeValue("//Title", out reportTitleString);
                // An empty Title node keeps the current title instead of clearing it.
                if (!string.IsNullOrEmpty(reportTitleString)) {
                    reportTitle = reportTitleString;
                }
                xmlUtil.GetXMLNodeValue("//BackgroundImagePath", out backgroundImagePath);
                backgroundImagePath = XmlDocUtil.DecodeXML(backgroundImagePath);
                if (!string.IsNullOrEmpty(backgroundImagePath)) {
                    try {
                        // If the image file cannot be loaded, the exception is swallowed and
                        // watermarkImage keeps whatever it held before.
                        watermarkImage = Image.FromFile(backgroundImagePath);
                    } catch { }
                }

                string backgroundImageLayoutString;
                xmlUtil.GetXMLNodeValue("//BackgroundImageLayout", out backgroundImageLayoutString);
                // If the layout text is missing or unknown, TOP is used.
                try {
                    backgroundImageLayout = (LayoutPosition)Enum.Parse(typeof(LayoutPosition), backgroundImageLayoutString);
                } catch {
                    backgroundImageLayout = LayoutPosition.TOP;
                }
                // The tiled flag is not stored in the XML. It is rebuilt from the layout, so it is
                // true only for LayoutPosition.TILE.
                tiledImage = backgroundImageLayout == LayoutPosition.TILE;

                string backgroundTransparencyString;
                xmlUtil.GetXMLNodeValue("//BackgroundTransparency", out backgroundTransparencyString);
                try {
                    // Missing or non-numeric transparency text ends up as 50, the same value the
                    // constructor uses.
                    imageTransparency = int.Parse(backgroundTransparencyString);
                } catch {
                    imageTransparency = 50;
                }

                string rootPersonString;
                xmlUtil.GetXMLNodeValue("//RootPerson", out rootPersonString);
                // The id is stored even when it cannot be resolved. With a data service, the
                // person lookup fills rootPerson directly, without regenerating the title the way
                // the RootPerson setter does.
                if (!string.IsNullOrEmpty(rootPersonString)) {
                    rootPersonId = Convert.ToInt32(rootPersonString);
                    if (dataService != null) {
                        rootPerson = dataService.People.Get(rootPersonId);
                    }
                }

                // reportTitleString is reused as a scratch buffer for each footer flag; an empty
                // or missing node leaves that flag unchanged.
                xmlUtil.GetXMLNodeValue("//showReportTitleOnEveryPage", out reportTitleString);
                if (!string.IsNullOrEmpty(reportTitleString)) {
                    showReportTitleOnEveryPage = bool.Parse(reportTitleString);
                }

                xmlUtil.GetXMLNodeValue("//showFooter", out reportTitleString);
                if (!string.IsNullOrEmpty(reportTitleString)) {
                    showFooter = bool.Parse(reportTitleString);
                }

                xmlUtil.GetXMLNodeValue("//footerIncludePageNumber", out reportTitleString);
                if (!string.IsNullOrEmpty(reportTitleString)) {
                    footerIncludePageNumber = bool.Parse(reportTitleString);
                }

                xmlUtil.GetXMLNodeValue("//footerIncludePrintDate", out reportTitleString);
                if (!string.IsNullOrEmpty(reportTitleString)) {
                    footerIncludePrintDate = bool.Parse(reportTitleString);
                }

                xmlUtil.GetXMLNodeValue("//footerIncludePrintTime", out reportTitleString);
                if (!string.IsNullOrEmpty(reportTitleString)) {
                    footerIncludePrintTime = bool.Parse(reportTitleString);
                }
            }
        }

        /// <summary>
        /// Returns the options to the defaults of the current report type while keeping the root
        /// person, title and publication id. Set(null) returns at once when the factory has no
        /// entry for this type, so only the restore steps below take effect then.
        /// </summary>
        public virtual void Reset() {
            IPerson currRootPerson = rootPerson;
            string currentReportTitle = reportTitle;
            PublicationID currentPublicationId = publicationId;

            BaseReportOptions newRO = GenerateReportOptions(chartReportType);
            Set(newRO);

            // Assigning through the property regenerates the title, so the saved title has to be
            // written back on the next line, after this one.
            RootPerson = currRootPerson;
            reportTitle = currentReportTitle;
            publicationId = currentPublicationId;

            // Set copied every text option from the default instance, so the ones reports do not
            // use are removed again.
            fontOptions.RemoveTextOptionsNotUsedByReports();
        }

        /// <summary>
        /// Round-trips through GetXml and Set(string) into a plain BaseReportOptions, so the result
        /// holds only what that XML carries. The watermark is reloaded from its path and the tiled
        /// flag is rebuilt from the layout. The new instance has no data service, so it keeps the
        /// root person id but has no IPerson.
        /// </summary>
        public virtual object Clone() {
            BaseReportOptions result;
            lock (lockObject) {
                result = new BaseReportOptions();
                result.Set(GetXml());
            }
            return result;
        }

        /// <summary>
        /// Factory that returns the options class for a report type, with its own defaults. The
        /// limited and agnostic ancestor and descendant types share the plain Ancestor and
        /// Descendant classes. Types not listed, such as Undefined and Placeholder, give null.
        /// </summary>
        public static BaseReportOptions GenerateReportOptions(ChartReportType reportType) {
            BaseReportOptions result = null;

            switch (reportType) {
                case ChartReportType.Ancestor:
                    result = new AncestorReportOptions();
                    break;
                case ChartReportType.Descendant:
                    result = new DescendantReportOptions();
                    break;
                case ChartReportType.CalendarReportChartType:
                    result = new CalendarReportOptions();
                    break;
                case ChartReportType.CustomReportChartType:
                    result = new CustomReportOptions();
                    break;
                case ChartReportType.DataErrorsChartType:
                    result = new DataErrorsReportOptions();
                    break;
                case ChartReportType.DocumentedFacts:
                    result = new DocumentedFactsReportOptions();
                    break;
                case ChartReportType.UnDocumentedEvents:
                    result = new UnDocumentedFactsReportOptions();
                    break;
                case ChartReportType.FamilyGroupSheet:
                    result = new FamilyGroupSheetReportOptions();
                    break;
                case ChartReportType.FamilyView:
                    result = new FamilyViewReportOptions();
                    break;
                case ChartReportType.Individual:
                    result = new IndividualReportOptions();
                    break;
                case ChartReportType.KinshipReport:
                    result = new KinshipReportOptions();
                    break;
                case ChartReportType.LdsReportChartType:
                    result = new LdsReportOptions();
                    break;
                case ChartReportType.LdsSummary:
                    result = new LdsSummaryReportOptions();
                    break;
                case ChartReportType.LimitedAncestorReport:
                    result = new AncestorReportOptions();
                    break;
                case ChartReportType.LimitedDescendantReport:
                    result = new DescendantReportOptions();
                    break;
                case ChartReportType.MarriageReportChartType:
                    result = new MarriageReportOptions();
                    break;
                case ChartReportType.MediaItemChartType:
                    result = new MediaItemReportOptions();
                    break;
                case ChartReportType.ReportsPhotoAlbum:
                    result = new PhotoAlbumReportOptions();
                    break;
                case ChartReportType.MediaUsageChartType:
                    result = new MediaUsageReportOptions();
                    break;
                case ChartReportType.OutlineDescendant:
                    result = new OutlineDescendantReportOptions();
                    break;
                case ChartReportType.OutlineAncestor:
                    result = new OutlineAncestorReportOptions();
                    break;
                case ChartReportType.ReportsParentage:
                    // Parentage has no class of its own and is built by a static helper on
                    // SelectedIndividualReportOptions.
                    result = SelectedIndividualReportOptions.GenerateParentageReportOptions();
                    break;
                case ChartReportType.PlaceReportA:
                    result = new PlaceUsageReportOptions();
                    break;
                case ChartReportType.ReportsRelationship:
                    result = new RelationshipReportOptions();
                    break;
                case ChartReportType.ReportsResearchNote:
                    result = new ResearchNoteReportOptions();
                    break;
                case ChartReportType.SourceBibliography:
                    result = new SourceBibliographyReportOptions();
                    break;
                case ChartReportType.SourceReportA:
                    result = new SourceUsageReportOptions();
                    break;
                case ChartReportType.TaskList:
                    result = new TaskListReportOptions();
                    break;
                case ChartReportType.TitlePage:
                    result = new TitlePageReportOptions();
                    break;
                case ChartReportType.TextItem:
                    result = new TextItemReportOptions();
                    break;
                case ChartReportType.TableOfContents:
                    result = new TableOfContentsReportOptions();
                    break;
                case ChartReportType.BookIndex:
                    result = new IndexReportOptions();
                    break;
                case ChartReportType.Timeline:
                    result = new TimelineReportOptions();
                    break;
                case ChartReportType.DescendantAgnosticReport:
                    result = new DescendantReportOptions();
                    break;
                case ChartReportType.Surname:
                    result = new SurnameReportOptions();
                    break;
                case ChartReportType.ListOfIndividuals:
                    result = new IndexOfIndividualsReportOptions();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Defaults to Invalid. The setter does not lock. Set copies this value and Reset restores
        /// it.
        /// </summary>
        protected PublicationID publicationId = PublicationID.Invalid;
        public PublicationID PublicationID {
            get { return publicationId; }
            set { publicationId = value; }
        }

        /// <summary>
        /// Picks the options for a report placed in a book. Content reports start from the
        /// preferred options saved for that type, and the book-only pages start from fresh
        /// defaults. Unlisted types return null.
        /// </summary>
        public static BaseReportOptions GenerateReportOptionsForBook(ChartReportType reportType, IPerson rootPerson, BookProperties bookProperties, PublicationManagerAssistant pubManAss, FTM.Data.DataManager dataManager) {
            BaseReportOptions result = null;

            switch (reportType) {
                case ChartReportType.ReportsRelationship:
                case ChartReportType.Ancestor:
                case ChartReportType.Descendant:
                case ChartReportType.LimitedAncestorReport:
                case ChartReportType.LimitedDescendantReport:
                case ChartReportType.DescendantAgnosticReport:
                case ChartReportType.OutlineDescendant:
                case ChartReportType.OutlineAncestor:
                case ChartReportType.ReportsParentage:
                case ChartReportType.Individual:
                case ChartReportType.CalendarReportChartType:
                case ChartReportType.TextItem:
                case ChartReportType.CustomReportChartType:
                case ChartReportType.ReportsResearchNote:
                case ChartReportType.LdsReportChartType:
                case ChartReportType.TaskList:
                case ChartReportType.DataErrorsChartType:
                case ChartReportType.MediaItemChartType:
                case ChartReportType.ReportsPhotoAlbum:
                case ChartReportType.MediaUsageChartType:
                case ChartReportType.PlaceReportA:
                case ChartReportType.FamilyGroupSheet:
                case ChartReportType.FamilyView:
                case ChartReportType.KinshipReport:
                case ChartReportType.MarriageReportChartType:
                case ChartReportType.SourceReportA:
                case ChartReportType.SourceBibliography:
                case ChartReportType.DocumentedFacts:
                case ChartReportType.UnDocumentedEvents:
                case ChartReportType.Surname:
                case ChartReportType.Timeline:
                case ChartReportType.ListOfIndividuals:
                case ChartReportType.LdsSummary:
                    // The preferred options come from ReportUtils, which is also given the data
                    // manager.
                    result = ReportUtils.RetrievePreferredOptionsForReportType(reportType, dataManager);
                    break;
                case ChartReportType.TitlePage:
                    result = new TitlePageReportOptions();
                    ((TitlePageReportOptions)result).RichText = ReportUtils.GenerateRtfForDefaultTitlePage(bookProperties.BookTitle, bookProperties.Author);
                    break;
                case ChartReportType.TableOfContents:
                    result = new TableOfContentsReportOptions();
                    break;
                case ChartReportType.BookIndex:
                    result = new IndexReportOptions();
                    break;
                case ChartReportType.Placeholder:
                    result = new PlaceholderReportOptions();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Called when a given fact type has been deleted so we can update the report options.
        /// </summary>
        public virtual void FactTypeDeleted(IFactType factType) {
            if (factType != null) {
                int factIndex = -1;
                for (int i = 0; i < itemsToIncludeOptions.IncludedItemsList.Count; i++) {
                    if (itemsToIncludeOptions.IncludedItemsList[i].FactTypeID == factType.ID) {
                        factIndex = i;
                        break;
                    }
                }
                if (factIndex != -1) {
                    itemsToIncludeOptions.IncludedItemsList.RemoveAt(factIndex);
                }
            }
        }

        /// <summary>
        /// Saves the current XML, minus root person, name and title, as the preferred settings for
        /// this report type. The limited and agnostic types share their base type's setting.
        /// </summary>
        public void SaveReportSettings() {
            string currSettings = GetXml();
            currSettings = RemoveNonuserSettings(currSettings);

            // TitlePage, TableOfContents, BookIndex, Placeholder and Undefined have no case here,
            // so for them nothing is stored.
            switch (chartReportType) {
                case ChartReportType.Ancestor:
                case ChartReportType.LimitedAncestorReport:
                    Settings.Default.AhnentafelReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.CalendarReportChartType:
                    Settings.Default.CalendarReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.CustomReportChartType:
                    Settings.Default.CustomReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.DataErrorsChartType:
                    Settings.Default.DataErrorsReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.Descendant:
                case ChartReportType.LimitedDescendantReport:
                case ChartReportType.DescendantAgnosticReport:
                    Settings.Default.DescendanctReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.DocumentedFacts:
                    Settings.Default.DocumentedFactsPreferredSettings = currSettings;
                    break;
                case ChartReportType.UnDocumentedEvents:
                    Settings.Default.UnDocumentedFactsPreferredSettings = currSettings;
                    break;
                case ChartReportType.FamilyGroupSheet:
                    Settings.Default.FamilyGroupSheetPreferredSettings = currSettings;
                    break;
                case ChartReportType.FamilyView:
                    Settings.Default.FamilyViewPreferredSettings = currSettings;
                    break;
                case ChartReportType.Individual:
                    Settings.Default.IndividualReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.KinshipReport:
                    Settings.Default.KinshipReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.LdsReportChartType:
                    Settings.Default.LDSOrdinanceReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.LdsSummary:
                    Settings.Default.LDSOrdinanceSummaryReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.MarriageReportChartType:
                    Settings.Default.MarriageReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.MediaItemChartType:
                    Settings.Default.MediaItemReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.ReportsPhotoAlbum:
                    Settings.Default.PhotoAlbumReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.MediaUsageChartType:
                    Settings.Default.MediaUsageReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.OutlineDescendant:
                    Settings.Default.OutlineDescendantReportPreferredSettings = currSettings;

                    break;
                case ChartReportType.OutlineAncestor:
                    Settings.Default.OutlineAncestorReportPreferredSettings = currSettings;

                    break;
                case ChartReportType.ReportsParentage:
                    Settings.Default.ParentageReportPreferredSettings = currSettings;

                    break;
                case ChartReportType.PlaceReportA:
                    Settings.Default.PlaceUsageReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.ReportsRelationship:
                    Settings.Default.RelationshipReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.ReportsResearchNote:
                    Settings.Default.ResearchNoteReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.SourceBibliography:
                    Settings.Default.SourceBibliographyPreferredSettings = currSettings;
                    break;
                case ChartReportType.SourceReportA:
                    Settings.Default.SourceUsageReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.Surname:
                    Settings.Default.SurnameReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.TaskList:
                    Settings.Default.TaskListReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.TextItem:
                    Settings.Default.TextItemReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.Timeline:
                    Settings.Default.TimelineReportPreferredSettings = currSettings;
                    break;
                case ChartReportType.ListOfIndividuals:
                    Settings.Default.IndexOfIndividualsReportPreferredSettings = currSettings;
                    break;
            }
        }

        /// <summary>
        /// Removes the person-specific nodes by absolute path under ReportOptions, so saved
        /// preferences can be reused for any person. Being virtual, a derived class can remove more
        /// nodes.
        /// </summary>
        protected virtual string RemoveNonuserSettings(string xml) {
            XmlDocUtil xmlUtil = new XmlDocUtil(xml);
            xmlUtil.RemoveNode("/ReportOptions/RootPerson");
            xmlUtil.RemoveNode("/ReportOptions/RootPersonName");
            xmlUtil.RemoveNode("/ReportOptions/Title");

            return xmlUtil.ToString();
        }
    }
}
