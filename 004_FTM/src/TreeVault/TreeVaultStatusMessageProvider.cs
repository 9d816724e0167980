/*
 * Turns tree vault conditions into status messages and publishes them on the work item's
 * StatusUpdate event topic. Each Notify method builds a specific FtmStatusMessage. Where the
 * message offers an action, it attaches a callback that runs a work item command, opens a URL or
 * raises the UpdateTreeVaultSync topic. UpdateStatus moves the publish onto the main form's UI
 * thread when it is called from elsewhere, so the Notify methods may run on background threads.
 */
using System;
using FTM.Data.DF.DataObjectProvider;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.TreeVault;
using FTM.Sync;
using LocationProvider = TaldaTor.Shared.LocationConfiguration.LocationProvider;
using SMK = global::Sync.SMK;

namespace FTM.TreeVault
{
    public class TreeVaultStatusMessageProvider : ITreeVaultStatusMessageProvider
    {
        private readonly WorkItem _workItem;

        public TreeVaultStatusMessageProvider(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public void NotifyServiceUnavailable()
        {
            var msg = new FtmStatusMessage(FtmStatusType.Error, string.Empty, GlobalStrings.UploadToTreeVaultFailedTitle, null, false, true);
            UpdateStatus(msg);
        }

        public void NotifyLoginReminder(ITreeVaultSettings settings)
        {
            var onUpload = new Action(() =>
            {
                // The command is looked up when the user acts on the message, not when the message
                // is built.
                _workItem.Commands["LoginWindowTreeVault"].Execute();
            });

            var msg = new FtmTreeVaultChangesNotUploadedMessage(settings, onUpload);
            UpdateStatus(msg);
        }

        public void NotifyNotSourceTree(ITreeVaultSettings settings)
        {
            var onCreate = new Action(CreateAntennaTree);
            var onOpen = new Action(OpenAntennaTree);
            var msg = new FtmTreeVaultNotSourceTreeMessage(settings, onCreate, onOpen);
            UpdateStatus(msg);
        }

        public void NotifyNoSourceTree(ITreeVaultSettings settings)
        {
            var onCreate = new Action(CreateAntennaTree);
            var msg = new FtmTreeVaultNoSourceTreeMessage(settings, onCreate);
            UpdateStatus(msg);
        }

        /// <summary>
        /// Continues only when the data service is a Data.DataManager that has settings; otherwise
        /// the action does nothing.
        /// </summary>
        private void CreateAntennaTree()
        {
            var dataManager = _workItem.Services.Get<IDataService>() as Data.DataManager;

            var settings = dataManager?.Settings;

            if (settings == null)
            {
                return;
            }

            // The reset happens before the event fires, so it is already in place when
            // UpdateTreeVaultSync handlers run.
            settings.ResetTreeVaultAutoBackup();

            var args = new SMK.TreeVaultEventArgs
            {
                HasToBeUploaded = true,
            };

            // Fired on the root work item with global scope, with HasToBeUploaded set to request
            // an upload.
            _workItem.RootWorkItem.EventTopics["UpdateTreeVaultSync"].Fire(this, args, _workItem, PublicationScope.Global);
        }

        /// <summary>
        /// Reopens the file reported by IExistenceOriginalFileWatcher through the root
        /// OpenFtmDatabase command. Nothing happens if that command is not a MyCommand or no path
        /// is known.
        /// </summary>
        private void OpenAntennaTree()
        {
            IExistenceOriginalFileWatcher existenceOriginalFileWatcher = _workItem.Services.Get<IExistenceOriginalFileWatcher>();
            if (_workItem.RootWorkItem.Commands["OpenFtmDatabase"] is MyCommand cmdOpenFtmDatabase)
            {
                if (!string.IsNullOrEmpty(existenceOriginalFileWatcher?.OriginalFilePath))
                {
                    var args = new EventArgs<string>(existenceOriginalFileWatcher.OriginalFilePath);
                    cmdOpenFtmDatabase.Execute(args);
                }
            }
        }

        [Obsolete("Old implementation of media upload to TreeVault")]
        public void NotifyIsMediaAllowedChanged()
        {
            var msg = new FtmUpgradeTreeVaultMediaPlanStatusMessage(ManageTreeVaultSubscription);
            UpdateStatus(msg);
        }

        public void NotifyStorageUpgradeRequired()
        {
            var cmdMessageText = GlobalStrings.UpgradeStorageRequiredStatusMessageText;
            // The two integers are passed to the link message as given; the methods below repeat
            // this with other values.
            var msg = new FtmTreeVaultLinkStatusMessage(cmdMessageText, 104, 10, ManageTreeVaultSubscription);
            UpdateStatus(msg);
        }

        public void NotifyStorageUpgradeImpossible()
        {
            // The URL is read from the current LocationProvider when the link is used, not when
            // the message is built.
            void LearnMore() => Utils.OpenUrlInBrowser(LocationProvider.Current.TreeVaultLearnMoreAboutSubscripton.AbsoluteUri);

            var cmdMessageText = GlobalStrings.UpgradeStorageImpossibleStatusMessageText;
            var msg = new FtmTreeVaultLinkStatusMessage(cmdMessageText, 119, 13, LearnMore);
            UpdateStatus(msg);
        }

        public void NotifyAboutToExpire()
        {
            var cmdMessageText = GlobalStrings.AboutToExpireStatusMessageText;
            var msg = new FtmTreeVaultLinkStatusMessage(cmdMessageText, 72, 13, ManageTreeVaultSubscription);
            UpdateStatus(msg);
        }

        public void NotifyTrialExpired()
        {
            var cmdMessageText = GlobalStrings.ExpiredStatusMessageText;
            var msg = new FtmTreeVaultLinkStatusMessage(cmdMessageText, 71, 13, ManageTreeVaultSubscription);
            UpdateStatus(msg);
        }

        private void ManageTreeVaultSubscription()
        {
            _workItem.Commands["ManageTreeVaultSubscription"].Execute();
        }


        private void UpdateStatus(FtmStatusMessage msg)
        {
            // BeginInvoke queues the publish and returns at once, so callers off the UI thread do
            // not wait for subscribers; on the UI thread, subscribers run before UpdateStatus
            // returns.
            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.BeginInvoke(new Action(() => _workItem.EventTopics["StatusUpdate"].Fire(null,
                    new EventArgs<FtmStatusMessage>(msg), _workItem, PublicationScope.Global)));
            }
            else
            {
                _workItem.EventTopics["StatusUpdate"].Fire(null,
                    new EventArgs<FtmStatusMessage>(msg), _workItem, PublicationScope.Global);
            }
        }
    }
}
