/*
 * Answers questions about the detailed micro commands under a macro command, all by long id. It
 * reports whether any exist, whether at least two exist, and the single first one's id as a
 * nullable out value. It also returns a command's info and, with cancellation, the full list of
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace FTM.Shared.Commands
{
    public interface IDetailedMicroCommandInfoProvider
    {
        bool MacroCommandHasDetailedCommands(long macroCommandId);
        bool MacroCommandHasAtLeastTwoDetailedCommands(long macroCommandId);
        bool MacroCommandHasDetailedCommands(long macroCommandId, out Nullable<long> firstSingleDetailedCommandId);

        CommandInfo GetDetailedCommandInfo(long microCommandId);

        IList<long> GetDetailedCommandIdentifiersByMacroCommandId(long macroCommandId, CancellationToken ct);
    }
}
