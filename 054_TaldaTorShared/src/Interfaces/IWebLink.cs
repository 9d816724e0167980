namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// A named link stored with its own ID.
    /// </summary>
    public interface IWebLink : IIdentifiable<WebLinkID>
    {
        /// <summary>
        /// Gets or sets the name of the link.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        string URL { get; set; }
    }
}
