namespace FTM.Media.Views
{
    /// <summary>
    /// defines the interface for a class that wishes to encapsulate fixing media via a context menu command.
    /// </summary>
    public interface IFixMediaDialog
    {
        /// <summary>
        /// links a missing media object with another one found locally (possibly different name/extension)
        /// or with one that was downloaded from another computer
        /// </summary>
        void FixScrewedUpMedia();

        /// <summary>
        /// The message is optional and empty by default.
        /// </summary>
        void CloseDialog(string message = "");
    }
}
