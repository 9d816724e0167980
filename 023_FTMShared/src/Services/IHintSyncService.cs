/*
 * Pushes or pulls hints for a set of people through one chosen provider. It is marked Obsolete, so
 * any code that references it gets a build warning.
 */
using System;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Services
{
    [Obsolete("Not used and not implemented.")]
    public interface IHintSyncService
    {
        void PushHints(HintProvider provider, IEnumerable<IPerson> people);
        void PullHints(HintProvider provider, IEnumerable<IPerson> people);
    }
}
