using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Contacts
{
    /// <summary>
    /// A contact with what matching it against the tree's people needs beyond its name and
    /// e-mails: its sex and its birth date as far as known.
    /// </summary>
    public interface IContactWithGender : IContact
    {
        Sex Gender { get; }

        /// <summary>
        /// The birth date as far as known (year, month and day may each be missing); null: none.
        /// </summary>
        IDate PersonBirthday { get; }
    }
}
