/*
 * Mutable pair of a table of contents entry's display name and page number, set by the constructor
 * and changeable through the properties.
 */
namespace FTM.UI.PublishModule.Models.Books {

    public sealed class TableOfContentsItem {
        private string itemName;
        private int pageNumber;

        public TableOfContentsItem(string itemName, int pageNumber) {
            this.itemName = itemName;
            this.pageNumber = pageNumber;
        }

        public string ItemName {
            get { return itemName; }
            set { itemName = value; }
        }

        public int PageNumber {
            get { return pageNumber; }
            set { pageNumber = value; }
        }
    }
}
