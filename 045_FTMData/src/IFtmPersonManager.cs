using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    /// <summary>
    /// Interface for ftm person.
    /// </summary>
    public interface IFtmPersonManager : IFtmSortedPersonProvider
    {
        /// <summary>
        /// Gets the linked persons.
        /// </summary>
        /// <param name="citation">The citation.</param>
        /// <returns></returns>
        IList<IPerson> GetLinkedPersons(ICitation citation);
    }
}
