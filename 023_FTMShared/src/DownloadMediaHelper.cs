using System;
using System.IO;
using System.Net;
using System.Threading;

namespace FTM.Shared
{
    /// <summary>
    /// Downloads one media file through a <see cref="DownloadMediaServiceProvider"/> and saves it to
    /// a local file.
    /// </summary>
    public class DownloadMediaHelper
    {
        public DownloadMediaServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Returns the local path the media was saved to (null when nothing was saved, or when the
        /// download was cancelled) and the status code the server answered with.
        /// </summary>
        public (string, HttpStatusCode?) DownloadImage(string url, string localFilename, CancellationToken cancellationToken)
        {
            string path = null;
            HttpStatusCode? statusCode = null;
            if (cancellationToken.IsCancellationRequested)
            {
                return (path, statusCode);
            }

            ServiceProvider.FetchMediaAtURL(url, (response, stream) =>
            {
                statusCode = response?.StatusCode;
                if (stream == null || cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                string directory = Path.GetDirectoryName(localFilename);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                using (FileStream file = File.Create(localFilename))
                {
                    stream.CopyTo(file);
                }
                path = localFilename;
            });

            return (path, statusCode);
        }
    }
}
