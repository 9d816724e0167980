/*
 * Aggregates search and hint operations across providers chosen by an integer id, and exposes the
 * per-source search and hint services as properties. Most calls report a success flag and a result
 * through a callback. A few also have Task forms that return the same pair as a tuple.
 */
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FTM.Services.Research
{
    public interface ISearchService : IDisposable
    {
        void GetProviders(Action<bool, SearchProvider[]> callback);
        Task<Tuple<bool, SearchProvider[]>> GetProvidersAsync();
        /// <summary>
        /// Unlike the provider list, a single provider is returned directly rather than through a
        /// callback.
        /// </summary>
        SearchProvider GetProvider(int providerId);
        void GetTemplate(int providerId, SearchCriteria criteria, Action<bool, SearchTemplate> callback);
        void GetQueryTermsResponse(string jsonQueryTerms, Action<bool, string> callback);
        void GetCategoryInfoResponse(string jsonRequest, Action<bool, object> callback);

        void FlushHints();
        void FetchImage(string imageId, string collectionId, Action<bool, Uri> callback);
        void FetchImageThumbnail(string imageId, string collectionId, Action<bool, Uri> callback);
        IFamilySearchSearchService FamilySearchService { get; }
        IFamilySearchHintService FamilySearchHintService { get; }
        IFenberaSearchService FenberaSearchService { get; }
        IFenberaHintService FenberaHintService { get; }

        /// <summary>
        /// Returns a nullable bool, so null is a third answer beside true and false. The provider
        /// id is 1 when omitted.
        /// </summary>
        bool? HasHints(IPerson person, int providerId = 1);
        void GetHint(int providerId, IPerson person, bool includeTrees, Action<bool, Hint> callback);
        Task<Tuple<bool, Hint>> GetHintAsync(int providerId, IPerson person, bool includeTrees);

        /// <summary>
        /// Push and pull both work on a whole batch of people for one provider id.
        /// </summary>
        void PushHints(int providerId, IEnumerable<IPerson> people);
        void PullHints(int providerId, IEnumerable<IPerson> people);

        void GetDenyUrls(Action<bool, string[]> callback);
    }
}
