/*
 * Declares three callback-based requests that each take request data as a string and report a
 * success flag plus an untyped result object.
 */
using System;

namespace FTM.Services.Research
{
    public interface IFamilySearchSearchService : IDisposable
    {
        void GetSearchPersonResponse(string searchReqestData, Action<bool, object> callback);
        void GetMatchPersonResponse(string searchReqestData, Action<bool, object> callback);
        void GetPersonResponse(string searchReqestData, Action<bool, object> callback);
    }
}
