/*
 * Chooses a display name for a sticky note's author by falling back through several sources. It
 * tries the contact's full name first, then the note's Author when that name is empty or the
 * "unknown" placeholder. If the result is blank it uses the person's name, then the author email.
 */
namespace FTM.UI.TreeSharingModule.Helpers
{
    using Data;
    using Data.DB;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using TaldaTor.Shared.Properties;

    public static class StickyNoteHelper
    {
        public static string GetStickyNoteOwnerName(IPerson person, IStickyNote stickyNote, IDbContact contact)
        {
            PersonName contactName = null;
            if (contact?.ContactDetail != null)
            {
                contactName = new PersonName(contact.ContactDetail.GivenName, contact.ContactDetail.FamilyName, contact.ContactDetail.NameSuffix);
            }

            string name = contactName?.ToString();
            // A contact with no names can render as the unknown-person resource string, which
            // counts as missing here.
            if (string.IsNullOrEmpty(name) || name?.Equals(Resources.PersonNameUnknown) == true)
            {
                name = stickyNote.Author;
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                // AuthorEmail is used only when the person or its name is null; an empty person
                // name is returned as is.
                name = person?.Name?.ToString() ?? stickyNote.AuthorEmail;
            }

            return name;
        }
    }
}
