/*
 * Exposes a contact's name parts by reading them from the wrapped Contact on each access, so later
 * changes to that contact show through.
 */
using System.Text;
using TaldaTor.Shared.Contacts;
using Windows.ApplicationModel.Contacts;

namespace WinPeopleContacts.Model
{
    public class PeopleContactName : IName
    {
        private Contact _originalContact;

        public PeopleContactName(Contact pContact)
        {
            _originalContact = pContact;
        }

        public string First { get { return _originalContact.FirstName; } }

        public string Last { get { return _originalContact.LastName; } }

        /// <summary>
        /// returns the complete display name
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Joins prefix, first, middle, last and suffix with single spaces, skipping any
                // part that is null or whitespace. Each appended part carries a trailing space,
                // which is dropped when the suffix is blank. For example, prefix "Dr", first "Ann"
                // and last "Lee" give "Dr Ann Lee". When every part is blank the result is an
                // empty string, since sb.Length is 0 and nothing is removed.
                StringBuilder sb = new StringBuilder();
                string t = _originalContact.HonorificNamePrefix;
                if (!string.IsNullOrWhiteSpace(t))
                    sb.Append(t + " ");

                t = _originalContact.FirstName;
                if (!string.IsNullOrWhiteSpace(t))
                    sb.Append(t + " ");

                t = _originalContact.MiddleName;
                if (!string.IsNullOrWhiteSpace(t))
                    sb.Append(t + " ");

                t = _originalContact.LastName;
                if (!string.IsNullOrWhiteSpace(t))
                    sb.Append(t + " ");

                t = _originalContact.HonorificNameSuffix;
                if (!string.IsNullOrWhiteSpace(t))
                    sb.Append(t + " ");
                else if (sb.Length > 0)
                    sb.Length--;

                return sb.ToString();
            }
        }
    }
}
