/*
 * Reads the signed-in user's contacts through Microsoft Graph and turns them into contact items
 * and folder groups. GetContactsAsync runs the work on a pool thread: it loads settings, builds
 * browser-login credential options and restores a serialized authentication record when one is
 * stored. It signs in interactively only when no record was restored, and then ListContactsAsync
 * walks the default contact list and each contact folder page by page. Each contact's photo is
 * written to a temp file, and that file's path becomes the contact's Photo value. The stored
 * authentication record lives in the settings object, which PreBrowserAuthenticateAsync fills and
 * Logout clears, while IsNewOutlookUsed reads a registry flag on its own.
 */
using Azure.Identity;
using Azure.Core;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using TaldaTor.Shared.Contacts;
using FTM.Shared.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using OutlookNewContacts.Utils;

namespace OutlookNewContacts
{
    public class OutlookNewContactsService : IOutlookNewContactsService
    {
        /// <summary>
        /// Method returns contact List via MS Graph API via async thread.
        /// </summary>
        public Task<IEnumerable<IContactItem>> GetContactsAsync(CancellationToken ct)
        {
            // Task.Run with ct cancels the work only if cancellation is requested before it
            // starts.
            return Task.Run(() => GetContactsAsyncInternal(ct), ct);
        }

        /// <summary>
        /// Method returns contact List via MS Graph API.
        /// </summary>
        private async Task<IEnumerable<IContactItem>> GetContactsAsyncInternal(CancellationToken ct)
        {
            List<IContactItem> contacts = new List<IContactItem>();

            try
            {
                //Load settings
                using (OutlookNewAPISettings oaSettings = OutlookNewAPISettings.LoadSettings())
                {
                    // A poll interval of zero or less falls back to 30 before it is handed to
                    // ListContactsAsync.
                    int nPoolInterval = oaSettings.PollInterval > 0 ? oaSettings.PollInterval : 30;

                    // used to support new system browser
                    InteractiveBrowserCredentialOptions interactiveBrowserCredentialOptions = await GetInteractiveBrowserCredentialOptionsAsync(oaSettings);

                    InteractiveBrowserCredential credential = new InteractiveBrowserCredential(interactiveBrowserCredentialOptions);
                    // if AuthenticationRecord is loaded from cache (non pre-loaded InteractiveBrowserCredentialOptions)
                    // you do not need to authenticate again
                    if (interactiveBrowserCredentialOptions.AuthenticationRecord == null)
                    {
                        //this authentication leads to 
                        //browser windows must be opened and redirected to Microsoft Integrated Login page.
                        //There you must enter you're windows user account and password
                        //but you migth be redirected back to integrated login page
                        //simply close this default redirected browser window and the initial one will present you the login.
                        await PreBrowserAuthenticateAsync(credential, oaSettings);
                    }

                    // Initialize Graph client
                    GraphServiceClient graphClient = new GraphServiceClient(credential, oaSettings.GraphUserScopes);

                    contacts = await ListContactsAsync(graphClient, credential, nPoolInterval);
                }
            }
            catch (Exception ex)
            {
                // Any failure in settings, sign-in or the Graph calls is written to the console
                // and turns into a null result, so callers must handle null as well as an empty
                // list.
                Console.WriteLine("Failed: {0}", ex.ToString());
                return null;
            }
            return contacts;
        }


        /// <summary>
        /// Get Byte array of profile picture and save it to temp file
        /// </summary>
        private static async Task<string> SaveProfilePictureAsync(string id, Microsoft.Graph.Me.Contacts.Item.Photo.PhotoRequestBuilder photo)
        {
            // Returns the photo's temp file path, or null when there is no request builder or when
            // fetching or writing fails, so a contact without a retrievable photo gets a null
            // Photo.
            if (photo?.Content == null)
                return null;

            try
            {
                using (Stream content = await photo.Content.GetAsync())
                {
                    // The temp file name is based on the contact ID, and this class keeps only the
                    // path and never deletes the file.
                    string fnPicture = FTM.Shared.FileUtils.CreateTempFile(id, ".tmp", false);
                    using (FileStream fs = File.OpenWrite(fnPicture))
                    {
                        content.CopyTo(fs);
                    }
                    return fnPicture;
                }
            }
            catch (Exception)
            {
                //ignore
                return null;
            }
        }


        /// <summary>
        /// List the users contacts
        /// </summary>
        /// <param name="graphClient">GraphServiceClient</param>
        /// <param name="poolInterval">interval for delta link calls</param>
        private static async Task<List<IContactItem>> ListContactsAsync(GraphServiceClient graphClient, Azure.Core.TokenCredential credential, int poolInterval)
        {
            // Builds one flat list. The default list's contacts come first, then that list's
            // folder item, then each contact folder's contacts followed by that folder's item.
            List<IContactItem> contactItems = new List<IContactItem>();


            var result = await graphClient.Me.Contacts.GetAsync();
            ContactCollectionResponse contactPage = result;
            //Step 2
            OutlookNewFolder newFolder = null;

            //Step 3 - Add values from current page
            do
            {
                // Each contact is linked both ways: the folder lists the contact, and the
                // contact's memberships list the folder.
                foreach (Contact contact in contactPage.Value)
                {
                    var workContact = new OutlookNewContact();

                    string fnPicture = await SaveProfilePictureAsync(contact.Id, graphClient.Me.Contacts[contact.Id].Photo);
                    workContact.SetContact(contact, fnPicture);
                    contactItems.Add(workContact);

                    // The default list has no folder object of its own here, so one named Contacts
                    // is made lazily from the first contact's ParentFolderId. With no contacts it
                    // stays null, and no folder item is added.
                    if (newFolder == null)
                        newFolder = new OutlookNewFolder("Contacts", contact.ParentFolderId);
                    newFolder.AddContact(workContact);
                    workContact.AddGroup(newFolder);
                }

                //try next page
                if (!string.IsNullOrEmpty(contactPage.OdataNextLink))
                {
                    // Follows the OData next link. Paging stops when there is no link or when the
                    // next page has no contacts.
                    result = await graphClient.Me.Contacts
                        .WithUrl(contactPage.OdataNextLink).GetAsync();

                    contactPage = result;
                }
                else
                    contactPage = null;
            }
            //continue while there is another page
            while (contactPage?.Value?.Count > 0);

            if (newFolder != null)
                contactItems.Add(newFolder);

            // Folder listing is paged as well. After a page of folders is handled, the next page
            // is fetched from its next link, and the outer loop ends when no link remains or a
            // page is empty.
            ContactFolderCollectionResponse folderContactsList = await graphClient.Me.ContactFolders.GetAsync();
            while (folderContactsList?.Value?.Any() == true)
            {
                //Step 4 - Add values from current page
                foreach (ContactFolder folder in folderContactsList.Value)
                {
                    OutlookNewFolder newFolderItem = new OutlookNewFolder(folder.DisplayName, folder.Id);

                    var folderContactsResult = await graphClient.Me.ContactFolders[folder.Id].Contacts.GetAsync();
                    // Tracks whether this folder produced any contact, so empty folders are left
                    // out of the result.
                    bool bAnyContant = false;
                    do
                    {
                        foreach (Contact folderContact in folderContactsResult.Value)
                        {
                            var workContact = new OutlookNewContact();

                            string fnPicture = await SaveProfilePictureAsync(folderContact.Id, graphClient.Me.Contacts[folderContact.Id].Photo);
                            workContact.SetContact(folderContact, fnPicture);
                            contactItems.Add(workContact);

                            newFolderItem.AddContact(workContact);
                            workContact.AddGroup(newFolderItem);
                            bAnyContant = true;
                        }
                        //Step 5 - Add values from current page
                        //try next page
                        if (!string.IsNullOrEmpty(folderContactsResult.OdataNextLink))
                        {
                            folderContactsResult = await graphClient.Me.ContactFolders[folder.Id].Contacts
                            .WithUrl(folderContactsResult.OdataNextLink).GetAsync();
                        }
                        else
                            folderContactsResult = null;
                    }
                    //continue while there is another page
                    while (folderContactsResult?.Value?.Count > 0);

                    if (bAnyContant)
                        contactItems.Add(newFolderItem);
                }
                folderContactsList = string.IsNullOrEmpty(folderContactsList.OdataNextLink) ? null : await graphClient.Me.ContactFolders.WithUrl(folderContactsList.OdataNextLink).GetAsync();
            }

            return contactItems;
        }


        /// <summary>
        /// Open Microsoft People with default browser
        /// </summary>
        public void OpenContactsDefaultApp(string contactId)
        {
            FTM.Shared.Utils.OpenUrlInBrowser("https://outlook.live.com/people/0/");
        }


        /// <summary>
        /// Check if new outlook is actually used by checking registry key
        /// </summary>
        public bool IsNewOutlookUsed()
        {
            try
            {
                // Returns true only when the UseNewOutlook value under the current user's Outlook
                // preferences key is an integer equal to 1. A missing key, a non-integer value or
                // any exception gives false.
                InstallerLib.IRegistryAccess regOAWebAcc = InstallerLib.RegistryAccessHelper.CreateInstance();
                try
                {
                    regOAWebAcc.OpenSubkey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Default, @"Software\Microsoft\Office\16.0\Outlook\Preferences");
                    {
                        // https://support.microsoft.com/en-us/office/to-use-or-not-to-use-the-new-outlook-for-windows-d66b9623-f292-4117-a5fc-05198375ad55
                        //When "UseNewOutlook" = dword:00000001 outlook is the new version
                        //When "UseNewOutlook" = dword:00000000 outlook is the classic version
                        if (regOAWebAcc.GetKeyValue("UseNewOutlook") is int iVersion)
                        {
                            return iVersion == 1;
                        }
                    }
                }
                finally
                {
                    // The key is closed in finally, so it is released even when a found value
                    // causes an early return.
                    if (regOAWebAcc != null)
                        regOAWebAcc.CloseKey();
                }
            }
            catch
            {
            }
            return false;
        }


        ///<summary> Capture Login credentials information by InteractiveBrowserCredentialOptions</summary>
        private async Task<InteractiveBrowserCredentialOptions> GetInteractiveBrowserCredentialOptionsAsync(OutlookNewAPISettings oaSettings)
        {
            // The options carry the client ID taken out of its SecureString, the tenant, a named
            // persistent token cache and the native-client redirect URI.
            InteractiveBrowserCredentialOptions credentialOptions = new InteractiveBrowserCredentialOptions
            {
                ClientId = SecureStringHelper.DangerousSecureStringToString(oaSettings.ClientId),
                TenantId = oaSettings.TenantId,
                TokenCachePersistenceOptions = new TokenCachePersistenceOptions
                {
                    Name = "msgraph-in-FTM-deltaquery.cache"
                },

                RedirectUri = new Uri("https://login.microsoftonline.com/common/oauth2/nativeclient")
            };

            // A stored record is deserialized from its UTF-8 text. If that fails, the record stays
            // null, which makes the caller run PreBrowserAuthenticateAsync, and that method
            // prompts only when the stored cache length is zero.
            if (oaSettings.AuthRecordCache.Length > 0)
            {
                try
                {
                    using (MemoryStream readCacheStream = new MemoryStream(Encoding.UTF8.GetBytes(SecureStringHelper.DangerousSecureStringToString(oaSettings.AuthRecordCache) ?? string.Empty)))
                    {
                        AuthenticationRecord authenticationRecord =
                            await AuthenticationRecord.DeserializeAsync(readCacheStream);
                        credentialOptions.AuthenticationRecord = authenticationRecord;
                    }
                }
                catch (Exception)
                {
                    credentialOptions.AuthenticationRecord = null;
                }
            }

            return credentialOptions;
        }


        /// <summary> Browser Authentication</summary>
        private async Task PreBrowserAuthenticateAsync(InteractiveBrowserCredential credential,
            OutlookNewAPISettings oaSettings)
        {
            // Signs in through the browser for the settings' Graph scopes and stores the returned
            // authentication record as serialized text in a SecureString, so a later run can
            // restore it and skip the prompt.
            if (oaSettings.AuthRecordCache.Length == 0)
            {
                TokenRequestContext requestContext = new TokenRequestContext(oaSettings.GraphUserScopes);
                AuthenticationRecord authenticationRecord =
                    await credential.AuthenticateAsync(requestContext);

                if (null != authenticationRecord)
                {
                    // If serializing or saving fails, the error is swallowed and the record is
                    // simply not stored.
                    try
                    {
                        using (MemoryStream cacheStream = new MemoryStream())
                        {
                            await authenticationRecord.SerializeAsync(cacheStream);
                            // The stream is rewound after serialization so the reader starts at
                            // the beginning of the record rather than at the end.
                            cacheStream.Position = 0;
                            using (StreamReader cacheReader = new StreamReader(cacheStream))
                            {
                                oaSettings.SaveAuthRecordCache(SecureStringHelper.StringToSecureString(cacheReader.ReadToEnd()));
                                return;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Logout - Delete Authorization cache
        /// </summary>
        public Task Logout(CancellationToken ct = default(CancellationToken))
        {
            // Runs LogoutImpl on a pool thread; ct cancels the task only before it starts.
            return Task.Run(() => { LogoutImpl(ct); }, ct);
        }


        /// <summary>
        /// Logout - Delete Authorization cache
        /// </summary>
        private void LogoutImpl(CancellationToken ct)
        {
            //delete Authorization cache
            using (OutlookNewAPISettings oaSettings = OutlookNewAPISettings.LoadSettings())
            {
                // Only the stored authentication record is removed, so the next GetContactsAsync
                // has nothing to restore and goes through browser sign-in again.
                oaSettings.DeleteAuthRecordCache();
            }
        }
    }
}
