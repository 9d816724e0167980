/*
 * Holds one divider flag on top of the shared report options and carries it through the XML and
 * copy paths. GetXml adds a showDivider element just before the base closing tag. Set(string)
 * reads that element back after the base has loaded its own values. Set(BaseReportOptions) copies
 * the flag only from a source of this type, and Clone reuses that path.
 */
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    using System.Xml;

    using FTM.Shared.XmlUtil;

    public class DividedSectionsReportOptions : BaseReportOptions
    {
        private bool _showDivider;

        public DividedSectionsReportOptions()
        {
            // Default value.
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
                // The element goes in front of reportOptionsEndTag so it sits inside the root
                // element. For a base string ending in that tag, the result ends in
                // "<showDivider>True</showDivider>" and then the tag, because a bool prints as
                // True or False.
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<showDivider>" + _showDivider + "</showDivider>");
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
                // A source of another options type still goes through base.Set but leaves the
                // divider flag unchanged.
                var options = source as DividedSectionsReportOptions;

                base.Set(source);

                if (options != null)
                {
                    _showDivider = options.ShowDivider;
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

                var xmlDocUtil = new XmlDocUtil(xml);

                XmlNode node = xmlDocUtil.GetXMLNode("//showDivider");
                if (node != null)
                {
                    _showDivider = bool.Parse(node.InnerText);
                }
            }
        }

        public override string GenerateReportTitle(IPerson person)
        {
            string title;

            // Only BibliographyOne gets its own resource title here; every other report type falls
            // through to the base title for the person.
            switch (chartReportType)
            {
                case ChartReportType.BibliographyOne:
                    title = SourceReportsResource.SourceReport_B_Bibliography;
                    break;
                default:
                    title = base.GenerateReportTitle(person);
                    break;
            }

            return title;
        }

        public override object Clone()
        {
            DividedSectionsReportOptions copy;

            lock (lockObject)
            {
                copy = new DividedSectionsReportOptions();
                copy.Set(this);
            }

            return copy;
        }
    }
}
