/*
 * Forwards each search request string to a matching provider and returns the provider's
 * SendRequest result unchanged; match requests pass false where the other two calls pass the
 * caller's relogin flag.
 */
using WebServiceProxies.FamilySearch.ServiceProvider;

namespace WebServiceProxies.SearchService
{
  public class FamilySearchServiceApi3 : IFamilySearchSearchService, Microsoft.Practices.SmartClient.Library.Commands.ISupportsTimeout
  {
    public int Timeout { get; set; }

    public object GetSearchPersonResponse(string requestData, bool useRelogin)
    {
      // The first SendRequest argument is null in all three calls; only the relogin flag differs
      // between them.
      return new SearchPersonProvider(requestData).SendRequest(null, useRelogin);
    }

    public object GetMatchPersonResponse(string requestData)
    {
      return new MatchPersonProvider(requestData).SendRequest(null, false);
    }

    public object GetPersonResponse(string requestData, bool useRelogin)
    {
      return new PersonProvider(requestData).SendRequest(null, useRelogin);
    }
  }
}
