/*
 * Options for a free text block in a report. They hold one rich-text string and a report type, and
 * unlike the other option classes they bypass the base XML entirely. GetXml builds a small
 * document of its own. Set(string) reads the text and the type back. Set(BaseReportOptions) and
 * Clone copy only the text.
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public class TextItemReportOptions : BaseReportOptions
    {
        private string  _richText;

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
            // The rich text goes inside a CDATA section so that markup characters in it do not
            // need escaping. The report type is written by its enum name so that Enum.Parse can
            // read it back.
            return "<ReportOptions>" +
            "<TextItemRichText><![CDATA["
                   + _richText
                   + "]]></TextItemRichText>" +
            "<reportType>" + chartReportType.ToString() + "</reportType>" +
            "</ReportOptions>";
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                // The direct cast requires a TextItemReportOptions source, and chartReportType is
                // not copied.
                TextItemReportOptions textOptions = (TextItemReportOptions)source;
                _richText = textOptions.RichText;
            }
        }

        public override void Set(String xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                // Any exception is swallowed, which can leave the options half loaded. For
                // example, if the text was read but the reportType name is unknown, the new text
                // is kept and the old report type stays.
                try
                {
                    XmlDocUtil xmlUtil = new XmlDocUtil(xml);
                    XmlNode nd = xmlUtil.GetXMLNode("//TextItemRichText");
                    if (nd != null)
                    {
                        _richText = nd.InnerText;
                    }

                    nd = xmlUtil.GetXMLNode("//reportType");
                    if (nd != null)
                    {
                        chartReportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), nd.InnerText);
                    }
                }
                catch
                {
                }
            }
        }

        public override object Clone()
        {
            TextItemReportOptions copyOfOptions;
            lock (lockObject)
            {
                copyOfOptions = new TextItemReportOptions();
                copyOfOptions.Set(this);
            }
            return copyOfOptions;
        }

    }
}
