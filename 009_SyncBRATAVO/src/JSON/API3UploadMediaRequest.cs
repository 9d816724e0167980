/*
 * Describes a streamed media upload: a PUT whose content type and optional file extension come
 * from the constructor, while the path is fixed. EndPoint is rebuilt on every read from the stored
 * extension, and Accept asks for a JSON reply.
 */
using System.Text;
using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    /// <summary cref="IRestRequest">
    /// Impelementation of IRestRequest for stream uploaded. 
    /// The purpose is to create StreamRestClient with PUT verb.
    /// </summary>
    public class API3UploadMediaRequest : IRestRequest
    {
        private string _extension;
        private string _contentMimeType = "image/*";

        public API3UploadMediaRequest(string contentMimeType, string extension = null)
        {
            if (!string.IsNullOrEmpty(contentMimeType))
            {
                _contentMimeType = contentMimeType;
            }

            if (!string.IsNullOrEmpty(extension))
            {
                _extension = extension;
            }
        }

        [JsonIgnore]
        public string Method { get { return "PUT"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json; charset=utf-8"; } }
        [JsonIgnore]
        public string ContentType { get { return _contentMimeType; } }
        [JsonIgnore]
        public string EndPoint
        {
            get
            {
                StringBuilder endPoint = new StringBuilder();
                endPoint.Append(ATM3Settings.Fenbera_API_URL + "/mediaupload/stream/namespaces/1093");
                // The extension is appended verbatim: ("image/png", "png") gives the base path
                // followed by ?extension=png, while a null extension leaves the bare path.
                if (!string.IsNullOrEmpty(_extension))
                {
                    endPoint.AppendFormat("?extension={0}", _extension);
                }

                return endPoint.ToString();
            }
        }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
