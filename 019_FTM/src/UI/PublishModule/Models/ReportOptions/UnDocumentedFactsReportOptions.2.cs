using FTM.Shared.Fonts;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The options associated with the undocumented facts report.
    /// </summary>
    public sealed class UnDocumentedFactsReportOptions : SelectedIndividualReportOptions
    {
        private bool _preferredFactsOnly = false;

        /// <summary>
        /// Initializes a new instance of the UnDocumentedFactsReportOptions class.
        /// </summary>
        public UnDocumentedFactsReportOptions()
        {
            // Marks this set as the undocumented-events source report; the XML written by GetXml
            // carries this type in its reportType element.
            chartReportType = ChartReportType.SourceReport_D_UnDocumentedEvents;
            // Source and timeline text styles are dropped because this report does not draw those
            // sections.
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Gets or sets whether to use only preferred facts of an individual when determining whether a fact is undocumented.
        /// </summary>
        public bool PreferredFactsOnly
        {
            get
            {
                return _preferredFactsOnly;
            }
            set
            {
                lock (lockObject)
                {
                    _preferredFactsOnly = value;
                }
            }
        }

        /// <summary>
        /// Populates an object with the properties of another options object.
        /// </summary>
        /// <param name="source">The options to copy from.</param>
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
                return;

            // Taking the lock before reading the source keeps a concurrent property setter from
            // changing this object halfway through the copy.
            lock (lockObject)
            {
                var undocumentedFactsReportOptions = source as UnDocumentedFactsReportOptions;
                // A source of another options type still copies the shared base settings, and
                // PreferredFactsOnly keeps its current value.
                if (undocumentedFactsReportOptions != null)
                {
                    _preferredFactsOnly = undocumentedFactsReportOptions.PreferredFactsOnly;
                }
                base.Set(source);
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
                // The base reads the shared settings first, and this subclass then reads only its
                // own element from the same string.
                base.Set(xml);
                var doc = new XmlDocUtil(xml);
                var nod = doc.GetXMLNode("//preferredFactsOnly");
                if (nod != null)
                {
                    // bool.Parse accepts "True" or "False" in any letter case, which matches what
                    // GetXml writes; any other text throws FormatException.
                    _preferredFactsOnly = bool.Parse(nod.InnerText);
                }
            }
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
                // The element is spliced in just before the closing options tag, so it sits inside
                // the root element; this needs the base XML to contain reportOptionsEndTag.
                returnString = returnString.Insert(returnString.IndexOf(reportOptionsEndTag), "<preferredFactsOnly>" + _preferredFactsOnly +
                    "</preferredFactsOnly>");
            }
            return returnString;
        }

        public override string GenerateReportTitle(IPerson person)
        {
            return SourceReportsResource.SourceReport_D_UnDocumented_Events;
        }

        /// <summary>
        /// Gets a clone of the current object.
        /// </summary>
        public override object Clone()
        {
            UnDocumentedFactsReportOptions newUnDocumentedFactsReportOptions;

            lock (lockObject)
            {
                newUnDocumentedFactsReportOptions = new UnDocumentedFactsReportOptions();
                // Set(this) runs while this object's lock is held, so the copy sees one consistent
                // snapshot.
                newUnDocumentedFactsReportOptions.Set(this);
            }
            return newUnDocumentedFactsReportOptions;
        }
    }
}
