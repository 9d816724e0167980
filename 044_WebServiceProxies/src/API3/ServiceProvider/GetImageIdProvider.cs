using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// A service provider for obtaining image's Id
    /// </summary>
    public class GetImageIdProvider : RestServiceProvider
    {

        /// <summary>
        /// Both stay 0 until AddGid parses a valid gid, and PrepareRequest sends whatever they
        /// hold.
        /// </summary>
        long _recordID;
        int _collectionID;

        /// <summary>
        /// Creates a new GetImageId service provider.
        /// </summary>
        public GetImageIdProvider() : base("Fenbera") { }

        /// <summary>
        /// Record's GID to be send in query as parameter
        /// </summary>
        /// <param name="gidToAdd">GId to search</param>
        public void AddGid(string gidToAdd)
        {
            // Invalid input is ignored silently and leaves earlier values in place.
            if (string.IsNullOrWhiteSpace(gidToAdd)) return;
            
            var splitedGid = gidToAdd.Split(':');
            // Needs 2 or 3 colon-separated parts: record id first, collection id second, and a
            // third part is ignored. For example, "123:456" gives record 123 and collection 456.
            if (splitedGid == null || splitedGid.Length < 2 || splitedGid.Length > 3) return;
            string collectionId = string.Empty;
            string recordId = string.Empty;

            if (splitedGid.Length >= 2)
            {
                recordId = splitedGid[0];
                collectionId = splitedGid[1];
            }

            int collectionIDInt = 0;
            // Both parts must parse before either field is set, so a half-valid gid changes
            // nothing.
            if (!int.TryParse(collectionId, out collectionIDInt)) return;

            long recordIDString = 0;
            if (!long.TryParse(recordId, out recordIDString)) return;

            _recordID = recordIDString;
            _collectionID = collectionIDInt;
        }

        /// <summary>
        /// Sets the web request url, method, http version and http headers 
        /// as well as the serialized request data.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            // The same object serves as both the request and the serialized body.
            var data = new API3GetImageIdRequest(_recordID, _collectionID);
            restRequest = data;
            restData = new BaseRestData(JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// Sends the request to the server.
        /// </summary>
        /// <returns>The response content given from the server, or null if there is no response.</returns>
        public string SendRequest()
        {
            var response = GetResponse();

            return response == null ? null : response.Content;
        }
    }
}
