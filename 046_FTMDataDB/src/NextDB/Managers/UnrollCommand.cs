using System;

using FTM.Shared.Commands;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Undoes the last macros of the command manager, one by one, as the change log's unroll.
    /// </summary>
    public sealed class UnrollCommand : IDisposable
    {
        private CommandManager _manager;
        private readonly int _count;
        private readonly IProgress<double> _progress;
        private readonly bool _sendNotifications;

        public UnrollCommand(CommandManager manager, int count, IProgress<double> progress, bool sendNotifications)
        {
            _manager = manager;
            _count = count;
            _progress = progress;
            _sendNotifications = sendNotifications;
        }

        public void Execute()
        {
            if (_manager == null)
                return;
            bool kept = _manager.DoNoSendNotification;
            _manager.DoNoSendNotification = !_sendNotifications;
            try
            {
                for (int i = 0; i < _count && _manager.CanUndo; i++)
                {
                    _manager.Undo();
                    _progress?.Report((i + 1) * 100.0 / _count);
                }
            }
            finally
            {
                _manager.DoNoSendNotification = kept;
            }
        }

        public void Dispose()
        {
            _manager = null;
        }
    }
}
