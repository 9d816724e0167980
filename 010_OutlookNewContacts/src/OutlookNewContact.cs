/*
 * Maps a Microsoft Graph Contact onto the shared contact interface. SetContact copies the name
 * parts, birthday, notes, ID, photo path, e-mail addresses and phone numbers into properties that
 * outside code can only read, and AddGroup records the folders the contact belongs to. The service
 * fills a new instance through SetContact first and then links it to its folder, so until
 * SetContact runs every property except Memberships is null.
 */
using Microsoft.Graph.Models;
using TaldaTor.Shared.Contacts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OutlookNewContacts
{
    public class OutlookNewContact : IContact
    {
        /// <summary>
        /// Filled only through AddGroup; Memberships hands out this same list, so later additions
        /// show through it.
        /// </summary>
        private readonly List<IContactGroup> _memberships = new List<IContactGroup>();
        public OutlookNewContact()
        {
        }

        public void SetContact(Contact contact, object photo)
        {
            // The Graph Generation value fills the suffix slot, and the prefix is always empty.
            Name = new OutlookNewContactName(contact.DisplayName, string.Empty, contact.GivenName, contact.Surname, contact.MiddleName, contact.Generation);
            if (contact.Birthday != null)
                Birthday = contact.Birthday.Value.UtcDateTime;
            Note = contact.PersonalNotes;
            ProviderID = contact.Id;
            Photo = photo;
            if (contact.EmailAddresses?.Any() == true)
            {
                List<IEmailAddress> emailList = new List<IEmailAddress>();
                foreach (EmailAddress email in contact.EmailAddresses)
                {
                    emailList.Add(new OutlookNewEmail()
                    {
                        Address = email.Address
                    });
                }
                EmailAddresses = emailList;
            }
            else
                EmailAddresses = new List<IEmailAddress>();
            // Phones come out in a fixed order of home, then mobile, then business, so home [h1],
            // mobile m and business [b1, b2] give [h1, m, b1, b2]. When there is nothing to copy,
            // an empty list is used, so Phones and EmailAddresses are never null after SetContact.
            if (contact.HomePhones?.Any() == true || !string.IsNullOrEmpty(contact.MobilePhone) || contact.BusinessPhones?.Any() == true)
            {
                List<string> phonesList = new List<string>();
                if (contact.HomePhones?.Any() == true)
                    phonesList.AddRange(contact.HomePhones);
                if (!string.IsNullOrEmpty(contact.MobilePhone))
                    phonesList.Add(contact.MobilePhone);
                if (contact.BusinessPhones?.Any() == true)
                    phonesList.AddRange(contact.BusinessPhones);
                Phones = phonesList;
            }
            else
                Phones = new List<string>();
        }


        public IName Name { get; private set; }
        public DateTime? Birthday { get; private set; }
        public object Photo { get; private set; }
        public IEnumerable<IContactGroup> Memberships => _memberships;

        internal void AddGroup(IContactGroup group)
        {
            _memberships.Add(group);
        }

        public IEnumerable<IEmailAddress> EmailAddresses { get; private set; }
        public IEnumerable<string> Phones { get; private set; }
        public string Note { get; private set; }

        public string ProviderID { get; private set; }
        public ContactProvider Provider => ContactProvider.apcOutlookNw;

        public void Dispose()
        {
        }
    }
}
