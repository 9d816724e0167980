/*
 * Callback command that asks the search service for an image location, given a media id and a
 * collection id, and returns the Uri it produces.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetImageCommand : CommandWithCallback<ISearchService, Uri>
    {
        // Public Methods (1)

        public GetImageCommand(ISearchService service, int timeout, string mediaId, string collectionId, CallbackType callback)
            : base(service, timeout, callback)
        {
            _mediaId = mediaId;
            _collectionId = collectionId;
        }

        // Protected Methods (1)

        protected override Uri DoCallService()
        {
            // The Uri is passed through unchanged; this command does not fetch the image data
            // itself.
            return Service.FetchImage(_mediaId, _collectionId);
        }

        // Data Members (2)

        private string _mediaId;
        private string _collectionId;
    }
}
