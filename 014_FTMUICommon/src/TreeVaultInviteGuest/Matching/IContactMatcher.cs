using System.Collections.Generic;
using System.Threading;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Finds the tree's people a guest (contact) is.
    /// </summary>
    public interface IContactMatcher
    {
        /// <summary>
        /// Looks among the candidates for the contact; the result is left in Matches.
        /// </summary>
        void FindMatches(IDataService dataService, IList<PersonID> candidates, IContactWithGender contact, IMatchProgress progress, CancellationToken ct);

        /// <summary>
        /// The people of the last search, the best first, each with its score (higher: surer);
        /// empty when none matched.
        /// </summary>
        IDictionary<PersonID, int> Matches { get; }
    }
}
