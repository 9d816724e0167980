/*
 * Report options for the documented-facts report. They add three citation flags to the
 * selected-individual options, each stored in a field whose setter locks lockObject. GetXml
 * splices the flags into the base XML as lowercase elements, and Set(string) reads them back by
 * the same names. Clone builds a fresh instance and copies this one into it through
 * Set(BaseReportOptions).
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class DocumentedFactsReportOptions : SelectedIndividualReportOptions
    {
        private bool _includeCitationNotes;
        private bool _includeCitationRating;
        private bool _preferredFactsOnly;

        public DocumentedFactsReportOptions()
        {
            // Tags the report type and removes the source and timeline font options from the set.
            chartReportType = ChartReportType.DocumentedFacts;
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        public bool IncludeCitationNotes
        {
            get { return _includeCitationNotes; }
            set
            {
                lock (lockObject)
                {
                    _includeCitationNotes = value;
                }
            }
        }

        public bool IncludeCitationRating
        {
            get { return _includeCitationRating; }
            set
            {
                lock (lockObject)
                {
                    _includeCitationRating = value;
                }
            }
        }

        public bool PreferredFactsOnly
        {
            get { return _preferredFactsOnly; }
            set
            {
                lock (lockObject)
                {
                    _preferredFactsOnly = value;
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
                // Here this class's flags are copied before base.Set, and both steps run inside
                // one lock. The fields are written directly, not through the setters, which would
                // only retake the lock this thread already holds.
                if (source is DocumentedFactsReportOptions)
                {
                    DocumentedFactsReportOptions documentedFactsReportOptions = source as DocumentedFactsReportOptions;
                    _includeCitationNotes = documentedFactsReportOptions.IncludeCitationNotes;
                    _includeCitationRating = documentedFactsReportOptions.IncludeCitationRating;
                    _preferredFactsOnly = documentedFactsReportOptions.PreferredFactsOnly;
                }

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
                XmlDocUtil reportOptions = new XmlDocUtil(xml);
                // The element names are lowercase, matching GetXml. A missing element leaves its
                // flag as it is.
                XmlNode includeCitationNotesNode = reportOptions.GetXMLNode("//includeCitationNotes");
                if (includeCitationNotesNode != null)
                {
                    // bool.Parse reads the "True"/"False" text that GetXml writes and throws on
                    // any other text.
                    _includeCitationNotes = bool.Parse(includeCitationNotesNode.InnerText);
                }
                XmlNode includeCitationRatingNode = reportOptions.GetXMLNode("//includeCitationRating");
                if (includeCitationRatingNode != null)
                {
                    _includeCitationRating = bool.Parse(includeCitationRatingNode.InnerText);
                }
                XmlNode preferredFactsOnlyNode = reportOptions.GetXMLNode("//preferredFactsOnly"); 
                if (preferredFactsOnlyNode != null)
                {
                    _preferredFactsOnly = bool.Parse(preferredFactsOnlyNode.InnerText);
                }
            }
        }

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                xml = base.GetXml();
                // Inserts the three elements just before reportOptionsEndTag, so they land inside
                // the root element, with bools written as "True" or "False". The base XML must
                // contain that tag, because IndexOf would return -1 and Insert would throw.
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag),
                    "<includeCitationNotes>" + _includeCitationNotes + "</includeCitationNotes><includeCitationRating>" +  _includeCitationRating + "</includeCitationRating><preferredFactsOnly>" + _preferredFactsOnly + "</preferredFactsOnly>");
            }
            return xml;
        }

        public override string GenerateReportTitle(IPerson person)
        {
            // Returns the same fixed resource text whatever person is passed.
            return SourceReportsResource.SourceReport_C_Documented_Events;
        }

        public override object Clone()
        {
            DocumentedFactsReportOptions clone;
            lock (lockObject)
            {
                // The clone is filled while this instance's lock is held, so setters called on
                // other threads wait until the copy is done.
                clone = new DocumentedFactsReportOptions();
                clone.Set(this);
            }
            return clone;
        }
    }
}
