/*
 * Downloads one media item for a media id and collection id, saves it to a temporary file and
 * returns that file's URI. FetchMedia hands a callback to ProcessResponseStream. The callback
 * writes the response stream into a randomly named file under a FenberaImages folder in the temp
 * directory, with an extension looked up from the response content type. Subclasses override only
 * PrepareRequest to ask for a different resource, and reuse the same download path through MediaId
 * and CollectionId.
 */
using System;
using System.IO;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;
using FTM.Shared;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// A service provider for downloading an image
    /// </summary>
    public class GetImageProvider : RestServiceProvider
    {
        string _mediaId;
        string _collectionId;

        /// <summary>
        /// Creates a new GetImageProvider.
        /// </summary>
        public GetImageProvider(string mediaId, string collectionId) : base("Fenbera") 
        {
            this._mediaId = mediaId;
            this._collectionId = collectionId;
        }

        /// <summary>
        /// Returns MediaId
        /// </summary>
        protected string MediaId => _mediaId;

        /// <summary>
        /// Returns CollectionId
        /// </summary>
        protected string CollectionId => _collectionId;

        /// <summary>
        /// Sets the web request url, method, http version and http headers 
        /// as well as the serialized request data.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new API3GetImageRequest(_mediaId, _collectionId);
            restData = new BaseRestData();
        }

        /// <summary>
        /// Creates the folder on first use; later calls find it and return the same path.
        /// </summary>
        private string PrepareTempSearchPath()
        {
            var rootTempLocation = FileUtils.TempDirectory;
            var tempLocationWithRestPart = Path.Combine(rootTempLocation, "FenberaImages");
            if (!Directory.Exists(tempLocationWithRestPart))
            {
                Directory.CreateDirectory(tempLocationWithRestPart);
            }
            return tempLocationWithRestPart;
        }

        /// <summary>
        /// The MimeUtil table is tried first, and the registry lookup runs only when the table
        /// gives null or empty.
        /// </summary>
        private string ConvertContentTypeToFileExtension(string contentType)
        {
            string result = MimeUtil.Instance.LookupExtension(contentType);
            if (!string.IsNullOrEmpty(result)) return result;
            return MimeUtil.Instance.LookupExtensionFromRegistry(contentType);
        }

        public Uri FetchMedia()
        {
            // Stays null if the callback never runs, in which case the caller gets null instead of
            // a file URI.
            var mediaUri = default(Uri);

            ProcessResponseStream((response, responseStream) =>
            {
                var searchPath = PrepareTempSearchPath();
                var localFile = Path.Combine(searchPath, Path.GetRandomFileName());
                // The random name's own extension is replaced; if both lookups return null,
                // ChangeExtension removes the extension and the file is saved without one.
                localFile = Path.ChangeExtension(localFile, ConvertContentTypeToFileExtension(response.ContentType));

                // FileMode.Create overwrites a file of the same name, and the stream is closed
                // before the URI is built.
                using (var outputStream = new FileStream(localFile, FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[4096];
                    long totalBytesRead = 0;
                    int bytesRead;

                    while ((bytesRead = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        totalBytesRead += bytesRead;

                        outputStream.Write(buffer, 0, bytesRead);
                    }
                }

                mediaUri = new Uri(localFile);
            });

            return mediaUri;
        }
    }
}
