using System;
using System.Collections.Generic;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchService
{
	 /// <summary>
	 /// Proxy for the async Fenbera search service.
	 /// </summary>
	 public interface IFenberaSearchServiceProxy : IDisposable
    {
	   /// <summary>
	   /// The callback is typed on IFenberaSearchService, while every other method in this proxy
	   /// types it on ISearchService.
	   /// </summary>
	   void GetSearchRecordResponse(int timeout, API3DocumentsRequest request, CommandWithCallback<IFenberaSearchService, string>.CallbackType callback);
	   /// <summary>
	   /// Takes a list of IDs rather than a single request. The callback receives one string for
	   /// the whole list, not one per ID.
	   /// </summary>
	   void GetSearchRecordsResponse(int timeout, IList<string> gidList, CommandWithCallback<ISearchService, string>.CallbackType callback);

	   /// <summary>
	   /// Fetch all data categories from the data store
	   /// </summary>
	   /// <param name="timeout" type="Int32">
	   /// <para>
	   /// The duration in seconds to wait for a timeout - see SearchService.Timeout.Seconds
	   /// </para>
	   /// </param>
	   /// <param name="callback" type="System.Action">
	   /// <para>
	   /// A string representation of each data category object
	   /// </para>
	   /// </param>
	   void GetAllCategories(int timeout, CommandWithCallback<ISearchService, CategoryNamesResponse>.CallbackType callback);

	   /// <summary>
	   /// Fetch the search form metadata for a given category
	   /// </summary>
	   /// <param name="timeout" type="Int32">
	   /// <para>
	   /// The duration in seconds to wait for a timeout - see SearchService.Timeout.Seconds
	   /// </para>
	   /// </param>
	   /// <param name="request" type="string">
	   /// <para>
	   /// A JSON string representation of the CategorySearchFormMetadataRequest
	   /// </para>
	   /// </param>
	   /// <param name="callback" type="System.Action">
	   /// <para>
	   /// A string representation of the result
	   /// </para>
	   /// </param>
	   void GetSearchFormMetadataResponse(int timeout, CategorySearchFormMetadataRequest request, CommandWithCallback<ISearchService, SearchFormMetadataResponse>.CallbackType callback);

	   /// <summary>
	   /// Fetch a specified record
	   /// </summary>
	   /// <param name="timeout" type="Int32">
	   /// <para>
	   /// The duration in seconds to wait for a timeout - see SearchService.Timeout.Seconds
	   /// </para>
	   /// </param>
	   /// <param name="moniker" type="string">
	   /// <para>
	   /// The moniker of the record to fetch
	   /// </para>
	   /// </param>
	   /// <param name="callback" type="System.Action">
	   /// <para>
	   /// The JSON response encapsulated in a tuple:
	   /// 
	   /// Item1 - remote service ID (or source of the original data as distinct from which services might be gathering record detail data)
	   /// Item2 - JSON response wrapped in a GetPersonResponse object
	   /// Item3 - Record type of the returned record
	   /// Item4 - identifier of the JSON data in the JSON store
	   /// </para>
	   /// </param>
	   void FetchRecord(int timeout, string moniker, CommandWithCallback<ISearchService, Tuple<string, GetPersonResponse, RecordType, string>>.CallbackType callback);

	   /// <summary>
	   /// The timeout is in seconds, as for the documented methods above. The hit count arrives as
	   /// a string, not a number, so the caller must convert it.
	   /// </summary>
	   void GetHitCountResponse(int timeout, string queryTerms, CommandWithCallback<ISearchService, string>.CallbackType callback);
        /// <summary>
        /// The callback is typed on ISearchService, and both the request and the result are plain
        /// strings.
        /// </summary>
        void GetCollectionProvider(int timeout, string request, CommandWithCallback<ISearchService, string>.CallbackType callback);
	 }
}
