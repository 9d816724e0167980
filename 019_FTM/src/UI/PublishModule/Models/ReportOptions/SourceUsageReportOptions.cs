/*
 * Options for the source usage report, built on the selected-individual base. The report adds
 * three display flags and a selected source ID. All four are copied by Set(BaseReportOptions).
 * Only the three flags are written by GetXml and read by Set(string), so the source ID survives
 * Clone but not a save and reload. The title is fixed.
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class SourceUsageReportOptions : SelectedIndividualReportOptions
    {
        private bool				_showNotes;
        /// <summary>
        /// Facts and citations start on, notes start off, and no source is selected.
        /// </summary>
        private bool                _showFacts              = true;
        private bool                _showCitations          = true;
        private SourceID            _selectedSourceId       = SourceID.None;

        public SourceUsageReportOptions()
        {
            chartReportType = ChartReportType.SourceReportA;

            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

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

        public SourceID SelectedSourceId
        {
            get
            {
                return _selectedSourceId;
            }
            set
            {
                lock (lockObject)
                {
                    _selectedSourceId = value;
                }
            }
        }
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                // The direct cast means the source must be a SourceUsageReportOptions; any other
                // type throws InvalidCastException.
                SourceUsageReportOptions specialty = (SourceUsageReportOptions)source;

                _showNotes = specialty.ShowNotes;
                _showFacts = specialty.ShowFacts;
                _showCitations = specialty.ShowCitations;
                _selectedSourceId = specialty.SelectedSourceId;

                // Unlike the sibling option classes, the report-specific fields are copied before
                // base.Set runs.
                base.Set(source);
            }
        }

        public override void Set(string xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);
                XmlDocUtil xmlUtil = new XmlDocUtil(xml);

                // A missing element leaves its flag unchanged, and unreadable text throws
                // FormatException from Boolean.Parse.
                XmlNode nd = xmlUtil.GetXMLNode("//showNotes");
                if (nd != null)
                {
                    _showNotes = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//showFacts");
                if (nd != null)
                {
                    _showFacts = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//showCitations");
                if (nd != null)
                {
                    _showCitations = Boolean.Parse(nd.InnerText);
                }
            }
        }

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                xml = base.GetXml();
                // Insert the new options into the XML
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<showNotes>" + _showNotes.ToString() +
                                                                   "</showNotes><showFacts>" + _showFacts.ToString() +
                                                                   "</showFacts><showCitations>" +
                                                                   _showCitations.ToString() + "</showCitations>");
            }
            return xml;
        }

        /// <summary>
        /// Used to set the title on the chart report options for specialty charts
        /// </summary>
        public override string GenerateReportTitle(IPerson person)
        {
            // The person argument is ignored, so the title is always the same.
            return SourceReportsResource.SourceReport_A_Source_Usage;
        }

        public override object Clone()
        {
            SourceUsageReportOptions copyOfOptions;
            lock (lockObject)
            {
                copyOfOptions = new SourceUsageReportOptions();
                copyOfOptions.Set(this);
            }
            return copyOfOptions;
        }
    }
}
