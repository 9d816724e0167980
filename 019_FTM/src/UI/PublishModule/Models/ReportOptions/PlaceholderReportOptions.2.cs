/*
 * Holds the settings for a placeholder report, which has a root person and a page count. GetXml
 * writes these by hand, together with the report type. Set(string) reads back the page count and
 * resolves the root person. Set(BaseReportOptions) copies both. Clone goes through a new instance
 * and Set. Every method that writes, copies or builds the XML holds the shared lockObject.
 */
using FTM.Shared;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using System.Text;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class PlaceholderReportOptions : BaseReportOptions
    {
        private int _numberOfPages;

        /// <summary>
        /// Initializes a new instance of the PlaceholderReportOptions class. 
        /// </summary>
        public PlaceholderReportOptions()
        {
            // Each new placeholder starts at one page.
            _numberOfPages = 1;
            chartReportType = FTM.Charting.Shared.Models.ChartReportType.Placeholder;
        }

        public int NumberOfPages
        {
            get
            {
                return _numberOfPages;
            }
            set
            {
                lock (lockObject)
                {
                    _numberOfPages = value;
                }
            }
        }

        public override string GetXml()
        {
            StringBuilder returnString = new StringBuilder("<ReportOptions>");

            lock (lockObject)
            {
                // For example, rootPerson null, rootPersonId 12 and one page give reportType
                // Placeholder, RootPerson 12, the stored name in CDATA and NumberOfPages 1,
                // followed by reportOptionsEndTag.
                int personId = rootPerson == null ? rootPersonId : rootPerson.ID;
                string personName = rootPerson == null ? rootPersonName : rootPerson.Name.ToString();
                returnString.Append("<reportType>" + chartReportType + "</reportType>");
                returnString.Append("<RootPerson>" + personId + "</RootPerson>");
                returnString.Append("<RootPersonName><![CDATA[" + personName + "]]></RootPersonName>");
                returnString.Append("<NumberOfPages>" + _numberOfPages + "</NumberOfPages>");
            }

            returnString.Append(reportOptionsEndTag);

            return returnString.ToString();
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
                return;

            lock (lockObject)
            {
                // This is a direct cast, so a source of any other options type throws
                // InvalidCastException instead of being skipped.
                PlaceholderReportOptions options = (PlaceholderReportOptions)source;
                rootPerson = options.RootPerson;
                _numberOfPages = options.NumberOfPages;
            }
        }

        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;

            lock (lockObject)
            {
                XmlDocUtil doc = new XmlDocUtil(xml);
                XmlNode nod = doc.GetXMLNode("//NumberOfPages");
                if (nod != null)
                {
                    // int.Parse throws if the text is not an integer. When the node is missing,
                    // the current page count stays, which is 1 on a new object.
                    _numberOfPages = int.Parse(nod.InnerText);
                }

                nod = doc.GetXMLNode("//RootPerson");
                if (nod != null)
                {
                    // The root person is resolved only when a data service is set; otherwise the
                    // current value is kept.
                    if (dataService != null)
                        rootPerson = dataService.People.Get(int.Parse(nod.InnerText));
                }
            }
        }

        public override object Clone()
        {
            PlaceholderReportOptions newPlaceholderReportOptions;

            lock (lockObject)
            {
                // Set(this) copies the root person and the page count over the constructor
                // defaults.
                newPlaceholderReportOptions = new PlaceholderReportOptions();
                newPlaceholderReportOptions.Set(this);
            }
            return newPlaceholderReportOptions;
        }
    }
}
