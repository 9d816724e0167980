/*
 * Queues FamilySearch search requests. Each method wraps its arguments, together with the shared
 * FamilySearchServiceApi3 instance, in a command and adds it to the inherited Queue. The method
 * returns before the work runs, and the outcome reaches the caller through its callback rather
 * than a return value.
 */
using System.Collections.Generic;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using WebServiceProxies.SearchService.Commands.FamilySearch;

namespace WebServiceProxies.SearchService
{
    public class FamilySearchSearchServiceProxy : ServiceProxy<IFamilySearchSearchService>, IFamilySearchSearchServiceProxy
    {
        #region Constructors

        /// <summary>
        /// Each proxy instance builds its own FamilySearchServiceApi3, and all three request
        /// methods share it.
        /// </summary>
        public FamilySearchSearchServiceProxy()
            : base(new FamilySearchServiceApi3())
        {
        }

        #endregion Constructors

        /// <summary>
        /// useRelogin is passed through to the command as given; GetMatchPersonResponse takes no
        /// such flag.
        /// </summary>
        public void GetSearchPersonResponse(int timeout, string searchRequestData, CommandWithCallback<IFamilySearchSearchService, object>.CallbackType callback, bool useRelogin)
        {
            Queue.Add(new GetSearchPersonResponseCommand(Service, timeout, searchRequestData, callback, useRelogin));
        }

        public void GetMatchPersonResponse(int timeout, string searchRequestData, CommandWithCallback<IFamilySearchSearchService, object>.CallbackType callback)
        {
            Queue.Add(new GetMatchPersonResponseCommand(Service, timeout, searchRequestData, callback));
        }

        public void GetPersonResponse(int timeout, string searchRequestData, CommandWithCallback<IFamilySearchSearchService, object>.CallbackType callback, bool useRelogin)
        {
            Queue.Add(new GetPersonResponseCommand(Service, timeout, searchRequestData, callback, useRelogin));
        }


    }
}
