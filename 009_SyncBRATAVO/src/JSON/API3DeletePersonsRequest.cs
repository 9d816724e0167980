/*
 * Describes the delete-persons call. The inherited DeletePersonsRequest data forms the body. The
 * JsonIgnore members give the POST method, headers, timeout and address to whatever sends
 * IRestRequest objects, and they are not serialized themselves.
 */
namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    public class API3DeletePersonsRequest : DeletePersonsRequest, IRestRequest
    {
        public API3DeletePersonsRequest() : base(null)
        {
            // The base constructor is handed null, and the list is created here so callers can add
            // person GIDs right after construction.
            this.PersonGids = new System.Collections.Generic.List<MemberTreePersonGid>();
        }

        #region IRestRequest
        /// <summary>
        /// HTTP method (GET, POST, PUT)
        /// </summary>
        [JsonIgnore]
        public string Method
        {
            get { return "POST"; }
        }

        /// <summary>
        /// Timeout
        /// </summary>
        [JsonIgnore]
        public int Timeout
        {
            get { return 180 * 1000; }
        }

        /// <summary>
        /// The Accept request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string Accept
        {
            get { return "application/json"; }
        }

        /// <summary>
        /// The Content-Type request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string ContentType
        {
            get { return "application/json; charset=utf-8"; }
        }

        /// <summary>
        /// Specifies end point.
        /// </summary>
        [JsonIgnore]
        public string EndPoint
        {
            // Built from ATM3Settings.Fenbera_API_URL on each read, so a change to that static
            // field also applies to requests already created.
            get { return ATM3Settings.Fenbera_API_URL + "/btas/person/deletepersons"; }
        }
        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
        #endregion
    }
}
