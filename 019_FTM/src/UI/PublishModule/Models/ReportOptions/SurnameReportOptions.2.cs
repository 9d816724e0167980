using FTM.Shared;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The options associated with the surname report.
    /// </summary>
    public sealed class SurnameReportOptions : SelectedIndividualReportOptions
    {
        /// <summary>
        /// By default surnames are not sorted by count.
        /// </summary>
        private bool _sortBySurnameCount = false;

        /// <summary>
        /// When true only record individual surnames that are included in the report
        /// </summary>
        private bool _countOnlyIncludedIndividuals;

        /// <summary>
        /// Constructor
        /// </summary>
        public SurnameReportOptions()
        {
            _sortBySurnameCount = false;
            // By default only surnames of individuals included in the report are counted.
            _countOnlyIncludedIndividuals = true;
            chartReportType = FTM.Charting.Shared.Models.ChartReportType.Surname;
            fontOptions.RemoveBodyLabelOptionsForReports();
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        public bool SortBySurnameCount
        {
            get
            {
                return _sortBySurnameCount;
            }
            set
            {
                lock (lockObject)
                {
                    _sortBySurnameCount = value;
                }
            }
        }

        /// <summary>
        /// When true only record individual surnames that are included in the report
        /// </summary>
        public bool CountOnlyIncludedIndividuals
        {
            get
            {
                return _countOnlyIncludedIndividuals;
            }

            set
            {
                lock (lockObject)
                {
                    _countOnlyIncludedIndividuals = value;
                }
            }
        }

        /// <summary>
        /// Returns the classes properties as an XML string. 
        /// </summary>
        public override string GetXml()
        {
            XmlDocUtil doc = new XmlDocUtil(base.GetXml());
            bool tempInsertType;
            // The values are added through the XML helper under /ReportOptions, not by inserting
            // text into the string.
            doc.AddElement("/ReportOptions", "SortBySurnameCount", _sortBySurnameCount.ToString(), out tempInsertType);
            // The saved element name is shortened to CountOnlyIncIndividuals, and Set(string) must
            // read that same name.
            doc.AddElement("/ReportOptions", "CountOnlyIncIndividuals", _countOnlyIncludedIndividuals.ToString(), out tempInsertType);
            return doc.XDoc.OuterXml;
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
                base.Set(source);

                // When the source is another options type, both surname flags keep their current
                // values.
                var cs = source as SurnameReportOptions;
                if (cs != null)
                {
                    _sortBySurnameCount = cs._sortBySurnameCount;
                    _countOnlyIncludedIndividuals = cs._countOnlyIncludedIndividuals;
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
                var countNode = doc.GetXMLNode("//SortBySurnameCount");
                if (countNode != null)
                {
                    // bool.Parse throws on any text other than "True" or "False", in any letter
                    // case.
                    _sortBySurnameCount = bool.Parse(countNode.InnerText);
                }

                countNode = doc.GetXMLNode("//CountOnlyIncIndividuals");
                if (countNode != null)
                {
                    _countOnlyIncludedIndividuals = bool.Parse(countNode.InnerText);
                }
            }
        }

        public override string GenerateReportTitle(IPerson person)
        {
            return PersonReportsResource.PersonReport_H_Surname;
        }

        /// <summary>
        /// Gets a clone of the current object.
        /// </summary>
        public override object Clone()
        {
            SurnameReportOptions newSurnameReportOptions;

            lock (lockObject)
            {
                newSurnameReportOptions = new SurnameReportOptions();
                newSurnameReportOptions.Set(this);
            }
            return newSurnameReportOptions;
        }
    }
}
