/*
 * Asynchronous research calls for hints: records for a list of monikers as one response string, a
 * Match for a record and a person, and a hint status update that reports success as a bool. Two of
 * the three calls accept a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Services
{
   public interface IHintResearchProvider
   {
      Task<string> GetHintRecordsResponseAsync(IList<string> monikerList, CancellationToken cancellationToken);
      Task<Match> GetHintsMatchForRecordAsync(string recordId, IPerson personIn);
      Task<bool> UpdateHintStatusAsync(string hintId, string personGid, MatchStatus status, CancellationToken cancellationToken);
   }
}
