/*
 * Callback versions of the synchronous FamilySearch calls: each takes a timeout and a callback
 * typed on IFamilySearchSearchService with an object result and returns void, so any result must
 * come back through the callback.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService
{
	 public interface IFamilySearchSearchServiceProxy : IDisposable
    {
	   void GetSearchPersonResponse(int timeout, string searchRequestData, CommandWithCallback<IFamilySearchSearchService, object>.CallbackType callback, bool useRelogin);
	   void GetMatchPersonResponse(int timeout, string searchRequestData, CommandWithCallback<IFamilySearchSearchService, object>.CallbackType callback);
	   void GetPersonResponse(int timeout, string searchRequestData, CommandWithCallback<IFamilySearchSearchService, object>.CallbackType callback, bool useRelogin);
	 }
}
