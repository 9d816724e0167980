/*
 * Declares record search, category and form-metadata lookups, hit counts and collection providers.
 * Every method reports through a callback whose bool flags success, with results as raw strings or
 * typed response objects.
 */
using TaldaTor.Shared.Data;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Generic;

namespace FTM.Services.Research
{
    public interface IFenberaSearchService : IDisposable
    {
        void GetSearchRecord(API3DocumentsRequest request, Action<bool, string> callback);
        void GetSearchRecords(IList<string> gidList, Action<bool, string> callback);
        void GetAllCategories(Action<bool, CategoryNamesResponse> callback);
        void GetSearchFormMetadataResponse(CategorySearchFormMetadataRequest request, Action<bool, SearchFormMetadataResponse> callback);
        /// <summary>
        /// The callback tuple bundles two strings, a person response and a record for the given
        /// moniker.
        /// </summary>
        void FetchRecord(string moniker, Action<bool, Tuple<string, GetPersonResponse, Record, string>> callback);
        void GetHitCountResponse(string queryTerms, Action<bool, string> callback);
        void GetCollectionProvider(string query, Action<bool, string> callback);
    }
}
