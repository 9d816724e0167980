/*
 * Report options for the LDS summary report, adding one lock-guarded flag, IncludeMissingOnly, to
 * the selected-individual options. The constructor switches the default set of people to the
 * extended family and drops three groups of font options. The flag travels through
 * Set(BaseReportOptions), the includeMissingOnly XML element, and Clone, which copies this
 * instance into a new one through Set.
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class LdsSummaryReportOptions : SelectedIndividualReportOptions
    {
        private bool _includeMissingOnly;

        public bool IncludeMissingOnly
        {
            get { return _includeMissingOnly; }
            set
            {
                lock (lockObject)
                {
                    _includeMissingOnly = value;
                }
            }
        }

        public LdsSummaryReportOptions()
        {
            // Replaces the base class's default set of individuals with the extended family.
            indToInclude = IndividualsToInclude.ExtendedFamily;
            chartReportType = ChartReportType.LdsSummary;
            fontOptions.RemoveBodyLabelOptionsForReports();
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
            // The flag starts off.
            _includeMissingOnly = false;
        }

        public override string GenerateReportTitle(IPerson person)
        {
            return PersonReportsResource.PersonReport_D_LDS_Summary;
        }

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                xml = base.GetXml();
                // Appended just before reportOptionsEndTag, with the bool written as "True" or
                // "False".
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag),
                    "<includeMissingOnly>" + _includeMissingOnly + "</includeMissingOnly>");
            }
            return xml;
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }
            lock (lockObject)
            {
                // Copies the base part first. A source of another type leaves IncludeMissingOnly
                // unchanged.
                base.Set(source);
                if (source is LdsSummaryReportOptions)
                {
                    LdsSummaryReportOptions ldsSummaryReportOptions = source as LdsSummaryReportOptions;
                    _includeMissingOnly = ldsSummaryReportOptions.IncludeMissingOnly;
                }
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
                // A missing element keeps the current flag. Text other than true or false, in any
                // case, makes Boolean.Parse throw.
                XmlNode includeMissingOnlyNode = reportOptions.GetXMLNode("//includeMissingOnly");
                if (includeMissingOnlyNode != null)
                {
                    _includeMissingOnly = Boolean.Parse(includeMissingOnlyNode.InnerText);
                }
            }
        }

        public override object Clone()
        {
            LdsSummaryReportOptions clone;
            lock (lockObject)
            {
                clone = new LdsSummaryReportOptions();
                // Fills the clone through Set(BaseReportOptions) while this instance's lock is
                // held.
                clone.Set(this);
            }
            return clone;
        }
    }
}
