/*
 * Wraps a BaseReportOptions in a saved-report XML envelope and restores it again, serving as the
 * IPersistable form of a report. GetXml writes a SavedReport element holding a fixed version, a
 * date stored as a DateTime.ToBinary long, and the options' own XML; Set reads the version, a
 * root-person ID and the date back, then gives the whole XML to the options. The static Factory
 * reads the reportType node, chooses the matching options class, builds the wrapper around it and
 * calls Set, so callers get a restored report or null. A private lock serializes GetXml, Set and
 * the ReportOptions setter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Models.ReportOptions;
using System.Xml;

namespace FTM.UI.PublishModule.Models.PersistableReports
{
    public sealed class PersistableReport : IPersistable
    {
        #region Constructor
        /// <summary>
        /// The options object is held by reference, so later changes to it show up in the next
        /// GetXml.
        /// </summary>
        public PersistableReport(BaseReportOptions reportOptions)
        {
            this.reportOptions = reportOptions;
        }
        #endregion

        #region Public Methods
        public string GetXml()
        {
            StringBuilder text = new StringBuilder();
            // The lock keeps the envelope and the options XML from interleaving with a concurrent
            // Set or options swap.
            lock (this.lockObject)
            {
                text.Append("<SavedReport>");
                // Always writes version 1.1; the Version property returns whatever Set later
                // reads, and is null before any Set.
                text.Append("<Version>1.1</Version>");
                // Writes the date as the raw long from DateTime.ToBinary, the same form Set parses
                // back.
                text.AppendFormat("<Date>{0}</Date>", date);
                text.Append(this.reportOptions.GetXml());
                text.Append("</SavedReport>");
            }

            return text.ToString();
        }

        public void Set(string xml)
        {
            lock (this.lockObject)
            {
                XmlDocUtil util = new XmlDocUtil(xml);
                string value;

                util.GetXMLNodeValue("/SavedReport/Version", out value);
                this.version = value;

                // The XPath searches the whole document, so the node may come from inside the
                // options' XML; an empty value leaves the previous ID in place.
                util.GetXMLNodeValue("//RootPerson", out value);
                if(!string.IsNullOrEmpty(value))
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text; zero or negative
                    // IDs are stored as 0.
                    int id = Convert.ToInt32(value);
                    this.rootPersonId = id > 0 ? id : 0; 
                }

                util.GetXMLNodeValue("/SavedReport/Date", out value);
                try
                {
                    // Text that does not parse as a long falls back to the current time, so Set
                    // does not fail over a bad date.
                    date = Convert.ToInt64(value);
                }
                catch (Exception)
                {
                    date = DateTime.Now.ToBinary();
                }
                // The options receive the full envelope, not only their own fragment, and must
                // locate their nodes within it.
                this.reportOptions.Set(xml);
            }
        }
        #endregion
        
        #region Public Properties
        public BaseReportOptions ReportOptions
        {
            get
            {
                return this.reportOptions;
            }
            set
            {
                // Only the setter takes the lock; reads of the options are unlocked.
                lock (this.lockObject)
                {
                    this.reportOptions = value;
                }
            }
        }

        public int RootPersonId
        {
            get 
            {
                // The options' live RootPerson takes priority; the ID parsed in Set is used only
                // when the options have none.
                if (reportOptions.RootPerson == null)
                {
                    return this.rootPersonId;
                }

                return reportOptions.RootPerson.ID;
            }
        }

        public string RootPersonName
        {
            get 
            {
                if (this.reportOptions.RootPerson != null)
                {
                    // Without a root person in the options this returns an empty string, even when
                    // Set stored an ID.
                    return this.reportOptions.RootPerson.Name.ToString();
                }

                return string.Empty;
            }
        }

        public string Version
        {
            get
            {
                return this.version;
            }
        }
        #endregion

        #region IPersistable Members
        public string GetPersistablePayload()
        {
            return this.GetXml();
        }

        public void Restore(string payload)
        {
            this.Set(payload);
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns null when the XML has no reportType node or names a type without a case below;
        /// otherwise the new report has already been restored from the same XML.
        /// </summary>
        public static PersistableReport Factory(string xml)
        {
            PersistableReport persistableReport = null;

            XmlDocUtil util = new XmlDocUtil(xml);

            XmlNode node = util.GetXMLNode("//reportType");
            if (node != null)
            {
                ChartReportType reportType;
                // Exact, case-sensitive comparison, because the ignoreCase argument is false.
                if (string.Compare(node.InnerText, "Placeholder", false) == 0)
                {
                    reportType = ChartReportType.Placeholder; // the placeholder 
                }
                else
                {
                    // Enum.Parse is case-sensitive here and throws ArgumentException for a name
                    // that is not a ChartReportType member.
                    reportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), node.InnerText);
                }


                // Several enum members share one options class, e.g. AncestorReport, PedigreeChart
                // and Ancestor all produce AncestorReportOptions.
                switch (reportType)
                {
                    case ChartReportType.UpcomingEvents:
                    case ChartReportType.CalendarReportChartType:
                        persistableReport = 
                            new PersistableReport(new CalendarReportOptions());
                        break;

                    case ChartReportType.CustomReport:
                    case ChartReportType.CustomReportChartType:
                        persistableReport = 
                            new PersistableReport(new CustomReportOptions());
                        break;
                    case ChartReportType.LdsReport:
                    case ChartReportType.LdsReportChartType:
                        persistableReport = 
                            new PersistableReport(new LdsReportOptions());
                        break;
                    case ChartReportType.LdsSummaryReport:
                    case ChartReportType.LdsSummary:
                        persistableReport =
                            new PersistableReport(new LdsSummaryReportOptions());
                        break;
                    case ChartReportType.MarriageReport:
                    case ChartReportType.MarriageReportChartType:
                        persistableReport = 
                            new PersistableReport(new MarriageReportOptions());
                        break;
                    case ChartReportType.PlaceUsage:
                    case ChartReportType.PlaceReportA:
                        persistableReport = 
                            new PersistableReport(new PlaceUsageReportOptions());
                        break;
                    case ChartReportType.SourceUsage:
                    case ChartReportType.SourceReportA:
                        persistableReport = 
                            new PersistableReport(new SourceUsageReportOptions());
                        break;
                    case ChartReportType.DocumentedFacts:
                        persistableReport =
                            new PersistableReport(new DocumentedFactsReportOptions());
                        break;
                    case ChartReportType.UnDocumentedFacts:
                    case ChartReportType.UnDocumentedEvents:
                        persistableReport =
                            new PersistableReport(new UnDocumentedFactsReportOptions());
                        break;
                    case ChartReportType.SelectedIndividual:
                    case ChartReportType.ReportsParentage:
                        persistableReport =
                            new PersistableReport(new SelectedIndividualReportOptions());
                        break;
                    case ChartReportType.KinshipReport:
                        persistableReport =
                            new PersistableReport(new KinshipReportOptions());
                        break;
                    case ChartReportType.ResearchNote:
                    case ChartReportType.ReportsResearchNote:
                        persistableReport =
                            new PersistableReport(new ResearchNoteReportOptions());
                        break;
                    case ChartReportType.FamilyGroupSheet:
                        persistableReport =
                            new PersistableReport(new FamilyGroupSheetReportOptions());
                        break;
                    case ChartReportType.FamilyView:
                        persistableReport =
                            new PersistableReport(new FamilyViewReportOptions());
                        break;
                    case ChartReportType.IndividualReport:
                    case ChartReportType.Individual:
                        persistableReport =
                            new PersistableReport(new IndividualReportOptions());
                        break;
                    case ChartReportType.OutlineDescendantReport:
                    case ChartReportType.OutlineDescendant:
                        persistableReport =
                            new PersistableReport(new OutlineDescendantReportOptions());
                        break;
                    case ChartReportType.OutlineAncestorReport:
                    case ChartReportType.OutlineAncestor:
                        persistableReport =
                            new PersistableReport(new OutlineAncestorReportOptions());
                        break;
                    case ChartReportType.AncestorReport:
                    case ChartReportType.PedigreeChart:
                    case ChartReportType.Ancestor:
                        persistableReport =
                            new PersistableReport(new AncestorReportOptions());
                        break;

                    case ChartReportType.PhotoAlbum:
                    case ChartReportType.ReportsPhotoAlbum:
                        persistableReport =
                            new PersistableReport(new PhotoAlbumReportOptions());
                        break;
                    case ChartReportType.MediaItemReport:
                    case ChartReportType.MediaItemChartType:
                        persistableReport =
                            new PersistableReport(new MediaItemReportOptions());
                        break;

                    case ChartReportType.MediaUsage:
                    case ChartReportType.MediaUsageChartType:
                        persistableReport =
                            new PersistableReport(new MediaUsageReportOptions());
                        break;

                    case ChartReportType.SourceBibliography:
                        persistableReport =
                            new PersistableReport(new SourceBibliographyReportOptions());
                        break;

                    case ChartReportType.RelationshipReport:
                    case ChartReportType.ReportsRelationship:
                        persistableReport =
                            new PersistableReport(new RelationshipReportOptions());
                        break;
                    case ChartReportType.TitlePage:
                        persistableReport =
                            new PersistableReport(new TitlePageReportOptions());
                        break;
                    case ChartReportType.TextItem:
                        persistableReport =
                            new PersistableReport(new TextItemReportOptions());
                        break;

                     case ChartReportType.TableOfContents:
                        persistableReport =
                            new PersistableReport(new TableOfContentsReportOptions());
                        break;
                    case ChartReportType.Index:
                    case ChartReportType.BookIndex:
                        persistableReport =
                           new PersistableReport(new IndexReportOptions());
                        break;
                    case ChartReportType.TaskListReport:
                    case ChartReportType.TaskList:
                        persistableReport =
                            new PersistableReport(new TaskListReportOptions());
                        break;
                    case ChartReportType.DataErrorsReport:                  
                    case ChartReportType.DataErrorsChartType:
                        persistableReport =
                           new PersistableReport(new DataErrorsReportOptions());
                        break;
                    case ChartReportType.Placeholder:
                        persistableReport =
                           new PersistableReport(new PlaceholderReportOptions());
                        break;

                    case ChartReportType.TimelineReport:
                    case ChartReportType.Timeline:
                        persistableReport =
                           new PersistableReport(new TimelineReportOptions());
                        break;
                    case ChartReportType.DescendantReport:
                    case ChartReportType.LDSPedigree:
                    case ChartReportType.TreeDiagram:
                    case ChartReportType.Descendant:
                        persistableReport =
                            new PersistableReport(new DescendantReportOptions());
                        break;
                    case ChartReportType.SurnameReport:
                    case ChartReportType.Surname:
                        persistableReport =
                           new PersistableReport(new SurnameReportOptions());
                        break;
                    case ChartReportType.IndexOfIndividuals:
                    case ChartReportType.ListOfIndividuals:
                        persistableReport =
                           new PersistableReport(new IndexOfIndividualsReportOptions());
                        break;
                }
            }

            if (persistableReport != null)
            {
                persistableReport.Set(xml);
            }

            return persistableReport;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Private to each instance, so it serializes calls on one report but not across reports.
        /// </summary>
        private readonly object lockObject = new object();

        private int rootPersonId;
        /// <summary>
        /// Defaults to the creation time, so a report that is never Set still writes a date.
        /// </summary>
        private long date = DateTime.Now.ToBinary();

        private BaseReportOptions reportOptions;
        
        private string version;
        #endregion
    }
}
