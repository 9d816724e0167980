using System.Threading;

namespace FTM
{
    /// <summary>
    /// An upload of the open tree to the online service, as the controller holds it while it
    /// runs: losing the connection cancels it.
    /// </summary>
    internal class VeldaniaUploader
    {
        private readonly CancellationTokenSource _upload;

        public VeldaniaUploader(CancellationTokenSource upload)
        {
            _upload = upload;
        }

        public void HandleOfflineState()
        {
            _upload.Cancel();
        }
    }
}
