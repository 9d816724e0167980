/*
 * Serializes and restores the small set of options shared by book index reports: font options,
 * root person and report type. GetXml builds a flat ReportOptions element from strings, and
 * Set(string) reads the same elements back. Set(BaseReportOptions) copies them from another
 * options object. Every step that touches these fields runs under lockObject.
 */
using System;
using System.Text;
using System.Xml;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public abstract class BaseBookIndexReportOptions
        : BaseReportOptions
    {
        public override string GetXml()
        {
            StringBuilder options = new StringBuilder("<ReportOptions>");
            lock (lockObject)
            {
                options.Append(fontOptions.GetXML());
                options.Append("<RootPerson>" + rootPerson.ID.ToString() + "</RootPerson>");
                // The name is wrapped in CDATA so characters such as & or < in it need no
                // escaping.
                options.Append("<RootPersonName><![CDATA[" + rootPerson.Name.ToString() + "]]></RootPersonName>");
                options.Append("<reportType>" + chartReportType.ToString() + "</reportType>");
            }
            options.Append(reportOptionsEndTag);

            return options.ToString();
        }

        public override void Set(string xml)
        {
            lock (lockObject)
            {
                XmlDocUtil report = new XmlDocUtil(xml);
                XmlNode node = report.GetXMLNode("//reportType");
                // The reportType element must be present and must hold an enum name, or this line
                // fails.
                chartReportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), node.InnerText);

                node = report.GetXMLNode("//RootPerson");
                // The root person is looked up only when a data service is set. Without one, the
                // current root person is kept.
                if (null != node && null != dataService)
                {
                    rootPerson = ((Manager2IntegralID<IPerson, PersonData>)dataService.People).Get(Convert.ToInt32(node.InnerText));
                }

                fontOptions.Set(report);
            }
        }

        public override void Set(BaseReportOptions source)
        {
            lock (lockObject)
            {
                chartReportType = source.ChartReportType;
                rootPerson = source.RootPerson;

                fontOptions.Set(source.FontOptions);
            }
        }
    }
}
