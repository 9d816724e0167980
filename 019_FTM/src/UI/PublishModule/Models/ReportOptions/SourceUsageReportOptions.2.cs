/*
 * Holds three display flags for a source usage report (notes, facts and citations) on top of the
 * selected-individual options. Facts and citations start true and notes starts false. GetXml
 * writes all three before the base closing tag, and Set(string) reads them after the base has
 * loaded. Set(BaseReportOptions) copies them before handing the source to the base, and the report
 * title is a fixed resource string.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    using System.Xml;

    using FTM.Charting.Shared.Models;
    using FTM.Shared.XmlUtil;
    using TaldaTor.Shared.Interfaces;

    public sealed class SourceUsageReportOptions : SelectedIndividualReportOptions
    {
        #region Private Members

        private bool _showNotes;
        private bool _showFacts = true;
        private bool _showCitations = true;

        #endregion Private Members

        #region Constructors

        public SourceUsageReportOptions()
        {
            chartReportType = ChartReportType.SourceUsageOne;

            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        #endregion Constructors

        #region Public Properties

        public bool ShowCitations
        {
            get
            {
                return _showCitations;
            }

            set
            {
                lock (lockObject)
                {
                    _showCitations = value;
                }
            }
        }

        public bool ShowNotes
        {
            get
            {
                return _showNotes;
            }

            set
            {
                lock (lockObject)
                {
                    _showNotes = value;
                }
            }
        }

        public bool ShowFacts
        {
            get
            {
                return _showFacts;
            }

            set
            {
                lock (lockObject)
                {
                    _showFacts = value;
                }
            }
        }
        #endregion Public Properties

        #region Public Methods

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                // The source must be a SourceUsageReportOptions; the direct cast throws
                // InvalidCastException for any other options type.
                var options = (SourceUsageReportOptions)source;
                _showNotes = options.ShowNotes;
                _showFacts = options.ShowFacts;
                _showCitations = options.ShowCitations;

                // The local flags are copied before base.Set here, the reverse of the order in
                // Set(string).
                base.Set(source);
            }
        }

        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);

                var xmlDocUtil = new XmlDocUtil(xml);

                // A missing element leaves its flag unchanged; a present element must hold True or
                // False for bool.Parse.
                XmlNode node = xmlDocUtil.GetXMLNode("//showNotes");
                if (node != null)
                {
                    _showNotes = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showFacts");
                if (node != null)
                {
                    _showFacts = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showCitations");
                if (node != null)
                {
                    _showCitations = bool.Parse(node.InnerText);
                }
            }
        }

        public override string GetXml()
        {
            string xml;

            lock (lockObject)
            {
                xml = base.GetXml();
                // The element names must match the lookups in Set(string). With the defaults, the
                // inserted text holds False for showNotes and True for showFacts and
                // showCitations.
                xml = xml.Insert(
                    xml.IndexOf(reportOptionsEndTag),
                    "<showNotes>" + _showNotes + "</showNotes><showFacts>" + _showFacts + "</showFacts><showCitations>" + _showCitations + "</showCitations>");
            }

            return xml;
        }

        public override string GenerateReportTitle(IPerson person)
        {
            // The person argument is ignored, so every source usage report gets the same title.
            return SourceReportsResource.SourceReport_A_Source_Usage;
        }

        public override object Clone()
        {
            SourceUsageReportOptions sourceUsageReportOptions;

            lock (lockObject)
            {
                sourceUsageReportOptions = new SourceUsageReportOptions();
                // The cast in Set succeeds here because the source is this type.
                sourceUsageReportOptions.Set(this);
            }

            return sourceUsageReportOptions;
        }

        #endregion Public Methods
    }
}
