/*
 * Holds a block of rich text as report options. Unlike the sibling classes, it replaces the base
 * XML format rather than extending it: GetXml builds the whole ReportOptions document from just
 * the text and the report type, and Set(string) restores only those two values.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    using System;
    using System.Xml;
    using FTM.Charting.Shared.Models;
    using FTM.Shared.XmlUtil;

    public class TextItemReportOptions : BaseReportOptions
    {
        private string _richText;

        public string RichText
        {
            get
            {
                return _richText;
            }

            set
            {
                lock (lockObject)
                {
                    _richText = value;
                }
            }
        }

        public TextItemReportOptions()
        {
            chartReportType = ChartReportType.TextItem;
        }

        public override string GetXml()
        {
            // The text is wrapped in CDATA so markup inside it is not parsed as XML, and a null
            // _richText gives an empty section because String.Concat treats null as empty. The
            // report type prints as its enum name, such as TextItem, which Enum.Parse in
            // Set(string) turns back into the value.
            return String.Concat("<ReportOptions>", "<TextItemRichText><![CDATA[", _richText, "]]></TextItemRichText>", "<reportType>", chartReportType, "</reportType>", "</ReportOptions>");
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                // Copies only the rich text; the cast accepts this type or a subclass and throws
                // for any other source.
                var options = (TextItemReportOptions)source;
                _richText = options.RichText;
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
                // base.Set is not called, so no other base option is restored from the XML.
                var xmlDocUtil = new XmlDocUtil(xml);
                XmlNode node = xmlDocUtil.GetXMLNode("//TextItemRichText");
                if (node != null)
                {
                    _richText = node.InnerText;
                }

                node = xmlDocUtil.GetXMLNode("//reportType");
                if (node != null)
                {
                    chartReportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), node.InnerText);
                }
            }
        }

        public override object Clone()
        {
            TextItemReportOptions result;

            lock (lockObject)
            {
                result = new TextItemReportOptions();
                result.Set(this);
            }

            return result;
        }
    }
}
