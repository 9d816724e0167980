/*
 * IContact whose every property getter throws NotSupportedException, so any read of its data fails
 * at runtime; Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Contacts;

namespace WinPeopleContacts
{
    /// <summary>
    /// Describes all common properties of a Contact
    /// </summary>
    public class WinPeopleContact : IContact
    {
        /// <summary>
        /// The exception is thrown on each get, not at construction, so creating an instance
        /// succeeds and only reading its members fails.
        /// </summary>
        public IEnumerable<IEmailAddress> EmailAddresses { get => throw new NotSupportedException(); }

        public IName Name { get => throw new NotSupportedException(); }

        public DateTime? Birthday { get => throw new NotSupportedException(); }

        public object Photo { get => throw new NotSupportedException(); }

        public IEnumerable<IContactGroup> Memberships { get => throw new NotSupportedException(); }

        public IEnumerable<string> Phones { get => throw new NotSupportedException(); }

        public string ProviderID { get => throw new NotSupportedException(); }

        public ContactProvider Provider { get => throw new NotSupportedException(); }

        public string Note { get => throw new NotSupportedException(); }

        public void Dispose()
        {
        }
    }
}
