using System;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchService
{
    /// <summary>
    /// Synchronous Fenbera calls. The timeout comes from the ISupportsTimeout base, not from a
    /// parameter.
    /// </summary>
    public interface IFenberaSearchService : ISupportsTimeout
    {
	   CategoryNamesResponse GetAllCategoriesResponse();

	   SearchFormMetadataResponse GetSearchFormMetadataResponse(CategorySearchFormMetadataRequest request);

	   /// <summary>
	   /// Returns the same four-part tuple that the proxy FetchRecord hands to its callback, as
	   /// documented there.
	   /// </summary>
	   Tuple<string, GetPersonResponse, RecordType, string> FetchRecord(string moniker);

	   string GetHitCountResponse(string queryTerms);

	   string GeCollectionProviderResponse(string request);

	   string GetSearchRecordResponse(API3DocumentsRequest request);
	}
}
