using System;
using System.Windows.Media.Imaging;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Views.ViewGuestDetails
{
    /// <summary>
    /// A guest's details as edited in the details panel: every value as it now stands, the
    /// changed one among them.
    /// </summary>
    public class GuestInfoChangedEventArgs : EventArgs
    {
        public GuestInfoChangedEventArgs(string newName, IDate newBirthDate, BitmapSource newPhoto, ContactItem newContact, string newNotes, string newPhones)
        {
            NewName = newName;
            NewBirthDate = newBirthDate;
            NewPhoto = newPhoto;
            NewContact = newContact;
            NewNotes = newNotes;
            NewPhones = newPhones;
        }

        public string NewName { get; }

        public IDate NewBirthDate { get; }

        public BitmapSource NewPhoto { get; }

        /// <summary>
        /// The e-mail chosen for the guest (Id -1: one typed in, not yet saved).
        /// </summary>
        public ContactItem NewContact { get; }

        public string NewNotes { get; }

        /// <summary>
        /// The guest's phone numbers, comma-separated.
        /// </summary>
        public string NewPhones { get; }
    }
}
