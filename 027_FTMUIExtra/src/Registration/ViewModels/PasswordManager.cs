/*
 * Remembers passwords per login domain, keeping for each login its password and the UTC time it
 * was saved, and persists the whole map in Settings. LoginDomain must be set before lookups.
 * SavePassword only stages a pair; it is written when OnCredentialConfirmed is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FTM.Shared;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class PasswordManager : IPasswordManager
    {
        private readonly IDictionary<string, IDictionary<string, (string password, DateTime savedTime)>> _storage;
        private string _domain;
        private string _lastLogin;
        private string _lastPassword;

        public PasswordManager()
        {
            // If the stored setting is missing or cannot be read, an empty map is used instead.
            _storage = GetStorage() ?? new Dictionary<string, IDictionary<string, (string password, DateTime savedTime)>>();
        }

        public string LoginDomain
        {
            get => _domain;
            set
            {
                _domain = value;
                // Creating an empty inner map for a new non-empty domain lets GetLogins and
                // GetPassword index _storage[_domain] without a missing-key failure.
                if (!string.IsNullOrEmpty(_domain) && !_storage.ContainsKey(_domain))
                {
                    _storage[_domain] = new Dictionary<string, (string password, DateTime savedTime)>();
                }
            }
        }

        private static IDictionary<string, IDictionary<string, (string password, DateTime savedTime)>> GetStorage()
        {
            try
            {
                return Settings.Default.PasswordManagerStorage;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The most recently saved logins come first. With no domain set, the result is an empty
        /// array.
        /// </summary>
        public string[] GetLogins()
        {
            return !string.IsNullOrEmpty(_domain)
                ? _storage[_domain].OrderByDescending(x => x.Value.savedTime).Select(x => x.Key).ToArray()
                : new string[0];
        }

        public string GetPassword(string login)
        {
            if (string.IsNullOrEmpty(_domain)) return string.Empty;
            return _storage[_domain].TryGetValue(login, out var result) ? result.password : string.Empty;
        }

        public void SavePassword(string login, string password)
        {
            _lastLogin = login;
            _lastPassword = password;
        }

        public void OnCredentialConfirmed()
        {
            if (_lastLogin == null || _lastPassword == null) return;
            if (string.IsNullOrEmpty(_domain)) return;

            // This overwrites any existing entry for the login and refreshes its timestamp. The
            // staged pair is then cleared, so a repeated confirmation saves nothing.
            _storage[_domain][_lastLogin] = (_lastPassword, DateTime.UtcNow);
            Settings.Default.PasswordManagerStorage = _storage;
            Settings.Default.Save();
            _lastLogin = null;
            _lastPassword = null;
        }
    }
}
