/*
 * Declares the named web locations of the application and a service that turns a location, with a
 * data buffer, into endpoints. Each lookup comes in two forms: a callback form, whose bool reports
 * success, and a form that returns the result directly. RefreshEndpoint takes an endpoint already
 * obtained for a location and produces a replacement.
 */
using System;

namespace FTM.Services
{
    public enum Location
    {
        FENBERA,
        GENEALOGY,
        ROOTSWEB,
        TALDATOR,
        HINTS,
        VEILED,
        REGISTER,
        NOTREGISTERED,
        PATCHINFO,
        PLACETERMS,
        PLACEPRIVACY,
        APRESSEXISTING,
        APRESSINFO,
        CHART,
        FTM,
        TGN,
        MAP,
        LOGOUT,
        ACTIVATESUB,
        ONLINEHELP,
        FENBERASEARCH,
        GETSTARTED,
        SOURCERECORD,
        FENBERAPRIVACY,
        UPGRADEFTM,
        MORESTARTERINFO,
        DASHBOARD,
        IGNOREDRECORDS,
        ONLINETREES,
        IMAGE,
        IMAGE_MISSING,
        IMAGE_SYNC,
        IMAGE_MERGE,
        SYNCTREES,
        SYNCINIT,
        SYNCABOUT,
        TREESHARE,
        SYNCPRIVACY,
        TREEPRIVACY,
        SYNCTERMS,
        SYNCMEDIAINFO,
        MoreLink,
        // The Publish workspace's web links: the publishing centre, the store's collection, the
        // press start page.
        PublishingCenter,
        StoreCollection,
        APressInit
    }

	public interface ILocatorService
	{
        /// <summary>
        /// GetEndpoints yields several endpoints for one location, while GetEndpoint yields a
        /// single one.
        /// </summary>
        void GetEndpoints(Location location, byte[] data, Action<bool, Endpoint[]> callback);

        void GetEndpoint(Location location, byte[] data, Action<bool, Endpoint> callback);

        Endpoint GetEndpoint(Location location, byte[] data);

        void RefreshEndpoint(Location location, Endpoint endpoint, Action<bool, Endpoint> callback);

        Endpoint RefreshEndpoint(Location location, Endpoint endpoint);
	}
}
