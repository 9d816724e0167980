using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The options associated with a source bibliography report.
    /// </summary>
    public sealed class SourceBibliographyReportOptions : DividedSectionsReportOptions
    {
        /// <summary>
        /// This flag is the only setting this class adds on top of the divided-sections options.
        /// </summary>
        private bool _useAnnotatedFormat = false;

        /// <summary>
        /// Initializes a new instance of the SourceBibliographyReportOptions class.
        /// </summary>
        public SourceBibliographyReportOptions()
        {
            chartReportType = FTM.Charting.Shared.Models.ChartReportType.SourceReport_B_Bibliography;
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        public bool UseAnnotatedFormat
        {
            get
            {
                return _useAnnotatedFormat;
            }
            set
            {
                lock (lockObject)
                {
                    _useAnnotatedFormat = value;
                }
            }
        }
        /// <summary>
        /// Gets a clone of the current object.
        /// </summary>
        public override object Clone()
        {
            SourceBibliographyReportOptions newSourceBibliographyReportOptions;

            lock (lockObject)
            {
                newSourceBibliographyReportOptions = new SourceBibliographyReportOptions();
                newSourceBibliographyReportOptions.Set(this);
            }
            return newSourceBibliographyReportOptions;
        }

        /// <summary>
        /// Returns the classes properties as an XML string.
        /// </summary>
        public override string GetXml()
        {
            string returnString;
            lock (lockObject)
            {
                returnString = base.GetXml();
                // The element goes just before the closing options tag, inside the root element.
                returnString = returnString.Insert(returnString.IndexOf(reportOptionsEndTag), "<useAnnotatedFormat>" + _useAnnotatedFormat +
                    "</useAnnotatedFormat>");
            }
            return returnString;
        }

        /// <summary>
        /// Populates an object with the properties of another options object.
        /// </summary>
        /// <param name="source">The options to copy from.</param>
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
                return;

            lock (lockObject)
            {
                // In this class the base copy runs first, so its own flag is applied last.
                base.Set(source);
                var bibReportOptions = source as SourceBibliographyReportOptions;
                if (bibReportOptions != null)
                {
                    _useAnnotatedFormat = bibReportOptions._useAnnotatedFormat;
                }
            }
        }
        /// <summary>
        /// Populates an object with the object properties specified in an XML string.
        /// </summary>
        /// <param name="xml">The name of the XML string containing the object's properties.</param>
        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;

            lock (lockObject)
            {
                base.Set(xml);
                var doc = new XmlDocUtil(xml);
                var nod = doc.GetXMLNode("//useAnnotatedFormat");
                if (nod != null)
                {
                    // Convert.ToBoolean accepts the "True" and "False" text that GetXml writes.
                    _useAnnotatedFormat = System.Convert.ToBoolean(nod.InnerText);
                }
            }
        }
    }
}
