namespace TaldaTor.Shared.Interfaces
{
    public enum PublicationCategory
    {
        /// <summary>
        /// Chart is 0 and is the default category for an unset publication.
        /// </summary>
        Chart,
        Report,
        Book
    }
}
