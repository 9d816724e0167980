using Microsoft.Practices.SmartClient.Library.Commands;
using System;

namespace FTM.Sync.Media
{
    /// <summary>
    /// Interface for command queue.
    /// </summary>
    public interface ICommandQueue
    {
        /// <summary>
        /// Gets the number of commands queued.
        /// </summary>
        /// <value>The count.</value>
        int Count { get; }
        /// <summary>
        /// Gets the next command.
        /// </summary>
        /// <returns></returns>
        ICommand GetNextCommand();
        /// <summary>
        /// Called when [command failed].
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <param name="ex">The exception.</param>
        void OnCommandFailed(ICommand cmd, Exception ex);
    }
}
