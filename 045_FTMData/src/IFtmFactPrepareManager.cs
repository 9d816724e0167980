using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.Data
{
    /// <summary>
    /// Interface for managing ftm fact prepare.
    /// </summary>
    public interface IFtmFactPrepareManager
    {
        /// <summary>
        /// Prepares the people fact box.
        /// </summary>
        /// <param name="peopleLookup">The people lookup.</param>
        /// <param name="factTypeIds">The fact type ids.</param>
        /// <param name="onlyPreferred">if set to <c>true</c> [only preferred].</param>
        /// <param name="addFactsToCache">if set to <c>true</c> [add facts to cache].</param>
        /// <param name="boxScope">The box scope.</param>
        void PreparePeopleFactBox(IDictionary<int, IPerson> peopleLookup, IList<int> factTypeIds, bool onlyPreferred, bool addFactsToCache, Action<IPeoplePreparedFactsBox> boxScope);

        /// <summary>
        /// Prepares the relationships fact box.
        /// </summary>
        /// <param name="relationshipsIds">The relationships ids.</param>
        /// <param name="factTypeIds">The fact type ids.</param>
        /// <param name="onlyPreferred">if set to <c>true</c> [only preferred].</param>
        /// <param name="addFactsToCache">if set to <c>true</c> [add facts to cache].</param>
        /// <param name="boxScope">The box scope.</param>
        void PrepareRelationshipsFactBox(IList<int> relationshipsIds, IList<int> factTypeIds, bool onlyPreferred, bool addFactsToCache, Action<IRelationShipsPreparedFactsBox> boxScope);
    }
}
