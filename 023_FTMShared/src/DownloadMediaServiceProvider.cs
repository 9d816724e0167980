using System;
using System.IO;
using System.Net;

namespace FTM.Shared
{
    /// <summary>
    /// An interface through which the service can import the media specifying how to download from url;
    /// this enables unit  testing of the service.
    /// </summary>
    public interface DownloadMediaServiceProvider
    {
        /// <summary>
        /// Gets the data at the url and passes to action the response and stream.
        /// </summary>
        void FetchMediaAtURL(string url, Action<HttpWebResponse, Stream> action);
    }
}
