/*
 * Describes a command history entry whose micro-command identifiers are loaded on request and can
 * be cancelled. Each identifier's info can then be loaded, or a report printed.
 */
using TaldaTor.Shared;

namespace FTM.Shared {
    public interface IDetailedMicroCommandEntry
    {
        bool HasAtLeastTwoMicroCommands { get; }

        void StartLoadingDetailedMicroCommandIdentifiers();

        void CancelLoadingDetailedMicroCommandIdentifiers();

        System.Collections.Generic.IList<long> DetailedMicroCommandIdentifiers { get; }

        Commands.CommandInfo LoadDetailedMicroCommandInfo(long microCommandId);

        void PrintDetailedMicroCommandReport();
    }
}
