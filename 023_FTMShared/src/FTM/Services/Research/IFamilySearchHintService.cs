/*
 * Declares a hint lookup for a person and an asynchronous hint fetch reported through a callback.
 */
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.Services.Research
{
    public interface IFamilySearchHintService : IDisposable
    {
        bool? HasHints(IPerson person);
        void GetHint(IPerson person, bool includeTrees, Action<bool, Hint> callback);
    }
}
