using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The settings of a whole book: title, author, page numbering and the page headers and
    /// footers. Persisted as a BookProperties node by GetXml and read back by Set(string), which
    /// finds that node anywhere in the text it is given.
    /// </summary>
    [Serializable]
    public class BookProperties : ICloneable
    {
        private readonly object lockObj = new object();

        private string bookTitle = string.Empty;
        private string author = string.Empty;
        private int startingPageNumber = 1;
        private bool useChapterPageNumbering;
        private bool useRomanNumbersForPreliminaries = true;
        private bool formatForDoubleSidedPrinting;
        private BookHeaderFooterFormat headerFormat = BookHeaderFooterFormat.PubName;
        private BookHeaderFooterFormat footerFormat = BookHeaderFooterFormat.None;
        private Font headerFont = FontFactory.CreateFont("Times New Roman", 10.0f);
        private Font footerFont = FontFactory.CreateFont("Times New Roman", 10.0f);

        public string BookTitle
        {
            get { lock (lockObj) { return bookTitle; } }
            set { lock (lockObj) { bookTitle = value ?? string.Empty; } }
        }

        public string Author
        {
            get { lock (lockObj) { return author; } }
            set { lock (lockObj) { author = value ?? string.Empty; } }
        }

        public int StartingPageNumber
        {
            get { lock (lockObj) { return startingPageNumber; } }
            set { lock (lockObj) { startingPageNumber = value; } }
        }

        public bool UseChapterPageNumbering
        {
            get { lock (lockObj) { return useChapterPageNumbering; } }
            set { lock (lockObj) { useChapterPageNumbering = value; } }
        }

        public bool UseRomanNumbersForPreliminaries
        {
            get { lock (lockObj) { return useRomanNumbersForPreliminaries; } }
            set { lock (lockObj) { useRomanNumbersForPreliminaries = value; } }
        }

        public bool FormatForDoubleSidedPrinting
        {
            get { lock (lockObj) { return formatForDoubleSidedPrinting; } }
            set { lock (lockObj) { formatForDoubleSidedPrinting = value; } }
        }

        public BookHeaderFooterFormat HeaderFormat
        {
            get { lock (lockObj) { return headerFormat; } }
            set { lock (lockObj) { headerFormat = value; } }
        }

        public BookHeaderFooterFormat FooterFormat
        {
            get { lock (lockObj) { return footerFormat; } }
            set { lock (lockObj) { footerFormat = value; } }
        }

        public Font HeaderFont
        {
            get { lock (lockObj) { return headerFont; } }
            set { lock (lockObj) { headerFont = value; } }
        }

        public Font FooterFont
        {
            get { lock (lockObj) { return footerFont; } }
            set { lock (lockObj) { footerFont = value; } }
        }

        public object Clone()
        {
            BookProperties result = new BookProperties();
            result.Set(this);
            return result;
        }

        public void Set(BookProperties src)
        {
            if (src == null || src == this)
                return;
            lock (lockObj)
            {
                bookTitle = src.BookTitle;
                author = src.Author;
                startingPageNumber = src.StartingPageNumber;
                useChapterPageNumbering = src.UseChapterPageNumbering;
                useRomanNumbersForPreliminaries = src.UseRomanNumbersForPreliminaries;
                formatForDoubleSidedPrinting = src.FormatForDoubleSidedPrinting;
                headerFormat = src.HeaderFormat;
                footerFormat = src.FooterFormat;
                headerFont = src.HeaderFont;
                footerFont = src.FooterFont;
            }
        }

        public string GetXml()
        {
            StringBuilder sb = new StringBuilder("<BookProperties>");
            lock (lockObj)
            {
                sb.AppendFormat("<BookTitle><![CDATA[{0}]]></BookTitle>", bookTitle);
                sb.AppendFormat("<Author><![CDATA[{0}]]></Author>", author);
                sb.AppendFormat(CultureInfo.InvariantCulture, "<StartingPageNumber>{0}</StartingPageNumber>", startingPageNumber);
                sb.AppendFormat("<UseChapterPageNumbering>{0}</UseChapterPageNumbering>", useChapterPageNumbering);
                sb.AppendFormat("<UseRomanNumbersForPreliminaries>{0}</UseRomanNumbersForPreliminaries>", useRomanNumbersForPreliminaries);
                sb.AppendFormat("<FormatForDoubleSidedPrinting>{0}</FormatForDoubleSidedPrinting>", formatForDoubleSidedPrinting);
                sb.AppendFormat("<HeaderFormat>{0}</HeaderFormat>", headerFormat);
                sb.AppendFormat("<FooterFormat>{0}</FooterFormat>", footerFormat);
                AppendFont(sb, "HeaderFont", headerFont);
                AppendFont(sb, "FooterFont", footerFont);
            }
            sb.Append("</BookProperties>");
            return sb.ToString();
        }

        private static void AppendFont(StringBuilder sb, string tag, Font font)
        {
            if (font == null)
                return;
            sb.AppendFormat(CultureInfo.InvariantCulture, "<{0}><fontfamily>{1}</fontfamily><fontsize>{2}</fontsize><fontstyle>{3}</fontstyle></{0}>",
                tag, XmlDocUtil.EncodeXML(font.FontFamily.Name), font.Size, font.Style);
        }

        private static Font ReadFont(XmlNode node)
        {
            string family = node.SelectSingleNode("fontfamily")?.InnerText;
            string size = node.SelectSingleNode("fontsize")?.InnerText;
            string style = node.SelectSingleNode("fontstyle")?.InnerText;
            return FontFactory.CreateFont(XmlDocUtil.DecodeXML(family), float.Parse(size, CultureInfo.InvariantCulture),
                (FontStyle)Enum.Parse(typeof(FontStyle), style));
        }

        /// <summary>
        /// Reads the first BookProperties node of xml; missing values are kept.
        /// </summary>
        public void Set(string xml)
        {
            XmlNode root = new XmlDocUtil(xml).GetXMLNode("//BookProperties");
            if (root == null)
                return;
            lock (lockObj)
            {
                foreach (XmlNode child in root.ChildNodes)
                {
                    string value = child.InnerText;
                    switch (child.Name)
                    {
                        case "BookTitle": bookTitle = value; break;
                        case "Author": author = value; break;
                        case "StartingPageNumber": startingPageNumber = int.Parse(value, CultureInfo.InvariantCulture); break;
                        case "UseChapterPageNumbering": useChapterPageNumbering = bool.Parse(value); break;
                        case "UseRomanNumbersForPreliminaries": useRomanNumbersForPreliminaries = bool.Parse(value); break;
                        case "FormatForDoubleSidedPrinting": formatForDoubleSidedPrinting = bool.Parse(value); break;
                        case "HeaderFormat": headerFormat = (BookHeaderFooterFormat)Enum.Parse(typeof(BookHeaderFooterFormat), value); break;
                        case "FooterFormat": footerFormat = (BookHeaderFooterFormat)Enum.Parse(typeof(BookHeaderFooterFormat), value); break;
                        case "HeaderFont": headerFont = ReadFont(child); break;
                        case "FooterFont": footerFont = ReadFont(child); break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The settings of one item (chapter) of a book. Persisted as a BookItemProperties node.
    /// </summary>
    [Serializable]
    public class BookItemProperties : ICloneable
    {
        public string ItemName { get; set; } = string.Empty;

        public bool ItemBeginsChapter { get; set; } = true;

        public bool ItemStartsOnOddPage { get; set; }

        public bool NoPageNumberOnFirstPage { get; set; }

        public bool IncludeHeader { get; set; } = true;

        public bool IncludeFooter { get; set; } = true;

        public object Clone()
        {
            return MemberwiseClone();
        }

        public string GetXml()
        {
            return string.Format("<BookItemProperties><ItemName><![CDATA[{0}]]></ItemName><ItemBeginsChapter>{1}</ItemBeginsChapter><ItemStartsOnOddPage>{2}</ItemStartsOnOddPage><NoPageNumberOnFirstPage>{3}</NoPageNumberOnFirstPage><IncludeHeader>{4}</IncludeHeader><IncludeFooter>{5}</IncludeFooter></BookItemProperties>",
                ItemName, ItemBeginsChapter, ItemStartsOnOddPage, NoPageNumberOnFirstPage, IncludeHeader, IncludeFooter);
        }

        /// <summary>
        /// Reads the first BookItemProperties node of xml; missing values are kept.
        /// </summary>
        public void Set(string xml)
        {
            XmlNode root = new XmlDocUtil(xml).GetXMLNode("//BookItemProperties");
            if (root == null)
                return;
            foreach (XmlNode child in root.ChildNodes)
            {
                switch (child.Name)
                {
                    case "ItemName": ItemName = child.InnerText; break;
                    case "ItemBeginsChapter": ItemBeginsChapter = bool.Parse(child.InnerText); break;
                    case "ItemStartsOnOddPage": ItemStartsOnOddPage = bool.Parse(child.InnerText); break;
                    case "NoPageNumberOnFirstPage": NoPageNumberOnFirstPage = bool.Parse(child.InnerText); break;
                    case "IncludeHeader": IncludeHeader = bool.Parse(child.InnerText); break;
                    case "IncludeFooter": IncludeFooter = bool.Parse(child.InnerText); break;
                }
            }
        }
    }

    /// <summary>
    /// A saved book: its properties and its items, each a saved publication's id with that
    /// item's book settings, in book order.
    /// </summary>
    public class PersistableBook : IPersistable
    {
        private readonly BookProperties bookProperties;
        private readonly Dictionary<int, BookItemProperties> savedItems = new Dictionary<int, BookItemProperties>();

        public PersistableBook(BookProperties bookProperties)
        {
            this.bookProperties = bookProperties ?? new BookProperties();
        }

        public BookProperties BookProperties
        {
            get { return bookProperties; }
        }

        /// <summary>
        /// Publication id to the item's settings, in the order the items were added.
        /// </summary>
        public Dictionary<int, BookItemProperties> SavedItems
        {
            get { return savedItems; }
        }

        public string GetXml()
        {
            StringBuilder sb = new StringBuilder("<SavedBook>");
            sb.Append(bookProperties.GetXml());
            sb.Append("<SavedItems>");
            foreach (KeyValuePair<int, BookItemProperties> pair in savedItems)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "<SavedItem id=\"{0}\">", pair.Key);
                sb.Append(pair.Value.GetXml());
                sb.Append("</SavedItem>");
            }
            sb.Append("</SavedItems></SavedBook>");
            return sb.ToString();
        }

        /// <summary>
        /// Reads the book's properties and replaces its items with the saved ones.
        /// </summary>
        public void Set(string xml)
        {
            bookProperties.Set(xml);
            XmlDocUtil xmlUtil = new XmlDocUtil(xml);
            XmlNodeList itemNodes = xmlUtil.GetXMLNodes("//SavedItems/SavedItem");
            if (itemNodes == null)
                return;
            savedItems.Clear();
            foreach (XmlNode node in itemNodes)
            {
                BookItemProperties itemProperties = new BookItemProperties();
                itemProperties.Set(node.OuterXml);
                savedItems[int.Parse(node.Attributes["id"].Value, CultureInfo.InvariantCulture)] = itemProperties;
            }
        }

        public string GetPersistablePayload()
        {
            return GetXml();
        }

        public void Restore(string payload)
        {
            Set(payload);
        }
    }
}
