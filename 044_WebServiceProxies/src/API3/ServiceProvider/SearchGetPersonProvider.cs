/*
 * Fetches a person record, optionally together with extra person IDs, and returns the raw JSON
 * reply. The constructors store a primary Gid and an optional list of other Gids. PrepareRequest
 * puts the primary first, appends the others, and switches on every include flag plus temporary-ID
 * creation. SendRequest enables the login dialog before calling the inherited GetResponse.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System.Collections.Generic;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class SearchGetPersonProvider : RestServiceProvider
    {
        private Gid _personGid;
        /// <summary>
        /// Stays null when the single-argument constructor is used.
        /// </summary>
        private List<Gid> _personOtherGid;

        public SearchGetPersonProvider(string personGID) : base ("Fenbera")
        {
            // Built with a null second argument; only the GID string is provided.
            _personGid = new Gid(personGID, null);
        }

        public SearchGetPersonProvider(string personGID, List<Gid> personOtherGid) : base ("Fenbera")
        {

            _personGid = new Gid(personGID, null);
            _personOtherGid = personOtherGid;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            var getPersonRequest = new API3GetPersonRequest();
            
            getPersonRequest.PersonIds = new List<Gid>();
            getPersonRequest.PersonIds.Add(_personGid);
            // The null-conditional makes a null list compare as false, so a missing or empty list
            // adds nothing.
            if (_personOtherGid?.Count > 0)
            {
                getPersonRequest.PersonIds.AddRange(_personOtherGid);
            }

            // All flags are set to true here, so every request asks for the fullest person data.
            getPersonRequest.IncludeCitations = true;
            getPersonRequest.IncludeCorrections = true;
            getPersonRequest.IncludeFamily = true;
            getPersonRequest.IncludeHouseholdIds = true;
            getPersonRequest.IncludeRelations = true;
            getPersonRequest.CreateTemporaryPersonIds = true;

            restRequest = getPersonRequest;
            restData = new BaseRestData(JsonConvert.SerializeObject(getPersonRequest));
        }

        public string SendRequest()
        {
            // Called before GetResponse, so the login dialog is enabled for the whole request.
            FTMSecurity.EnableLoginDialog();  
            RestResponse restResponse = GetResponse();
            if (restResponse == null)
            {
                return null;
            }

            return restResponse.Content;
        }
    }
}
