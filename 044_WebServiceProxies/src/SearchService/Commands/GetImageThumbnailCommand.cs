/*
 * Thumbnail counterpart of GetImageCommand: it stores the same media and collection ids, sends
 * them to FetchImageThumbnail, and the returned Uri is the command's result.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetImageThumbnailCommand : CommandWithCallback<ISearchService, Uri>
    {
        // Public Methods (1)

        public GetImageThumbnailCommand(ISearchService service, int timeout, string mediaId, string collectionId, CallbackType callback)
            : base(service, timeout, callback)
        {
            _mediaId = mediaId;
            _collectionId = collectionId;
        }

        // Protected Methods (1)

        protected override Uri DoCallService()
        {
            // The arguments keep the constructor's order: media id first, then collection id.
            return Service.FetchImageThumbnail(_mediaId, _collectionId);
        }

        // Data Members (2)

        private string _mediaId;
        private string _collectionId;
    }
}
