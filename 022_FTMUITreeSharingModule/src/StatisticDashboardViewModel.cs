/*
 * Keeps dashboard counters for a shared tree. Sticky-note counts come from the data manager's
 * sticky note manager, and invitation and guest-activity counts come from the tree vault sharing
 * service's guest list. The constructor subscribes to sticky-note updates, guest collection
 * changes and the "FtmDatabaseClosing" topic, and each handler recomputes its counts into bindable
 * properties. OnActivated calls both handlers directly to fill the counts the first time. The two
 * change subscriptions are dropped when the database closes and again in Dispose.
 */
using FTM.UI.Common.Services;
using FTM.Data;
using FTM.Shared.ViewModels;
using TaldaTor.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    public class StatisticDashboardViewModel : ViewModelBase, IDisposable
    {
        public StatisticDashboardViewModel([ServiceDependency] WorkItem workItem)
        {
            this.WorkItem = workItem;

            this.DataManager.StickyNoteManager.StickyNotesUpdated += SnManager_StickyNotesUpdated;

            // The service is registered on the root work item under its base interface and used
            // here through the derived interface, which carries the guest list and its change
            // event.
            this.TreeVaultSharingService = workItem.RootWorkItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            this.TreeVaultSharingService.GuestCollectionChanged += SharingService_GuestCollectionChanged;

            // The closing notification is delivered on the UI thread, so unsubscribing happens on
            // the same thread that updates the bound properties.
            this.WorkItem.EventTopics["FtmDatabaseClosing"].AddSubscription(this, nameof(this.OnFtmDatabaseClosed), this.WorkItem, ThreadOption.UserInterface);
        }

        private WorkItem WorkItem { get; }

        private ITreeVaultSharingService TreeVaultSharingService { get; }

        /// <summary>
        /// Resolved from the work item's services on every access rather than cached, and null when
        /// the registered data service is not a DataManager.
        /// </summary>
        private DataManager DataManager => this.WorkItem.Services.Get<IDataService>() as DataManager;

        /// <summary>
        /// Only the two change handlers are detached here, so the counters keep their last values
        /// after the database closes; the topic subscription itself is removed in Dispose.
        /// </summary>
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            this.DataManager.StickyNoteManager.StickyNotesUpdated -= SnManager_StickyNotesUpdated;
            this.TreeVaultSharingService.GuestCollectionChanged -= SharingService_GuestCollectionChanged;
        }
        private void SnManager_StickyNotesUpdated(object sender, StickyNotesUpdatedEventArgs e)
        {
            // The sender must be the sticky note manager; OnActivated passes the data manager's
            // manager for this reason.
            var snManager = (FtmStickyNoteManager)sender;
            SN_Uncompleted = snManager.GetUncompletedStickyNoteCount();
            SN_Completed = snManager.GetCompletedStickyNoteCount();
            SN_Available = snManager.GetStickyNoteCount();
            SN_Deleted = snManager.GetDeletedNotesCount();

            // Guest activity depends on which guests authored sticky notes, so it is recomputed
            // whenever the notes change.
            UpdateGuestActivity();
        }

        private void SharingService_GuestCollectionChanged(object sender, EventArgs e)
        {
            if (DataManager == null)
            {
                return;
            }

            this.UpdateGuestActivity();

            // Invitation counts are recomputed only while a database with a contact manager is
            // open; otherwise the previous counts stay.
            var dbContact = DataManager?.NextDB?.DbContactManager;
            if (dbContact == null)
            {
                return;
            }

            var accepted = 0;
            var sent = 0;
            long previousFamilyInvitation = -1;
            int numberOfSentFamiliyInvitation = 0;
            // Sorting puts each contact detail record's rows together, with sent invitations first
            // and then higher Status values first, so the first row of each record is its most
            // advanced entry.
            foreach (var guest in this.TreeVaultSharingService.Guests.OrderBy(x => x.ContactDetailRecordId).ThenByDescending(x => x.InvitationSent).ThenByDescending(x => x.Status))
            {
                // Only the first row of each record is counted. For example, a record with a sent
                // Unknown row and an unsent Unknown row counts once, as sent.
                if (previousFamilyInvitation != guest.ContactDetailRecordId)
                {
                    numberOfSentFamiliyInvitation++;
                    previousFamilyInvitation = guest.ContactDetailRecordId;

                    // Statuses other than those listed add only to the record count.
                    switch (guest.Status)
                    {
                        case FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Unknown:
                            if (guest.InvitationSent)
                            {
                                sent++;
                            }
                            break;
                        case FTM.Shared.TreeVault.ViewerDocument.StatusEnum.InvitationAccepted:
                        case FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Joined:
                            accepted++;
                            break;
                    };
                }
            };

            this.Accepted = accepted;
            this.Sent = sent;
            // NotSent is whatever remains, including unsent Unknown rows and any other status. For
            // example, 4 records with 1 sent and 2 accepted give NotSent = 1.
            this.NotSent = numberOfSentFamiliyInvitation - this.Sent - this.Accepted;
        }
        private void UpdateGuestActivity()
        {
            var visitedEmails = new HashSet<string>(this.DataManager.StickyNoteManager.GetAllCreatorEmails());

            int userNotViewedTree = 0;
            int userViewedTree = 0;
            int stickyNoteAdded = 0;
            // Rows are grouped per guest. A guest counts as having viewed the tree if any of its
            // rows has a view date, and all of its rows' emails are collected.
            var family = this.TreeVaultSharingService.Guests
                .GroupBy(guest => guest.GuestId)
                .Select(guest => (IsTreeViewed: guest.Any(x => x.DocViewedDate != null),
                                        GuestEmails: guest.Select(x => x.PersonEmail)));

            foreach (var user in family)
            {
                // The categories exclude each other, and authoring a sticky note takes priority. A
                // guest who viewed the tree and also added a note is counted only in
                // StickyNoteAdded.
                if ((user.GuestEmails.Intersect(visitedEmails).Any()))
                {
                    stickyNoteAdded++;
                }
                else if (user.IsTreeViewed)
                {
                    userViewedTree++;
                }
                else
                {
                    userNotViewedTree++;
                };
            };

            this.TreeNotViewed = userNotViewedTree;
            this.TreeViewed = userViewedTree;
            this.StickyNoteAdded = stickyNoteAdded;
        }

        /// <summary>
        /// The setter skips Set when the value has not changed.
        /// </summary>
        public int NotSent
        {
            get => this.Get<int>();
            private set
            {
                if (this.Get<int>() != value)
                {
                    this.Set(value);
                }
            }
        }
        public int Sent
        {
            get => this.Get<int>();
            private set
            {
                if (this.Get<int>() != value)
                {
                    this.Set(value);
                }
            }
        }
        public int Accepted
        {
            get => this.Get<int>();
            private set
            {
                if (this.Get<int>() != value)
                {
                    this.Set(value);
                }
            }
        }

        public int NotInvited
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int InvitationSent
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int ConnectedToTheTree
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int InvitationAccepted
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int TreeNotViewed
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int TreeViewed
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int StickyNoteAdded
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int SN_Uncompleted
        {
            get => this.Get<int>();
            private set
            {
                if (this.Get<int>() != value)
                {
                    this.Set(value);
                }
            }
        }

        public int SN_Completed
        {
            get => this.Get<int>();
            private set
            {
                if (this.Get<int>() != value)
                {
                    this.Set(value);
                }
            }
        }

        public int SN_Available
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        public int SN_Deleted
        {
            get => this.Get<int>();
            private set => this.Set(value);
        }

        /// <summary>
        /// Passing null event args is valid because neither handler reads them.
        /// </summary>
        public void OnActivated()
        {
            this.SnManager_StickyNotesUpdated(this.DataManager?.StickyNoteManager, null);

            this.SharingService_GuestCollectionChanged(this.TreeVaultSharingService, null);
        }

        public void Dispose()
        {
            this.DataManager.StickyNoteManager.StickyNotesUpdated -= SnManager_StickyNotesUpdated;
            this.TreeVaultSharingService.GuestCollectionChanged -= SharingService_GuestCollectionChanged;
            // The topic lookup uses null-conditional access, so a missing work item or topic does
            // not stop disposal.
            this.WorkItem?.EventTopics["FtmDatabaseClosing"]?.RemoveSubscription(this, nameof(this.OnFtmDatabaseClosed));
        }
    }
}
