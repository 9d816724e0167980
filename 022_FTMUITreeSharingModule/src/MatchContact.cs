/*
 * Adapts one invited guest, given either as a guest group list item or as a single
 * PersonViewModel, into an IContactWithGender that a contact matcher can compare with tree people.
 * Both constructors parse the name into parts, turn a partial birth date into a DateTime and wrap
 * any known email addresses. Members with no source stay null or empty, and Provider always
 * reports Vault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    internal class MatchContact : IContactWithGender
    {
        /// <summary>
        /// Holds one address string exactly as given, with no validation or normalisation.
        /// </summary>
        internal class MatchEmailAddress : IEmailAddress
        {
            public string Address { get; }

            public MatchEmailAddress(string emailAddress)
            {
                this.Address = emailAddress;
            }
        }

        internal class MatchName : IName
        {
            public MatchName()
            {
                this.GivenName = this.FamilyName = this.Suffix = string.Empty;
            }

            /// <summary>
            /// NameAuthority splits the full name into given, family and suffix parts. DoMatching
            /// catches NameParseException while this contact is built, and that search then ends
            /// with no proposal.
            /// </summary>
            public MatchName(string matchContactName)
            {
                IPersonName pname = new NameAuthority().ParseName(matchContactName);
                this.GivenName = pname.GivenName;
                this.FamilyName = pname.FamilyName;
                this.Suffix = pname.NameSuffix;
            }

            public string GivenName { get; }
            public string FamilyName { get; }
            public string Suffix { get; }
            /// <summary>
            /// Display name, prefix and middle name are never filled, so a matcher sees only the
            /// three parsed parts.
            /// </summary>
            public string DisplayName { get { return string.Empty; } }
            public string Prefix { get { return string.Empty; } }
            public string MiddleName { get { return string.Empty; } }
        }

        public MatchContact(IGuestGroupListItem matchContact)
        {
            Name = new MatchName(matchContact.PersonName);
            Gender = matchContact.PersonSex;
            PersonBirthday = matchContact.PersonBirthdate;
            var birthDayDate = matchContact.PersonBirthdate;
            // Birthday needs at least a year, and a missing month or day becomes 1: a date with
            // only the year 1950 gives 1 January 1950. Without a year, Birthday stays null while
            // PersonBirthday keeps the raw date.
            if (birthDayDate != null)
            {
                if (birthDayDate.Year != null)
                {
                    Birthday = new DateTime(birthDayDate.Year.Value,
                        birthDayDate.Month ?? 1,
                        birthDayDate.Day ?? 1);
                }
            }
            // One address is taken from each contact entry's InvitationSource. If Contacts is
            // null, EmailAddresses is null rather than empty.
            EmailAddresses = matchContact.Contacts?.Select(c => new MatchEmailAddress(c.InvitationSource)).ToArray();
        }

        /// <summary>
        /// Gender is not set here and keeps its default Sex value. An empty or null email leaves
        /// EmailAddresses null.
        /// </summary>
        public MatchContact(PersonViewModel matchContact)
        {
            Name = new MatchName(matchContact.PersonName);
            PersonBirthday = matchContact.PersonBirthdate;
            var birthDayDate = matchContact.PersonBirthdate;
            if (birthDayDate != null)
            {
                if (birthDayDate.Year != null)
                {
                    Birthday = new DateTime(birthDayDate.Year.Value,
                        birthDayDate.Month ?? 1,
                        birthDayDate.Day ?? 1);
                }
            }

            if (!string.IsNullOrEmpty(matchContact.PersonEmail))
                EmailAddresses = new MatchEmailAddress[] { new MatchEmailAddress(matchContact.PersonEmail) };
        }

        public IName Name { get; }
        public Sex Gender { get; }
        public DateTime? Birthday { get; }
        public IDate PersonBirthday { get; }
        public IEnumerable<IEmailAddress> EmailAddresses { get; }
        public object Photo { get { return null; } }
        public IEnumerable<IContactGroup> Memberships { get { return Enumerable.Empty<IContactGroup>(); } }
        public IEnumerable<string> Phones { get { return Enumerable.Empty<string>(); } }
        /// <summary>
        /// ProviderID and Note are never assigned and read as null.
        /// </summary>
        public string ProviderID { get; }
        public ContactProvider Provider { get { return ContactProvider.Vault; } }
        public string Note { get; }
        public void Dispose() { }
    }
}
