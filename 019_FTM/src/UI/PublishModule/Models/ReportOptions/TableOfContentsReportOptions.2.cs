/*
 * Holds the settings for the table of contents report. The constructor swaps in its own two-style
 * font set and title. GetXml writes the report type, the root person and the fonts by hand,
 * without the base XML. Set(string) restores the root person and the fonts. Set(BaseReportOptions)
 * copies only the root person. Because of that, a Clone keeps the constructor's default fonts, not
 * the source's fonts.
 */
using FTM.Shared.Fonts;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using System;
using System.Text;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The options associated with the table of contents report.
    /// </summary>
    public sealed class TableOfContentsReportOptions : BaseReportOptions
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TableOfContentsReportOptions()
        {
            chartReportType = FTM.Charting.Shared.Models.ChartReportType.TableOfContentsReport;
            // set default font options
            {
                // The inherited fonts are discarded and the dictionary is emptied. Only Title1
                // (centered, 24 pt) and Label1 (9 pt) are then defined.
                this.fontOptions = new Charting.Shared.Models.FontOptions();
                this.fontOptions.TextOptionsDictionary.Clear();

                TextOptions tempOptions = new TextOptions() { TextAlignment = TextAlignment.Center, Key = TextKeys.Title1, TextFont = FontFactory.CreateFont("Times New Roman", 24f) };
                this.fontOptions.TextOptionsDictionary.Add(TextKeys.Title1, tempOptions);

                tempOptions = new TextOptions() { Key = TextKeys.Label1, TextFont = FontFactory.CreateFont("Times New Roman", 9f) };
                this.fontOptions.TextOptionsDictionary.Add(TextKeys.Label1, tempOptions);
            }

            reportTitle = OtherReportsResource.OtherReport_D_TableOfContents;
        }

        public override string GetXml()
        {
            StringBuilder returnString = new StringBuilder("<ReportOptions>");

            lock (lockObject)
            {
                // The stored id and name are used when no person object is resolved. The name is
                // wrapped in CDATA so that characters such as "<" survive in the XML.
                int personId = rootPerson == null ? rootPersonId : rootPerson.ID;
                string personName = rootPerson == null ? rootPersonName : rootPerson.Name.ToString();
                returnString.Append("<reportType>" + chartReportType + "</reportType>");
                returnString.Append("<RootPerson>" + personId + "</RootPerson>");
                returnString.Append("<RootPersonName><![CDATA[" + personName + "]]></RootPersonName>");
                returnString.Append(fontOptions.GetXML());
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
                // Fonts are not copied, so the target keeps whatever font options it already has.
                this.rootPerson = source.RootPerson;
            }
        }

        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;

            lock (lockObject)
            {
                XmlDocUtil doc = new XmlDocUtil(xml);
                XmlNode nod = doc.GetXMLNode("//RootPerson");
                if (nod != null)
                {
                    // The lookup happens only when a data service is set; otherwise rootPerson is
                    // unchanged. Convert.ToInt32 throws if the text is not numeric.
                    if (dataService != null)
                        rootPerson = dataService.People.Get(Convert.ToInt32(nod.InnerText));
                }
                this.fontOptions.Set(doc); //Ignore returned boolean because animations not supported for this report type
            }
        }

        public override string GenerateReportTitle(IPerson person)
        {
            return OtherReportsResource.OtherReport_D_TableOfContents;
        }

        public override object Clone()
        {
            TableOfContentsReportOptions newTableOfContentsReportOptions;

            lock (lockObject)
            {
                // The clone gets this object's root person but keeps the fonts set by its own
                // constructor.
                newTableOfContentsReportOptions = new TableOfContentsReportOptions();
                newTableOfContentsReportOptions.Set(this);
            }
            return newTableOfContentsReportOptions;
        }
    }
}
