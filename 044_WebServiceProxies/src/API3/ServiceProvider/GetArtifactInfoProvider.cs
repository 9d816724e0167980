/*
 * Fetches media details for a list of media ids in one member tree. The ids go to the getmedia
 * endpoint in batches of up to 50, and every returned media item is gathered into one list. Each
 * batch gets its own request and BaseServiceProvider. A failed batch adds nothing and the loop
 * moves on, so the result can be partial, and it is empty when the id list is empty or every batch
 * fails.
 */
using System;
using System.Collections.Generic;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Newtonsoft.Json.Linq;
using WebServiceProxies.API3.Exception;

using static FTM.Shared.Utils;

namespace WebServiceProxies.API3.ServiceProvider
{
    public static class GetArtifactInfoProvider
    {
        public static IEnumerable<Media> GetMediasInfo(List<string> mediaIdsToDownloadInfo, Gid treeId)
        {
            List<Media> medias = new List<Media>();

            // The tree id is converted once and reused in every batch request.
            MemberTreeGid treeGid = GidHelper.GenerateMemberTreeGID(treeId);
            GetMediaResponse getMediaResponse = null;

            const int packCount = 50;
            for (int i = 0; i < mediaIdsToDownloadInfo.Count; i += packCount)
            {
                if (mediaIdsToDownloadInfo.Count - i <= 0)
                {
                    break;
                }

                API3PostRequest restRequest = new API3PostRequest("/btas/person/getmedia");
                // The count is 50 or whatever is left: with 120 ids the batches start at 0, 50 and
                // 100 and hold 50, 50 and 20 ids.
                List<string> itemsForSend = mediaIdsToDownloadInfo.GetRange(i, i + packCount > mediaIdsToDownloadInfo.Count ? mediaIdsToDownloadInfo.Count - i : packCount);

                GetMediaRequest requestData = new GetMediaRequest(treeGid, itemsForSend);

                bool needReload = false;
                BaseServiceProvider<GetMediaRequest, GetMediaResponse> provider =
                        new BaseServiceProvider<GetMediaRequest, GetMediaResponse>(restRequest, requestData);
                try
                {
                    getMediaResponse = provider.SendRequest();
                }
                catch (API3ResponseException<GetMediaRequest, GetMediaResponse> apiEx)
                {
                    // An API error can still carry a response body, and any media in it are kept
                    // below just as for a success.
                    getMediaResponse = apiEx.Response;

                    needReload = true;

                    if (getMediaResponse != null &&
                        (getMediaResponse.ErrorCode == (int)ErrorCodes.ServiceException ||
                         getMediaResponse.ErrorCode == (int)ErrorCodes.ObjectNotFound))
                    {
                        if ((getMediaResponse.Errors?.Values.Count ?? 0) > 0)
                        {
                            needReload = false;
                            foreach (var error in getMediaResponse.Errors.Values)
                            {
                                if (error?.Code != (int)ErrorCodes.ObjectNotFound)
                                {
                                    needReload = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Any other failure drops only this batch; the exception is not rethrown and
                    // later batches are still sent.
                    getMediaResponse = null;
                }


                if (getMediaResponse?.Container?.Media?.Count > 0)
                {
                    medias.AddRange(getMediaResponse.Container.Media);
                }
            }

            return medias;
        }
    }
}
