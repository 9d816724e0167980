/*
 * Builds fixed sign-in settings and keeps an authentication record cache in one value of the
 * current user's 32-bit registry view. LoadSettings is the entry point: it sets tenant, scope and
 * poll interval, unprotects the client id, then reads the stored cache. SaveAuthRecordCache and
 * DeleteAuthRecordCache write that value back, either protected or emptied, and bring the
 * in-memory AuthRecordCache in line. Dispose releases only the client id.
 */
using FTM.Shared.Helpers;
using InstallerLib;
using Microsoft.Win32;
using System;
using System.Security;

using SharedFTMSecure;

namespace OutlookNewContacts.Utils
{
    internal class OutlookNewAPISettings : IDisposable
    {
        /// <summary>
        /// The read, save and delete paths all use this value name, so they touch the same entry.
        /// </summary>
        protected static readonly string RCKey = "woln_recordCache";

        public SecureString ClientId { get; private set; }
        public string TenantId { get; private set; }
        public string[] GraphUserScopes { get; private set; }
        public int PollInterval { get; private set; }
        public SecureString AuthRecordCache { get; private set; }

        public static OutlookNewAPISettings LoadSettings()
        {
            OutlookNewAPISettings settings = new OutlookNewAPISettings();
            settings.TenantId = "consumers";
            settings.GraphUserScopes = new string[] { "contacts.readwrite" };
            settings.PollInterval = 30; // Valeur par défaut
            settings.ClientId = SecureStringHelper.StringToSecureString(SecureUtils.UnPrivatizeSMK("E1IIY1Gj6TMRtAw21u2V5cwzydpVSuc2HXm/xZOHNgas6tX/mBeVly2jH0j1g8sQ", false, false));
            settings.AuthRecordCache = GetAuthRecordCache();
            return settings;
        }

        /// <summary>
        /// A failure opening or reading the key falls back to an empty string. That string still
        /// goes through UnPrivatizeSMK with the same flags the save path uses.
        /// </summary>
        private static SecureString GetAuthRecordCache()
        {
            string cache = String.Empty;
            try
            {
                IRegistryAccess rawHkcu = RegistryAccessHelper.CreateInstance();
                rawHkcu.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, RegistryManager.GetFTMSubKey());
                try
                {
                    // The empty default covers a value that is absent.
                    cache = rawHkcu.GetKeyValue(RCKey, String.Empty).ToString();
                }
                finally
                {
                    // Closing in finally releases the key even when the read throws.
                    rawHkcu.CloseKey();
                }
            }
            catch
            {
                cache = string.Empty;
            }

            return SecureStringHelper.StringToSecureString(SecureUtils.UnPrivatizeSMK(cache, true, false));
        }

        public void SaveAuthRecordCache(SecureString cache)
        {
            try
            {
                IRegistryAccess rawHkcu = RegistryAccessHelper.CreateInstance();
                // Unlike the read path's OpenSubkey, this uses CreateSubkey, so the key need not
                // already exist.
                rawHkcu.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, RegistryManager.GetFTMSubKey());
                try
                {
                    // The secret becomes a plain string only to be protected with the flags the
                    // read path reverses. A null result is stored as an empty string.
                    rawHkcu.SetKeyValue(RCKey, SecureUtils.PrivatizeSMK(SecureStringHelper.DangerousSecureStringToString(cache), true, false) ?? string.Empty, RegistryValueKind.String);
                    // The in-memory copy changes only after the registry write succeeds.
                    AuthRecordCache = cache;
                }
                finally
                {
                    rawHkcu.CloseKey();
                }
            }
            catch (Exception)
            {
                // On failure the in-memory cache becomes empty instead of holding the unsaved
                // value.
                AuthRecordCache = SecureStringHelper.StringToSecureString(string.Empty);
            }
        }

        public void DeleteAuthRecordCache()
        {
            try
            {
                IRegistryAccess rawHkcu = RegistryAccessHelper.CreateInstance();
                rawHkcu.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, RegistryManager.GetFTMSubKey());
                try
                {
                    // The value is overwritten with an empty string, not removed, and
                    // GetAuthRecordCache reads that back as an empty cache.
                    rawHkcu.SetKeyValue(RCKey, string.Empty, RegistryValueKind.String);
                }
                finally
                {
                    rawHkcu.CloseKey();
                }
            }
            catch
            {
            }
            finally
            {
                // This runs even when the write failed, so the in-memory cache is cleared in every
                // case.
                AuthRecordCache = SecureStringHelper.StringToSecureString(string.Empty);
            }
        }

        /// <summary>
        /// Only ClientId is disposed and nulled; AuthRecordCache is not.
        /// </summary>
        public void Dispose()
        {
            ClientId?.Dispose();
            ClientId = null;
        }
    }
}
