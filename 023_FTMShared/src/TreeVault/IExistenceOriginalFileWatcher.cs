/*
 * Watches whether a tree's original file exists, and exposes its status, sync ids, version, path
 * and document info. Events fire when the status or the first-connect state changes, when the tree
 * on the server changes, and after a check completes. Checks can be suspended and resumed, and
 * CheckExistenceImmediately returns a task for an on-demand check.
 */
using System;
using System.Threading.Tasks;

namespace FTM.Shared.TreeVault {
    public interface IExistenceOriginalFileWatcher {

        OriginalFileStatus OriginalFileStatus { get; }
        event EventHandler<OriginalFileStatus> OriginalFileStatusChanged;

        bool IsFirstConnectingInProcess { get; }
        bool IsCheckInProgress { get; }
        event EventHandler<bool> IsFirstConnectingInProcessChanged;

        string OriginalFileSyncId { get; }
        string AccountFileSyncId { get; }
        string OriginalFileVersion { get; }
        string OriginalFilePath { get; }
        Task CheckExistenceImmediately();
        /// <summary>
        /// waitUntilStopped chooses whether the call waits for the watcher to stop.
        /// </summary>
        void Suspend(bool waitUntilStopped);
        void Resume();
        bool IsSupended { get; }
        /// <summary>
        /// The event argument is a named tuple holding the tree id and the current file version.
        /// </summary>
        event EventHandler<(string treeAtId, string currentFileVersion)> TreeOnServerIsChanged;
        DocumentInfo? DocumentInfo { get; }
        OriginalFileStatus RealOriginalFileStatus { get; }
        event EventHandler StateChecked;
    }
}
