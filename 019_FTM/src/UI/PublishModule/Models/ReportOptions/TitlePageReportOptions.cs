/*
 * Options for a book's title page. The class reuses the text-item rich text and adds a root person
 * and its own fonts. The constructor replaces fontOptions, trims it to book text types and sets
 * the title and body fonts. GetXml writes the text, the report type and the root person's ID and
 * name. Set(string) restores the text, the type and, through dataService, the person.
 * Set(BaseReportOptions) and Clone copy the text and the root person reference.
 */
using System;
using System.Text;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class TitlePageReportOptions : TextItemReportOptions
    {
        public TitlePageReportOptions()
        {
            // A fresh FontOptions replaces whatever the base constructor set up, before anything
            // is trimmed or any font is assigned.
            fontOptions = new FontOptions();
            fontOptions.RemoveTextOptionsNotUsedByBooks();
            SetBookTitlePageDefaults();
            chartReportType = ChartReportType.TitlePage;
        }

        private void SetBookTitlePageDefaults()
        {
            // The title entry gets a 24-point regular font and the body entry a 14-point one. This
            // relies on RemoveTextOptionsNotUsedByBooks leaving both keys in the dictionary.
            fontOptions.TextOptionsDictionary[(int)TextType.Report_Title].TextFont = 
                FontFactory.CreateFont(@"Times New Roman", 24f, System.Drawing.FontStyle.Regular);
            
            fontOptions.TextOptionsDictionary[(int)TextType.Report_Body].TextFont = 
                FontFactory.CreateFont(@"Times New Roman", 14f, System.Drawing.FontStyle.Regular);
        }

        public System.Drawing.Font TitleFont
        {
            get
            {
                TextOptions textOptions;
                fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Title, out textOptions);
                return textOptions.TextFont;
            }
        }

        public System.Drawing.Font AuthorFont
        {
            get
            {
                TextOptions textOptions;
                fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
                // The author font is read from the Report_Body entry, not from a separate author
                // entry.
                return textOptions.TextFont;
            }
        }

        public override string GetXml()
        {
            StringBuilder sb = new StringBuilder("<ReportOptions>");
            lock (lockObject)
            {
                int rootPersonID;
                String rootPersonName;

                //If the original person who was saved in this report no longer exists
                //so try with the original root person using the saved id or name.
                if (rootPerson == null) 
                {
                    // When no person object is loaded, the saved ID and name fields are written
                    // back unchanged. The local variable shadows the field, which is why the field
                    // needs this.
                    rootPersonID = rootPersonId;
                    rootPersonName = this.rootPersonName;
                } 
                else //It still exists so use that information.
                {
                    rootPersonID = (int)rootPerson.ID;
                    rootPersonName = rootPerson.Name.ToString();
                }

                // The title text is wrapped in CDATA, the same way the base class wraps its rich
                // text.
                sb.Append("<TitlePageText><![CDATA[" 
                            + RichText + "]]></TitlePageText>");

                sb.Append("<reportType>" + chartReportType.ToString() + "</reportType>");

                sb.Append("<RootPerson>" + rootPersonID.ToString() + "</RootPerson>");
                sb.Append("<RootPersonName><![CDATA[" + rootPersonName + "]]></RootPersonName>");
            }

            sb.Append(reportOptionsEndTag);
            return sb.ToString();
        }

        public override void Set(String xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                XmlDocUtil xmlUtil = new XmlDocUtil(xml);
                XmlNode nd = xmlUtil.GetXMLNode("//TitlePageText");
                if (nd != null)
                {
                    RichText = nd.InnerText;
                }

                // The report type is read only when a TitlePageText element was found.
                if (nd != null)
                {
                    nd = xmlUtil.GetXMLNode("//reportType");
                    chartReportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), nd.InnerText);                    
                }

                nd = xmlUtil.GetXMLNode("//RootPerson");

                // The person is resolved only when both the RootPerson element and dataService are
                // present. RootPersonName is written by GetXml but never read here.
                if ((nd != null) && (dataService != null))
                {
                    rootPerson = dataService.People.Get(Convert.ToInt32(nd.InnerText));
                }
            }
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                // The direct cast requires a TitlePageReportOptions source. The root person is
                // copied as the same reference, assigned to the field rather than through the
                // RootPerson property.
                RichText = ((TitlePageReportOptions)source).RichText;
                rootPerson = source.RootPerson;
            }
        }

        public override object Clone()
        {
            TitlePageReportOptions copyOfOptions;
            lock (lockObject)
            {
                copyOfOptions = new TitlePageReportOptions();
                // Set(this) copies only the rich text and the root person. The report type and
                // fonts in the copy come from the constructor.
                copyOfOptions.Set(this);                
            }
            return copyOfOptions;

        }

    }
}
