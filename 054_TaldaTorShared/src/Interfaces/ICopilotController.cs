using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The copilot service the diagnostic page asks whether a tree is open and for the cloud
    /// statistics of the signed-in user.
    /// </summary>
    public interface ICopilotController
    {
        /// <summary>
        /// Null when the copilot log is not running.
        /// </summary>
        bool? IsTreeOpened { get; }

        Task<IReadOnlyDictionary<string, bool?>> GetTVStatisticsAsync(CancellationToken ct);
    }

    /// <summary>
    /// Answers from the copilot log for the diagnostic page: places are instrumentation names
    /// ("TVSync.LoggedIn"); filterByCurrentDocument keeps to the open tree's events.
    /// </summary>
    public interface IDiagnosticSource
    {
        /// <summary>
        /// Null when there is no log to ask.
        /// </summary>
        Task<bool?> AnyEventExists(IEnumerable<string> places, bool filterByCurrentDocument, CancellationToken ct);

        /// <summary>
        /// The place of the newest of those events, or null.
        /// </summary>
        Task<string> LastOf(IEnumerable<string> places, bool filterByCurrentDocument, CancellationToken ct);
    }
}
