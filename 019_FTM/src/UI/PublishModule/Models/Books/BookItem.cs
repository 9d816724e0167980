using System;
using System.Xml;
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
        /// The root element name decides the item kind. SavedReport, in any letter case, becomes a
        /// report; any other name is taken to be a chart. The item properties are then read from
        /// the same XML.
        /// </summary>
        public void Set(String xml)
        {
            XmlNode node = new XmlDocUtil(xml).XDoc.FirstChild;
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
