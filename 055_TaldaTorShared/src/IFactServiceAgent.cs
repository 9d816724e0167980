/*
 * Contract for supplying historical facts and event categories as enumerable sequences.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public interface IFactServiceAgent
    {
        IEnumerable<IFact> GetHistoricalFacts();
        IEnumerable<EventCategory> GetCategories();
    }
}
