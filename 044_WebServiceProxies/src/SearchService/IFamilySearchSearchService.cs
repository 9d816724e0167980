/*
 * Synchronous FamilySearch calls returning untyped objects; search and person calls take a relogin
 * flag, matching does not.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService
{
    public interface IFamilySearchSearchService : ISupportsTimeout
    {
	   object GetSearchPersonResponse(string requestData, bool useRelogin);

	   object GetMatchPersonResponse(string requestData);

	   object GetPersonResponse(string requestData, bool useRelogin);
    }
}
