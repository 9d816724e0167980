/*
 * Mutable pair of a table of contents entry's name and page number. The constructor sets both and
 * nothing checks them, so a null name or a negative page is kept.
 */
namespace FTM.UI.PublishModule.Models.Books
{
    public sealed class TableOfContentsItem
    {
        private string itemName;
        private int pageNumber;

        public TableOfContentsItem(string itemName, int pageNumber)
        {
            this.itemName = itemName;
            this.pageNumber = pageNumber;
        }

        public string ItemName
        {
            set { this.itemName = value; }
            get { return this.itemName; }
        }

        public int PageNumber
        {
            set { this.pageNumber = value; }
            get { return this.pageNumber; }
        }
    }
}
