/*
 * Reusable POST description whose path is supplied at construction, with the same fixed plain JSON
 * settings as the dedicated requests.
 */
using Newtonsoft.Json;

namespace Sync.BRATAVO.JSON
{
    public class API3PostRequest : IRestRequest
    {
        private string _basePath;

        public API3PostRequest(string basePath)
        {
            this._basePath = basePath;
        }

        public string Method { get { return "POST"; } }
        public int Timeout { get { return 180000; } }
        public string Accept { get { return "application/json"; } }
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        /// <summary>
        /// Joins base URL and path with no separator, so a basePath such as "/a/b" must carry its
        /// own leading slash.
        /// </summary>
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + _basePath; } }
        public string RedirectedURL { get; set; }
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
