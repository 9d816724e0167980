/*
 * Handles three jobs for the controller: a duplicate-person prompt after a person is added, a
 * command that opens an online link, and reopening a tree file. CheckDuplicatePerson asks the
 * NextDB person manager for a likely duplicate and skips pairs that DidUserConfirmNotDuplicate
 * reports. It then asks the user and either raises MergeTwoPeople or stores the pair in
 * notDuplicates. OnReopenFtmFile checks sync state before it closes and reopens the database.
 * CheckFileOpened probes a file for reading, then tries a read-write handle unless the file is
 * read-only or is a local file without write permission.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Win32;
using FTM.Charting.Shared;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Import;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Services;
using FTM.Sync;
using FTM.UI;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Extra;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Sync.SMK;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Timers;


namespace FTM
{
    public partial class FTMController : Microsoft.Practices.SmartClient.Library.WorkItemController, IMsgLoopProcessor
    {
        /// <summary>
        /// Check if there is a duplicate person for the new one
        /// </summary>
        internal bool CheckDuplicatePerson(IPerson person)
        {
            // Stays false unless the user accepts the merge, and is returned by every path, so
            // false covers "no duplicate", "declined" and "skipped".
            var result = false;

            // While CommandManager.Executing is set, nothing is looked up or shown, and the method
            // returns false.
            if (!CommandManager.Executing)
            {
                if (person.Birth == null || person.Birth.Date == null)
                {
                    // We do not check unknown birth date
                    return result;
                }

                // Any exception from the lookup, the dialogs or the event is swallowed. If
                // MergeTwoPeople.Raise throws, result has already been set to true and is returned
                // as such.
                try
                {
                    // The person is reloaded from NextDB by ID, cast to int, so
                    // FindDuplicatePerson receives the stored record rather than the IPerson
                    // passed in.
                    var todup = _dbManager.NextDB.DbPersonManager.Get((int)person.ID);
                    var dup = _dbManager.NextDB.DbPersonManager.FindDuplicatePerson(todup);

                    // A null result means no candidate was found and the method returns false.
                    if (dup != null)
                    {
                        if (!DidUserConfirmNotDuplicate(person.ID, (PersonID)dup.ID))
                        {
                            // The candidate is fetched again through _dbManager.People to get an
                            // IPerson whose spouse and parents can be named in the message.
                            var duplicate = _dbManager.People.Get(dup.ID);
                            // When ValidateSelectedPerson rejects the pair, no merge is offered; a
                            // warning is shown instead and result stays false.
                            if (_dbManager.ValidateSelectedPerson(person, duplicate))
                            {
                                string message;

                                // Branches are tried in order, so the spouse wins over parents.
                                // For example, a candidate with a spouse and both parents gets the
                                // spouse message, and one with only a mother gets the one-parent
                                // format with her name.
                                if (duplicate.Spouse != null)
                                {
                                    // is married/partner
                                    message = string.Format(GlobalStrings.DuplicatePersonWithSpouseMessageFormat,
                                            person.Name.ToString(),
                                            duplicate.Name.ToString(),
                                            duplicate.Spouse.Name.ToString());
                                }
                                else if (duplicate.Father != null && duplicate.Mother != null)
                                {
                                    // is son/daughter with two parents
                                    message = string.Format(GlobalStrings.DuplicatePersonWithParentsMessageFormat,
                                            person.Name.ToString(),
                                            duplicate.Name.ToString(),
                                            duplicate.Father.Name.ToString(),
                                            duplicate.Mother.Name.ToString());
                                }
                                else if (duplicate.Father != null)
                                {
                                    // known father only
                                    message = string.Format(GlobalStrings.DuplicatePersonWithOneParentMessageFormat,
                                            person.Name.ToString(),
                                            duplicate.Name.ToString(),
                                            duplicate.Father.Name.ToString());
                                }
                                else if (duplicate.Mother != null)
                                {
                                    // known mother only
                                    message = string.Format(GlobalStrings.DuplicatePersonWithOneParentMessageFormat,
                                            person.Name.ToString(),
                                            duplicate.Name.ToString(),
                                            duplicate.Mother.Name.ToString());
                                }
                                else
                                {
                                    // no other info
                                    message = string.Format(GlobalStrings.DuplicatePersonDefaultMessageFormat,
                                        person.Name.ToString(),
                                        duplicate.Name.ToString());
                                }

                                // The modal Yes/No dialog blocks until the user answers. Any
                                // answer other than Yes is treated as "not a duplicate".
                                var dlgresult = System.Windows.Forms.MessageBox.Show(message, GlobalStrings.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                                if (dlgresult == System.Windows.Forms.DialogResult.Yes)
                                {
                                    result = true;

                                    // The tuple holds the new person first and the existing
                                    // duplicate second; subscribers receive it in that order.
                                    MergeTwoPeople.Raise(this, new EventArgs<Tuple<IPerson, IPerson>>(Tuple.Create<IPerson, IPerson>(person, duplicate)));
                                }
                                else
                                {
                                    // Do not show new person data as duplicate of the selected one
                                    notDuplicates.Add(new KeyValuePair<PersonID, PersonID>(person.ID, duplicate.ID));
                                }
                            }
                            else
                            {
                                // This branch is reached only when ValidateSelectedPerson returned
                                // false.
                                var message = GlobalStrings.DuplicatePersonRelatedMessage;
                                System.Windows.Forms.MessageBox.Show(message, GlobalStrings.Warning, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Bound to the "ViewMoreLink" command, so it runs when that command fires rather than
        /// through a direct call.
        /// </summary>
        [CommandHandler("ViewMoreLink")]
        public void ViewMoreLink(object sender, EventArgs e)
        {
            // Only open url on network connected
            var connectionManager = WorkItem.Services.Get<IConnectionManager>(true);
            // Any state other than Online shows the no-network alert and stops before the locator
            // service is asked.
            if (connectionManager.ConnectionState != ConnectionState.Online)
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
                return;
            }
            // If there is no endpoint, or its location is empty, an information message is shown
            // instead of opening a browser.
            var endPoint = WorkItem.Services.Get<ILocatorService>(true).GetEndpoint(Services.Location.MoreLink, null);
            if (endPoint != null && !String.IsNullOrEmpty(endPoint.Location))
            {
                Utils.OpenUrlInBrowser(endPoint.Location.ToString());
            }
            else
            {
                MessageBox.Show(Properties.Resources.NotConnectedMessage, Properties.Resources.NotConnectedCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region event handlers implementation

        /// <summary>
        /// ThreadOption.UserInterface delivers the event on the UI thread, which the message boxes
        /// and database reopen below rely on.
        /// </summary>
        [EventSubscription("ReopenFtmFile", ThreadOption.UserInterface)]
        public void OnReopenFtmFile(object sender, EventArgs<string> e)
        {
            var cms = WorkItem.Services.Get<ISmkCloudTreeUploadService>();

            // When this returns false, the reopen is abandoned before anything is closed, so the
            // current tree stays open.
            if (!CheckFileSyncState.CheckSyncAndAskUserToCancel(WorkItem, _workingSyncService, GlobalStrings.OpenFile, GlobalStrings.CancelUploading_Message, GlobalStrings.StopAndOpen, cms))
                return;

            // The null check comes after the sync prompt, so a null path can still cause that
            // prompt to appear first.
            if (e == null || e.Data == null)
                return;

            try
            {
                // The current database is closed before the path in e.Data is opened.
                CloseFtmDatabase(false);
                OpenFtmDatabase(e.Data, false, true);
            }
            catch (IOException ex)
            {
                // The warning is shown over the first open form and the IOException is then thrown
                // again to the caller.
                MessageBox.Show(Application.OpenForms[0], GlobalStrings.RestartFTMAndTryAgain, GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                throw ex;
            }
        }

        private void CheckFileOpened(string ftmFileName)
        {
            //The code below throws an exception if the file is already opened.
            //It is here to validate that the file is readable and also to try and open it in Read Mode
            FileUtils.TryOpenFile(ftmFileName, FileAccess.Read, FileShare.Read);

            // True only for a local file without write permission; a network file never makes this
            // true, whatever its permissions.
            var fileOnNetwkAndHasNoWritePerm = !Shared.FileUtils.IsNetworkFile(ftmFileName) && !FileUtils.HasWritePermissionOnFile(ftmFileName);
            // Reads the file's attributes and tests only the ReadOnly flag.
            var fileIsReadOnly = (File.GetAttributes(ftmFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            if (fileOnNetwkAndHasNoWritePerm || fileIsReadOnly)
            {
                // In either case only the read probe has run and no read-write handle is taken.
                return;
            }

            //The code below opens the file to seize it from other programs
            FileUtils.TryOpenFile(ftmFileName, FileAccess.ReadWrite, FileShare.Read);
        }
        #endregion
    }
}
