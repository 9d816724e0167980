/*
 * Holds a book's name, author and ordered items, and converts them to and from XML. The XML has a
 * Book root with Name and Author children and a BookItems element that wraps each item's own XML.
 * GetXml escapes the name and author with SecurityElement.Escape, and Set reads them back from
 * node text, which unescapes them.
 */
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;
using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.Books
{
    public sealed class BookManifest
    {
        private string bookName;
        private string authorName;
        /// <summary>
        /// Created empty by the constructor. GetXml enumerates this list, so the setter must not
        /// leave it null before GetXml is called.
        /// </summary>
        private List<BookItem> bookItems;

        public BookManifest()
        {
            bookItems = new List<BookItem>();
        }

        public string BookName
        {
            get { return bookName; }
            set { bookName = value; }
        }

        public string AuthorName
        {
            get { return authorName; }
            set { authorName = value; }
        }

        public List<BookItem> BookItems
        {
            get { return bookItems; }
            set { bookItems = value; }
        }

        public string GetXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<Book><Name>{0}</Name><Author>{1}</Author>", SecurityElement.Escape(bookName), SecurityElement.Escape(authorName));
            sb.Append("<BookItems>");
            foreach (BookItem bookItem in bookItems)
            {
                sb.Append(bookItem.GetXml());
            }

            sb.Append("</BookItems>");
            sb.Append("</Book>");
            return sb.ToString();
        }

        /// <summary>
        /// Set merges rather than replaces. Name and author change only when their nodes exist, and
        /// parsed items are appended to the current list, so a second call adds the items again.
        /// </summary>
        public void Set(string xml)
        {
            XmlDocUtil xmlUtil = new XmlDocUtil(xml);
            
            XmlNode nameNode = xmlUtil.GetXMLNode("/Book/Name");
            if (nameNode != null)
            {
                bookName = nameNode.InnerText;
            }

            nameNode = xmlUtil.GetXMLNode("/Book/Author");
            if (nameNode != null)
            {
                authorName = nameNode.InnerText;
            }

            XmlNodeList itemNodes = xmlUtil.GetXMLNodes("//BookItems/*");
            if (itemNodes != null)
            {
                foreach (XmlNode node in itemNodes)
                {
                    BookItem item = new BookItem();
                    item.Set(node.OuterXml);
                    bookItems.Add(item);
                }
            }

        }
    }
}
