/*
 * Options for a book title page: rich text plus a root person, with the title and author fonts set
 * to fixed defaults. It uses its own XML layout, storing the text under TitlePageText and adding
 * the root person's id and name. Set(string) restores the text, the report type and, when a
 * dataService is available, the root person by id. Clone copies only the text and the root person,
 * so fonts come from the constructor defaults.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    using System;
    using System.Drawing;
    using System.Text;
    using System.Xml;

    using FTM.Charting.Shared.Models;
    using FTM.Shared.Fonts;
    using FTM.Shared.XmlUtil;

    public sealed class TitlePageReportOptions : TextItemReportOptions
    {
        public TitlePageReportOptions()
        {
            // A new FontOptions replaces the one set up by the base constructors before the
            // book-only trimming and the title defaults are applied.
            fontOptions = new FontOptions();
            fontOptions.RemoveTextOptionsNotUsedByBooks();
            SetBookTitlePageDefaults();
            chartReportType = ChartReportType.BookTitlePageOne;
        }

        /// <summary>
        /// Book title and author font defaults.
        /// </summary>
        private void SetBookTitlePageDefaults()
        {
            // The indexer throws KeyNotFoundException if RemoveTextOptionsNotUsedByBooks has
            // removed the BookTitle or BookAuthor entry, so both keys must remain.
            fontOptions.TextOptionsDictionary[(int)ObjectType.BookTitle].TextFont = FontFactory.CreateFont("Times New Roman", 24, FontStyle.Regular);
            fontOptions.TextOptionsDictionary[(int)ObjectType.BookAuthor].TextFont = FontFactory.CreateFont("Times New Roman", 14, FontStyle.Regular);
        }

        public Font TitleFont
        {
            get
            {
                TextOptions titleTextOptions;
                fontOptions.TextOptionsDictionary.TryGetValue((int)ObjectType.BookTitle, out titleTextOptions);
                // TryGetValue leaves titleTextOptions null when the key is absent, so this getter
                // depends on the entry set up in the constructor.
                return titleTextOptions.TextFont;
            }
        }

        public Font AuthorFont
        {
            get
            {
                TextOptions authorTextOptions;
                fontOptions.TextOptionsDictionary.TryGetValue((int)ObjectType.BookAuthor, out authorTextOptions);
                return authorTextOptions.TextFont;
            }
        }

        public override string GetXml()
        {
            var sb = new StringBuilder("<ReportOptions>");

            lock (lockObject)
            {
                // When no person object is loaded, the stored rootPersonId and rootPersonName
                // fields are written instead.
                int rootPersonIdToSave = rootPerson == null ? rootPersonId : (int)rootPerson.ID;
                string rootPersonNameToSave = rootPerson == null ? rootPersonName : rootPerson.Name.ToString();

                sb.Append("<TitlePageText><![CDATA[" + RichText + "]]></TitlePageText>");
                sb.Append("<reportType>" + chartReportType + "</reportType>");
                sb.Append("<RootPerson>" + rootPersonIdToSave + "</RootPerson>");
                sb.Append("<RootPersonName><![CDATA[" + rootPersonNameToSave + "]]></RootPersonName>");
            }

            // Appended outside the lock because it is only the constant closing tag.
            sb.Append(reportOptionsEndTag);

            return sb.ToString();
        }

        public override void Set(string xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                var xmlDocUtil = new XmlDocUtil(xml);
                XmlNode node = xmlDocUtil.GetXMLNode("//TitlePageText");
                if (node != null)
                {
                    // The RichText setter takes lockObject again, which works because a thread may
                    // re-enter a lock it already holds.
                    RichText = node.InnerText;
                }

                node = xmlDocUtil.GetXMLNode("//reportType");
                if (node != null)
                {
                    chartReportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//RootPerson");
                // The RootPersonName element written by GetXml is not read back, and without a
                // dataService the root person is left unchanged. Convert.ToInt32 throws on
                // non-numeric text.
                if (node != null && dataService != null)
                {
                    rootPerson = dataService.People.Get(Convert.ToInt32(node.InnerText));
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
                // The source must be a TitlePageReportOptions for the cast. rootPerson is assigned
                // straight to the field, bypassing the RootPerson property.
                RichText = ((TitlePageReportOptions)source).RichText;
                rootPerson = source.RootPerson;
            }
        }

        public override object Clone()
        {
            TitlePageReportOptions copy;

            lock (lockObject)
            {
                copy = new TitlePageReportOptions();
                copy.Set(this);
            }

            return copy;
        }
    }
}
