/*
 * Asks for hint counts for a single person identified by a GID string and returns a
 * GetPersonHintCountsResponse. The constructor wraps the GID in a one-element list. PrepareRequest
 * converts the list into a request object, which serves both as the request descriptor and,
 * serialized, as the JSON body. SendRequest calls the inherited GetResponse and deserializes its
 * Content.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System.Collections.Generic;
using System.Linq;

namespace WebServiceProxies.API3.ServiceProvider
{
	public class GetPersonHintCountProvider : RestServiceProvider
	{
        #region Private variables
        private readonly IList<string> _personGids;
        #endregion

        #region Constructor

        public GetPersonHintCountProvider(string personGid)
            : base("Fenbera")
        {
            // This constructor always produces a single-element list, matching the PersonGids
            // collection that the request carries.
            _personGids = new List<string> { personGid };
        }
        #endregion

        #region Overridden methods

		protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            // Each string becomes a MemberTreePersonGid; a null or malformed GID is passed
            // straight to that constructor without a check here.
            var getPersonHintCountRequest = new API3GetPersonHintCountsRequest
                {
                    PersonGids = _personGids.Select(x => new MemberTreePersonGid(x)).ToList()
                };
			// The same instance is used as the request and is serialized as the body, so the two
			// cannot disagree.
			restRequest = getPersonHintCountRequest;
            restData = new BaseRestData(JsonConvert.SerializeObject(getPersonHintCountRequest));
        }
        #endregion

        public GetPersonHintCountsResponse SendRequest()
        {
            GetPersonHintCountsResponse deserializedResponse = null;
            RestResponse restResponse = GetResponse();
            // Returns null when there is no response.
            if (restResponse != null)
            {
                deserializedResponse = JsonConvert.DeserializeObject<GetPersonHintCountsResponse>(restResponse.Content);
            }

            return deserializedResponse;
        }
	}
}
