/*
 * Extends the detailed-command provider with three members: a check of a command's description
 * against a format string, a detailed report shown on screen, and an awaitable, cancellable fetch
 * of the micro-command ids.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared.Commands
{
    public interface IDetailedMicroCommandInfoProvider2 : IDetailedMicroCommandInfoProvider
    {
        bool IsDetailedCommandDescriptionEqualTo(long microCommandId, string nodeFormatStringToCompare);

        void ShowDetailedReportForMacroCommand(long microCommandId);

        Task<IList<long>> GetDetailedMicroCommandIdentifiersAsync(long macroCommandId, CancellationToken ct);
    }
}
