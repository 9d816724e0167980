namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The root work item's service for sharing a tree's cloud copy with guests. The program's
    /// UI reaches it under this base type and casts it to the richer sharing interface it needs.
    /// </summary>
    public interface ITreeVaultSharingBaseService
    {
        /// <summary>
        /// True when one of the tree's guests has this e-mail address (case ignored).
        /// </summary>
        bool ContainsGuest(string email);
    }
}
