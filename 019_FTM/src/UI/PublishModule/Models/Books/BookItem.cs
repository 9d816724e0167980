using System;
using System.Xml;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;

namespace FTM.UI.PublishModule.Models.Books
{
    /// <summary>
    /// One entry in a book. It pairs the saved report or chart with its per-book properties, such
    /// as whether it begins a chapter.
    /// </summary>
    public sealed class BookItem
    {
        private IPersistable persistableItem;
        private BookItemProperties itemProperties;

        public BookItem()
        {
            itemProperties = new BookItemProperties();
        }

        public BookItem(IPersistable persistableItem, BookItemProperties itemProperties)
        {
            this.persistableItem = persistableItem;
            this.itemProperties = itemProperties;
        }

        /// <summary>
        /// An item of a saved book: the saved publication it was read from.
        /// </summary>
        public BookItem(IPersistable persistableItem, BookItemProperties itemProperties, PublicationID publicationID)
            : this(persistableItem, itemProperties)
        {
            this.PublicationID = publicationID;
        }

        /// <summary>
        /// The saved publication this item stands for (table of contents entries and page numbers
        /// are kept under it).
        /// </summary>
        public PublicationID PublicationID { get; set; }

        /// <summary>
        /// Set on the items that go before the book's body (title page, table of contents...);
        /// they are numbered apart from the body.
        /// </summary>
        public bool IsPreliminary { get; set; }

        public IPersistable PersistableItem
        {
            get { return persistableItem; }
            set { persistableItem = value; }
        }

        public BookItemProperties ItemProperties
        {
            get { return itemProperties; }
            set { itemProperties = value; }
        }

        /// <summary>
        /// Throws if the persistable item was never assigned, as happens with the parameterless
        /// constructor.
        /// </summary>
        public String GetXml()
        {
            return "<BookItem>"
                   + persistableItem.GetPersistablePayload()
                   + itemProperties.GetXml()
                   + "</BookItem>";
        }

        /// <summary>
        /// The root element name, or inside a BookItem wrapper the first child's name, decides the
        /// item kind. SavedReport, in any letter case, becomes a
        /// report; any other name is taken to be a chart. The item properties are then read from
        /// the same XML.
        /// </summary>
        public void Set(String xml)
        {
            XmlNode node = new XmlDocUtil(xml).XDoc.FirstChild;
            if (string.Compare(node.Name, "BookItem", true) == 0 && node.FirstChild != null)
                node = node.FirstChild;
            if (string.Compare(node.Name, "SavedReport", true) == 0)  // it must be a persistableReport
            {
                PersistableReport rpt = PersistableReports.PersistableReport.Factory(node.OuterXml);
                persistableItem = rpt;
            }
            else
            {
                IPersistableChart chart = PersistableChart.Factory(node.OuterXml);
                persistableItem = chart; // it must be a persistableChart
            }
            itemProperties.Set(xml);
        }
    }
}
