/*
 * Holds a book's name, author and ordered items, and converts them to and from an XML string.
 * GetXml writes a Book element with Name, Author and a BookItems wrapper around each item's own
 * XML. Set reads the same paths back and hands each item element to a fresh BookItem, so item
 * parsing lives in BookItem rather than here.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace FTM.UI.PublishModule.Models.Books
{
    public sealed class BookManifest
    {
        private string bookName;
        private string authorName;
        private List<BookItem> bookItems;

        public BookManifest()
        {
            this.bookItems = new List<BookItem>();
        }

        public string BookName
        {
            set { this.bookName = value; }
            get { return this.bookName; }
        }

        public string AuthorName
        {
            set { this.authorName = value; }
            get { return this.authorName; }
        }

        public List<BookItem> BookItems
        {
            set { this.bookItems = value; }
            get { return this.bookItems; }
        }

        /// <summary>
        /// A null name or author renders as an empty element, since AppendFormat formats null as
        /// empty. Items follow in list order, and BookItems must not be null.
        /// </summary>
        public string GetXml()
        {
            StringBuilder bookManifestXml = new StringBuilder();
            bookManifestXml.AppendFormat("<Book><Name>{0}</Name><Author>{1}</Author>", this.bookName, this.authorName);
            bookManifestXml.Append("<BookItems>");
            foreach (BookItem item in this.bookItems)
            {
                bookManifestXml.Append(item.GetXml());
            }

            bookManifestXml.Append("</BookItems>");
            bookManifestXml.Append("</Book>");

            return bookManifestXml.ToString();
        }

        /// <summary>
        /// Name and author are overwritten only when their nodes exist; otherwise the earlier
        /// values stay. Items from every child of any BookItems element are appended to the current
        /// list rather than replacing it, so calling Set twice with the same XML lists each item
        /// twice.
        /// </summary>
        public void Set(string xml)
        {
            XmlDocUtil bookXmlDoc = new XmlDocUtil(xml);

            XmlNode bookName = bookXmlDoc.GetXMLNode("/Book/Name");
            if (bookName != null)
            {
                this.bookName = bookName.InnerText;
            }

            XmlNode authorName = bookXmlDoc.GetXMLNode("/Book/Author");
            if (authorName != null)
            {
                this.authorName = authorName.InnerText;
            }
                                    
            XmlNodeList xmlNodeList = bookXmlDoc.GetXMLNodes("//BookItems/*");
            if (xmlNodeList != null)
            {
                foreach (XmlNode node in xmlNodeList)
                {
                    BookItem bookItem = new BookItem();
                    bookItem.Set(node.OuterXml);
                    this.bookItems.Add(bookItem);
                }
            }
        }
    }
}
