/*
 * Checks the account's expiration state once at construction, then once a day and again on every
 * login state change, and posts about-to-expire or trial-expired notices through the status
 * message provider. A login change stops the timer and starts it again, so the next daily check
 * counts from that moment. Every check runs fire-and-forget and swallows all of its errors.
 */
using FTM.Shared;
using System;
using System.Threading.Tasks;
using System.Timers;
using SMK = Sync.SMK;

namespace FTM.TreeVault
{
    /// <summary>
    /// Checks if account on authorized is expired or about to expire and update corresponding flags
    /// </summary>
    class SubscriptionExpirationHandler
    {
        private readonly SMK.ICloudSyncService _cloudSyncService;
        private readonly ITreeVaultStatusMessageProvider _treeVaultStatusMessageProvider;
        private readonly TimeSpan _checkInterval = TimeSpan.FromDays(1);
        private readonly Timer _timer;

        public SubscriptionExpirationHandler(SMK.ICloudSyncService cloudSyncService, ITreeVaultStatusMessageProvider treeVaultStatusMessageProvider)
        {
            _cloudSyncService = cloudSyncService;
            _cloudSyncService.LoginStateChanged += CloudSyncServiceOnLoginStateChanged;
            _treeVaultStatusMessageProvider = treeVaultStatusMessageProvider;

            // The interval in milliseconds is 1 day = 86,400,000, which is within the timer's
            // Int32 limit.
            _timer = new Timer(_checkInterval.TotalMilliseconds);
            _timer.Elapsed += TimerOnElapsed;
            StartMonitoring();
        }

        private void CloudSyncServiceOnLoginStateChanged(object sender, SMK.LoginStateChangedArgs e)
        {
            RestartMonitoring();
        }

        private async void StartMonitoring()
        {
            StartCheck();
            _timer.Start();
        }

        private async void RestartMonitoring()
        {
            // Stopping before starting resets the countdown, so the new check replaces the pending
            // daily one.
            _timer.Stop();
            StartMonitoring();
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            StartCheck();
        }

        private async void StartCheck()
        {
            // Every exception is caught here, because one escaping an async void method would be
            // rethrown where no caller can catch it.
            try { await CheckExpirationFlags(); }
            catch { }
        }

        private async Task CheckExpirationFlags()
        {
            var userProfileService = _cloudSyncService.GetUserProfileService();
            // If no profile service is available, the check does nothing.
            if (userProfileService == null)
                return;

            // This is awaited first, so the flags read below come after the update.
            await userProfileService.UpdateIsExpired();

            // An account that is about to expire gets only that notice. Otherwise only an expired
            // trial account gets the trial notice, and an expired non-trial account gets neither
            // here.
            if (userProfileService.IsAboutToExpire == true)
            {
                _treeVaultStatusMessageProvider.NotifyAboutToExpire();
            }
            else if (userProfileService.IsTrialAccount)
            {
                //If trial is expired, we shuld register expiration here too.
                if (userProfileService.IsExpired == true)
                {
                    _treeVaultStatusMessageProvider.NotifyTrialExpired();
                }
            }
        }
    }
}
