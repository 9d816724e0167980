using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.UI.Common.Services;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using MessageBoxService = FTM.Shared.Services.MessageBoxService;

namespace FTM.UI.Common.TreeVault
{
    /// <summary>
    /// How fresh the subscription state must be before it is answered.
    /// </summary>
    public enum LastCheckExpirationPolicy
    {
        /// <summary>The last answer, once one is known.</summary>
        UseCached,
        /// <summary>The last answer while it is younger than a day.</summary>
        Update,
        /// <summary>Always asks the account service again.</summary>
        ForceUpdate
    }

    /// <summary>
    /// Whether the signed-in account's cloud subscription has ended, as the account service says.
    /// With no account signed in there is no subscription: it answers as expired.
    /// </summary>
    public class ExpirationHandler
    {
        private readonly WorkItem _workItem;
        private readonly TimeSpan _updatePeriod = TimeSpan.FromDays(1);
        private DateTime? _lastCheck;

        public ExpirationHandler(WorkItem workItem)
        {
            _workItem = workItem;
        }

        /// <summary>
        /// The last answer; true until an account's subscription is known to be in force.
        /// </summary>
        public bool IsExpired { get; private set; } = true;

        private bool IsAboutToExpire { get; set; }

        private ICloudSyncService CloudSyncService => _workItem.Services.Get<ICloudSyncService>();

        /// <summary>
        /// Asks the account service again. A null answer of the service counts as not expired.
        /// </summary>
        public async Task UpdateIsExpired(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var profile = CloudSyncService?.GetUserProfileService();
            if (profile == null)
            {
                IsExpired = true;
                IsAboutToExpire = false;
            }
            else
            {
                await profile.UpdateIsExpired();
                cancellationToken.ThrowIfCancellationRequested();
                IsExpired = profile.IsExpired == true;
                IsAboutToExpire = profile.IsAboutToExpire == true;
            }
            _lastCheck = DateTime.Now;
        }

        /// <summary>
        /// Answers whether the subscription has ended, asking the account service as the policy
        /// says (always when the user signed in himself). A failed lookup answers null, or throws
        /// with throwOnError; a cancelled one throws. showExpCard gets the account id and the
        /// state; with showExpiredMessage an ended subscription is told to the user.
        /// </summary>
        public async Task<bool?> CheckTreeVaultIsExpired(LastCheckExpirationPolicy policy, CancellationToken cancellationToken = default,
            bool showExpiredMessage = false, bool throwOnError = false, bool userAction = false,
            Func<string, bool?, bool?, bool?> showExpCard = null)
        {
            try
            {
                if (policy == LastCheckExpirationPolicy.ForceUpdate || userAction || _lastCheck == null ||
                    (policy == LastCheckExpirationPolicy.Update && DateTime.Now - _lastCheck.Value >= _updatePeriod))
                {
                    await UpdateIsExpired(cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(ex.Message);
                if (throwOnError)
                    throw;
                return null;
            }

            showExpCard?.Invoke(CloudSyncService?.Id, IsExpired, IsAboutToExpire);

            if (IsExpired && showExpiredMessage)
            {
                var close = MessageBoxPredefinedButtonInfoFactory.CreateClose();
                _workItem.Services.Get<IFTMMessageBoxService>()?.CreateStandardDialog(GlobalStrings.TreeVaultCloudServices,
                    GlobalStrings.SubscriptionExpiredHeader, GlobalStrings.SubscriptionExpiredText, MessageBoxService.Image.TreeVaultAlert,
                    new[] { close }, close, Process.GetCurrentProcess().MainWindowHandle).ShowDialog();
            }

            return IsExpired;
        }
    }
}
