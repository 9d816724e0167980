using System;
using System.Collections.Generic;
using FTM.Shared;
using FTM.UI.Extra.Registration.ViewModels;
using Xunit;

namespace FTM.Tests
{
    public class ExtraTests
    {
        [Fact]
        public void PasswordManagerKeepsASavedPasswordOnlyOnceTheSignInIsConfirmed()
        {
            // An empty store cannot be read back (the password manager starts afresh then);
            // it is put back as an empty one.
            IDictionary<string, IDictionary<string, (string user, DateTime time)>> before;
            try
            {
                before = Settings.Default.PasswordManagerStorage;
            }
            catch (ArgumentNullException)
            {
                before = new Dictionary<string, IDictionary<string, (string user, DateTime time)>>();
            }
            try
            {
                var manager = new PasswordManager { LoginDomain = "extra-test" };
                manager.SavePassword("ann", "secret");
                Assert.Equal(string.Empty, manager.GetPassword("ann"));
                Assert.Empty(manager.GetLogins());

                manager.OnCredentialConfirmed();
                Assert.Equal("secret", manager.GetPassword("ann"));
                Assert.Equal(new[] { "ann" }, manager.GetLogins());

                manager.LoginDomain = "other";
                Assert.Equal(string.Empty, manager.GetPassword("ann"));
            }
            finally
            {
                Settings.Default.PasswordManagerStorage = before;
                Settings.Default.Save();
            }
        }
    }
}
