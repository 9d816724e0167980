/*
 * Holds upload progress and busy state for the upload dialog and runs operations under its own
 * cancellation source, which is cancelled when the token given to the constructor is. DoExchange
 * catches any failure, runs an optional async cleanup and reports the exception to the user
 * instead of rethrowing it. Closing the window is always cancelled and turned into a call to the
 * supplied close action.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data.DB.SQLite;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.ViewModels;
using Sync.JALTALOR.Utils;
using Sync.JALTALOR;
using Sync.SMK;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    public class UploadTreeViewModel: ViewModelBase
    {
        private readonly ISQLiteStorageProviderNext _storageProvider;
        private readonly ICloudSyncService _cloudSyncService;
        private readonly CancellationTokenSource _lastOpCancelTokenSrc;

        private Action CloseAction { get; set; }

        public UploadTreeViewModel(ISQLiteStorageProviderNext storageProvider,
            ICloudSyncService cloudSyncService,
            CancellationToken cancelToken,
            Action closeAction)
        {
            _storageProvider = storageProvider;
            _cloudSyncService = cloudSyncService;

            CloseAction = closeAction;

            _lastOpCancelTokenSrc = new CancellationTokenSource();
            // Linking the caller's token to a private source lets every operation use one token
            // that follows outside cancellation.
            cancelToken.Register(() => { _lastOpCancelTokenSrc.Cancel(); });
        }

        /// <summary>
        /// Each value is assigned only when it differs, so repeated progress reports with the same
        /// numbers change nothing. Progress runs from MinProgressValue, which is 0, up to maxValue.
        /// </summary>
        public void ChangeProgress(int value, int maxValue)
        {
            if (MaxProgressValue != maxValue)
            {
                MaxProgressValue = maxValue;
            }
            if (CurrentProgressValue != value)
            {
                CurrentProgressValue = value;
            }

        }

        private async Task DoExchange(Func<CancellationToken, Task> act, Func<Task> onException = null)
        {
            try
            {
                await act(_lastOpCancelTokenSrc.Token);
            }
            catch (Exception e)
            {
                if(onException != null) 
                    await onException();
                // onException runs before the report, so cleanup finishes before the user sees the
                // message.
                ExceptionToUserMessageAdapter.Process(e);
            }
        }

        /// <summary>
        /// Runs act synchronously on the calling thread; only onException is awaited.
        /// </summary>
        private async Task DoExchange(Action<CancellationToken> act, Func<Task> onException = null)
        {
            try
            {
                act(_lastOpCancelTokenSrc.Token);
            }
            catch (Exception e)
            {
                if (onException != null)
                    await onException();
                ExceptionToUserMessageAdapter.Process(e);
            }
        }

        #region Props
        public bool IsBusy
        {
            get => Get<bool>();
            set => Set(value);
        }
        #endregion

        #region Commands

        public System.Windows.Input.ICommand ClosingCommand => Get<RelayCommand<CancelEventArgs>>() ??
                                                               CreateCommand<CancelEventArgs>(OnClosing);

        private void OnClosing(CancelEventArgs param)
        {
            // Cancel is set first so the window stays open whatever CloseAction does, and any
            // exception from CloseAction is swallowed.
            param.Cancel = true;
            try
            {
                CloseAction?.Invoke();
            }
            catch (Exception)
            {

               
            }
        }

        #endregion

        public int MinProgressValue => 0;

        public int MaxProgressValue
        {
            get => Get<int>();
            set => Set(value);
        }

        public int CurrentProgressValue
        {
            get => Get<int>();
            set => Set(value);
        }
    }
}
