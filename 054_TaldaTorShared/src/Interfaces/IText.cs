namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item with text information.
    /// </summary>
    public interface IText : IFormattableEx
    {
        /// <summary>
        /// Gets or sets the text of the item.
        /// </summary>
        /// <value>A string value, possibly <see langword="null"/>.</value>
        string Text { get; set; }
    }
}
