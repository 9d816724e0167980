using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Contacts
{
    /// <summary>
    /// A person of an address book.
    /// </summary>
    public interface IContact : IContactItem, IDisposable
    {
        IName Name { get; }

        DateTime? Birthday { get; }

        /// <summary>
        /// The picture: a file path or a stream, as the provider gives it; null when none.
        /// </summary>
        object Photo { get; }

        IEnumerable<IEmailAddress> EmailAddresses { get; }

        IEnumerable<string> Phones { get; }

        string Note { get; }
    }
}
