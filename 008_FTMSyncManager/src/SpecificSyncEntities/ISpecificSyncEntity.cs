namespace FTM.Sync.Manager.SpecificSyncEntities
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the <see cref="ISpecificSyncEntity" />
    /// </summary>
    public interface ISpecificSyncEntity
    {
        #region Events

        /// <summary>
        /// Defines the ExecutionDone
        /// </summary>
        event EventHandler<bool> ExecutionDone;

        /// <summary>
        /// Raised as work advances; the tuple carries the current count, the total count and a
        /// message, in that order, so handlers must read Item1 as current and Item2 as total.
        /// </summary>
        event EventHandler<Tuple<int, int, string>> ExecutionProgress;

        #endregion Events

        #region Methods

        /// <summary>
        /// The Execute
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task"/></returns>
        Task<bool> ExecuteAsync(CancellationToken cancellationToken);

        #endregion Methods
    }
}
