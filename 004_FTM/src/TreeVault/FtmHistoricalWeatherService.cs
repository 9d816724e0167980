using System;
using System.Diagnostics;
using System.Threading.Tasks;
using FTM.Connectivity;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVault;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.HistoricalWeather;
using SMK = Sync.SMK;

namespace FTM.TreeVault
{
    /// <summary>
    /// The historical weather of the cloud account: available to a signed-in account whose
    /// subscription is in force, while online. showWindow opens the weather of a fact.
    /// </summary>
    internal class FtmHistoricalWeatherService : IHistoricalWeatherManager
    {
        private readonly SMK.ICloudSyncService _cloudSyncService;
        private readonly IFTMMessageBoxService _messageBoxService;
        private readonly Action<IFact> _showWindow;
        private readonly ExpirationHandler _expirationHandler;
        private IConnectionManager _connectionManager;

        public FtmHistoricalWeatherService(SMK.ICloudSyncService cloudSyncService, IConnectionManager connectionManager,
            IFTMMessageBoxService messageBoxService, Action<IFact> showWindow, ExpirationHandler expirationHandler)
        {
            _cloudSyncService = cloudSyncService;
            _connectionManager = connectionManager;
            _messageBoxService = messageBoxService;
            _showWindow = showWindow;
            _expirationHandler = expirationHandler;
        }

        private bool IsOnline => _connectionManager?.ConnectionState == ConnectionState.Online;

        public bool IsEnabled => IsOnline && _cloudSyncService.IsLoggedIn && !_expirationHandler.IsExpired;

        /// <summary>
        /// Offline the user is told so; an ended subscription is told by the expiry check.
        /// </summary>
        public async Task<bool> TryEnable()
        {
            if (!IsOnline)
            {
                var closeButton = MessageBoxPredefinedButtonInfoFactory.CreateClose();
                _messageBoxService?.CreateStandardDialog(GlobalStrings.HistoricalWeather, GlobalStrings.NoInternetConnection, null,
                    MessageBoxService.Image.Warning, new[] { closeButton }, closeButton, Process.GetCurrentProcess().MainWindowHandle).ShowDialog();
                return false;
            }

            if (_cloudSyncService.IsLoggedIn)
            {
                await _expirationHandler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.UseCached, default, true);
            }
            return IsEnabled;
        }

        public void SetConnectionManager(object connectionManager)
        {
            _connectionManager = connectionManager as IConnectionManager;
        }
    }
}
