/*
 * Holds the settings for the index report. Its constructor replaces the inherited font options
 * with its own set of three text styles. GetXml builds the XML by hand from the report type, the
 * root person and the fonts. It does not call the base GetXml. Set(string) reads back only the
 * root person and the fonts. Set(BaseReportOptions) copies only those two. Clone uses a new
 * default instance followed by Set(this).
 */
using System;
using FTM.Shared.Fonts;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using System.Text;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The options associated with the index report
    /// </summary>
    public sealed class IndexReportOptions : BaseBookIndexReportOptions
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IndexReportOptions()
        {
            chartReportType = FTM.Charting.Shared.Models.ChartReportType.IndexReport;
            // set default font options
            {
                // The inherited fonts are replaced with a new object and its dictionary is
                // emptied. Only Title1 (centered, 24 pt) and Label1 and Label2 (9 pt) then remain.
                this.fontOptions = new Charting.Shared.Models.FontOptions();
                this.fontOptions.TextOptionsDictionary.Clear();

                TextOptions tempOptions = new TextOptions() { TextAlignment = TextAlignment.Center, Key = TextKeys.Title1, TextFont = FontFactory.CreateFont("Times New Roman", 24f) };
                this.fontOptions.TextOptionsDictionary.Add(TextKeys.Title1, tempOptions);

                tempOptions = new TextOptions() { Key = TextKeys.Label1, TextFont = FontFactory.CreateFont("Times New Roman", 9f) };
                this.fontOptions.TextOptionsDictionary.Add(TextKeys.Label1, tempOptions);

                tempOptions = new TextOptions() { Key = TextKeys.Label2, TextFont = FontFactory.CreateFont("Times New Roman", 9f) };
                this.fontOptions.TextOptionsDictionary.Add(TextKeys.Label2, tempOptions);
            }

            reportTitle = GlobalStrings.IndexOfIndividuals;
        }

        public override string GetXml()
        {
            StringBuilder returnString = new StringBuilder("<ReportOptions>");

            lock (lockObject)
            {
                // With no resolved person, the stored id and name are written instead. For
                // example, rootPersonId 12 gives "<RootPerson>12</RootPerson>". The name goes
                // inside CDATA so that markup characters in it do not break the XML.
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

            // Only the root person and the font settings are copied from the source; no other
            // value is taken.
            this.rootPerson = source.RootPerson;
            this.fontOptions.Set(source.FontOptions);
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
                    // The person is looked up only when a data service is set; otherwise
                    // rootPerson keeps its current value. Convert.ToInt32 throws if the node text
                    // is not an integer.
                    if (dataService != null)
                        rootPerson = dataService.People.Get(Convert.ToInt32(nod.InnerText));
                }
                this.fontOptions.Set(doc); //Ignore returned boolean because animations not supported for this report type
            }
        }

        public override string GenerateReportTitle(IPerson person)
        {
            return GlobalStrings.IndexOfIndividuals;
        }

        public override object Clone()
        {
            IndexReportOptions newIndexReportOptions;

            lock (lockObject)
            {
                // The copy starts from the constructor defaults, and then Set(this) overwrites its
                // root person and fonts.
                newIndexReportOptions = new IndexReportOptions();
                newIndexReportOptions.Set(this);
            }
            return newIndexReportOptions;
        }
    }
}
