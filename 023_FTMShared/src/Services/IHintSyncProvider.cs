/*
 * Pulls or pushes hints for a set of PersonType values and reports back through a callback that
 * takes two bools. It is marked Obsolete, so any code that references it gets a build warning.
 */
using System;
using System.Collections.Generic;

using FTM.Services;

namespace FTM.Shared.Services
{
    [Obsolete("Not used and not implemented.")]
    public interface IHintSyncProvider
    {
        void PullHints(IEnumerable<PersonType> people, Action<bool, bool> callback);
        void PushHints(IEnumerable<PersonType> people, Action<bool, bool> callback);
    }
    
}
