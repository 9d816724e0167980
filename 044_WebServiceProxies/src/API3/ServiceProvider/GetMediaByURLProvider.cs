/*
 * Requests media by a URL and passes the raw HTTP response and its stream to an action supplied by
 * the caller. Reading and saving the data are left to that action, rather than written to a file
 * as GetImageProvider.FetchMedia does.
 */
using System;
using System.IO;
using System.Net;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;
using FTM.Shared;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// A service provider for downloading media by its url
    /// </summary>
    public class GetMediaByURLProvider : RestServiceProvider
    {
        string _url;

        public GetMediaByURLProvider(string url) : base("Fenbera")
        {
            this._url = url;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new API3GetMediaByURLRequest(_url);
            restData = new BaseRestData();
        }

        public void FetchMediaWithAction(Action<HttpWebResponse, Stream> action)
        {
             ProcessResponseStream(action);
        }
    }
}
