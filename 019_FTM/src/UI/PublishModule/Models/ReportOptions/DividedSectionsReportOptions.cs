/*
 * Report options that add one display flag, showDivider, on top of the base settings. The flag
 * defaults to true. GetXml, Set(string), Set(BaseReportOptions) and Clone each let the base handle
 * its own part and then deal with the flag. The setter and the XML, copy and clone paths all touch
 * the flag inside lockObject; the getter does not.
 */
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public class DividedSectionsReportOptions : BaseReportOptions
    {
        private bool    _showDivider;

        public DividedSectionsReportOptions()
        {
            _showDivider = true;
        }

        public bool ShowDivider
        {
            get
            {
                return _showDivider;
            }
            set
            {
                lock (lockObject)
                {
                    _showDivider = value;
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
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<showDivider>" + _showDivider.ToString() + "</showDivider>");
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
                var specialty = source as DividedSectionsReportOptions;
                base.Set(source);

                // A source of another BaseReportOptions type still passes on its base settings,
                // but the flag keeps its current value.
                if (specialty != null)
                {
                    _showDivider = specialty.ShowDivider;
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
                var xmlUtil = new XmlDocUtil(xml);

                XmlNode nd = xmlUtil.GetXMLNode("//showDivider");
                // The "//" path matches the first showDivider element anywhere in the document. If
                // the element is missing, the flag is left as it is. Text that bool.Parse cannot
                // read throws FormatException.
                if (nd != null)
                {
                    _showDivider = bool.Parse(nd.InnerText);
                }
            }
        }

        /// <summary>
        /// Used to set the title on the chart report options for specialty charts
        /// </summary>
        public override string GenerateReportTitle(IPerson person)
        {
            // SourceReportB always gets the fixed bibliography title. Every other report type uses
            // the base title built from person.
            var title = chartReportType == ChartReportType.SourceReportB
                            ? SourceReportsResource.SourceReport_B_Bibliography
                            : base.GenerateReportTitle(person);

            return title;
        }

        public override object Clone()
        {
            DividedSectionsReportOptions copyOfOptions;
            lock (lockObject)
            {
                copyOfOptions = new DividedSectionsReportOptions();
                copyOfOptions.Set(this);
            }
            return copyOfOptions;
        }
    }
}
