namespace FTM.Charting.Shared.Containers
{
    /// <summary>
    /// An item of a list or combo box: the object it stands for and the text the box shows for it.
    /// </summary>
    public class SimpleListBoxItem<T>
    {
        private readonly T item;
        private readonly string displayText;

        public SimpleListBoxItem(T item, string displayText)
        {
            this.item = item;
            this.displayText = displayText;
        }

        public T Item
        {
            get { return item; }
        }

        public override string ToString()
        {
            return displayText;
        }
    }
}
