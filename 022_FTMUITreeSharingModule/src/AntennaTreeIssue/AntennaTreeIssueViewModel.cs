using System;
using FTM.Connectivity;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;

namespace FTM.UI.TreeSharingModule.AntennaTreeIssue
{
    /// <summary>
    /// The banner state of a Connect screen: what keeps the tree's cloud copy (the antenna tree)
    /// from being shared now, from sign-in and subscription to the cloud copy and the network.
    /// </summary>
    public class AntennaTreeIssueViewModel : BaseViewModelWithDispatcher, IDisposable
    {
        private readonly bool _checkIssueForGuestCount;
        private readonly bool _networkIsObligatory;

        protected WorkItem WorkItem { get; private set; }

        public AntennaTreeIssueViewModel(WorkItem workItem, bool checkIssueForGuestCount, bool networkIsObligatory)
        {
            WorkItem = workItem;
            _checkIssueForGuestCount = checkIssueForGuestCount;
            _networkIsObligatory = networkIsObligatory;
        }

        /// <summary>
        /// Raised with HasAntennaTreeIssue when it changes.
        /// </summary>
        public event Action<bool> HasAntennaTreeIssueChanged;

        public AntennaTreeIssues ActiveIssue
        {
            get => Get<AntennaTreeIssues>();
            private set => Set(value);
        }

        public bool HasAntennaTreeIssue => IsIssueState(ActiveIssue);

        /// <summary>
        /// An issue that stops the screen's actions; having no data yet does not.
        /// </summary>
        public bool HasCriticalIssue => HasAntennaTreeIssue && ActiveIssue != AntennaTreeIssues.NoData;

        /// <summary>
        /// Works out the issue again and tells the listeners when whether there is one changed.
        /// </summary>
        public void SetActiveView()
        {
            bool had = HasAntennaTreeIssue;
            ActiveIssue = _networkIsObligatory ? CalculateActiveViewWithObligatoryNetwork() : CalculateActiveViewWithoutObligatoryNetwork();
            RaisePropertyChanged(nameof(HasAntennaTreeIssue));
            RaisePropertyChanged(nameof(HasCriticalIssue));
            if (had != HasAntennaTreeIssue)
            {
                HasAntennaTreeIssueChanged?.Invoke(HasAntennaTreeIssue);
            }
        }

        protected static bool IsIssueState(AntennaTreeIssues issue)
        {
            return issue != AntennaTreeIssues.Default && issue != AntennaTreeIssues.None;
        }

        /// <summary>
        /// The account and the cloud copy: signed in, subscription running, tree in the cloud.
        /// </summary>
        protected virtual AntennaTreeIssues CalculateActiveViewWithoutObligatoryNetwork()
        {
            ICloudSyncService cloud = WorkItem?.RootWorkItem.Services.Get<ICloudSyncService>();
            if (cloud?.IsLoggedIn != true)
            {
                return AntennaTreeIssues.NotLoggedIn;
            }

            IUserProfileService profile = cloud.GetUserProfileService();
            if (profile?.IsExpired == true)
            {
                return profile.IsTrialAccount ? AntennaTreeIssues.TrialExpired : AntennaTreeIssues.SubscriptionExpired;
            }

            if (WorkItem.RootWorkItem.Services.Get<IFileSyncSmkCloudService>() == null)
            {
                return AntennaTreeIssues.NoAntennaTree;
            }

            return AntennaTreeIssues.None;
        }

        /// <summary>
        /// As without the network, but offline comes first.
        /// </summary>
        protected virtual AntennaTreeIssues CalculateActiveViewWithObligatoryNetwork()
        {
            IConnectionManager connection = WorkItem?.RootWorkItem.Services.Get<IConnectionManager>();
            if (connection?.ConnectionState == ConnectionState.Offline)
            {
                return AntennaTreeIssues.Offline;
            }

            return CalculateActiveViewWithoutObligatoryNetwork();
        }

        public virtual void Dispose()
        {
            HasAntennaTreeIssueChanged = null;
            WorkItem = null;
        }
    }
}
