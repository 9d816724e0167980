/*
 * Front for all hint providers. It lists the enabled providers, raises IsEnabledChanged with the
 * provider concerned, fetches a person's hint from a chosen provider, and hands out that
 * provider's IHintProvider or IHintResearchProvider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using FTM.Services.Research;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Services {
    public interface IHintService {
        event EventHandler<HintProvider> IsEnabledChanged;
        IEnumerable<HintProvider> EnabledHintProviders { get; }
        Task<Hint> GetHintAsync(HintProvider provider, IPerson person, HintPriority hintPriority, HintRequestSource hintRequestSource, bool countOnly = false);
        IHintProvider GetHintProvider(HintProvider provider);
        IHintResearchProvider GetHintResearchProvider(HintProvider provider);
    }
}
