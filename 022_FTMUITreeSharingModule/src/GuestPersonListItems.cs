/*
 * Entries for the list of guests and people whose sticky notes can be shown, each giving a name, a
 * key and a picture through IGuestPersonItem. One shared entry stands for all sticky notes, one
 * entry wraps a sharing guest, and one wraps a person of the tree. Guest and person entries
 * without a photo show a male, female or unknown silhouette picture chosen by sex.
 */
using System.Globalization;
using System.Windows.Media.Imaging;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    public class GuestPersonListAllStickyNotesItem : IGuestPersonItem
    {
        private static IGuestPersonItem _instance;
        /// <summary>
        /// Created on first read and reused afterwards; the private constructor leaves this as the
        /// only way to get one.
        /// </summary>
        public static IGuestPersonItem Instance => _instance ?? (_instance = new GuestPersonListAllStickyNotesItem());

        public string Name => GlobalStrings.AllStickyNotesItemName;

        public string Key => GlobalStrings.AllStickyNotes;

        /// <summary>
        /// Each read builds a new BitmapImage from a pack URI naming an icon in the executing
        /// assembly.
        /// </summary>
        public BitmapSource Picture =>
            new BitmapImage(new System.Uri(
                "pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name +
                ";component/" + "Resources/Images/AllStickyNotes.ico"));

        private GuestPersonListAllStickyNotesItem()
        {
        }
    }

    public class GuestPersonListGuestItem : IGuestPersonItem
    {
        public PersonViewModel Guest { get; }
        public string Name { get; }
        public string Key { get; }

        /// <summary>
        /// The default picture is chosen again on each read while the guest has no picture.
        /// </summary>
        public BitmapSource Picture => Guest.PersonPicture ?? GetDefaultPicture();


        private BitmapSource GetDefaultPicture()
        {
            var genderId = Guest?.PersonSex ?? Sex.Unknown;

            switch (genderId)
            {
                case Sex.Male:
                    return GlobalResources.male_blue.ToBitmapSource();
                case Sex.Female:
                    return GlobalResources.female_pink.ToBitmapSource();
                default:
                    break;
            }

            return GlobalResources.silhouette_unknown_connectWS.ToBitmapSource();
        }

        public GuestPersonListGuestItem(PersonViewModel guest)
        {
            Guest = guest;

            // The converter's result can be null, and Name then stays null.
            Name = GuestNameFormConverter.Instance.Convert(guest.PersonName, typeof(string), GuestNameFormConverter.FL, CultureInfo.InvariantCulture)?.ToString();
            // The contact detail record id keeps guests with the same name apart: an empty name
            // and record 7 give "_7".
            Key = $"{Name ?? string.Empty}_{Guest.ContactDetailRecordId}";
        }
    }

    /// <summary>
    /// A person of the tree whose sticky notes are listed. Notes on no person of the tree (their
    /// person id resolves to none) share one entry, which collects their ids.
    /// </summary>
    public class GuestPersonListPersonItem : IGuestPersonItem
    {
        private readonly System.Collections.Generic.List<int> _ids = new System.Collections.Generic.List<int>();

        public IPerson Person { get; }
        public string Name { get; }
        public string Key { get; }
        public BitmapSource Picture { get; }

        public GuestPersonListPersonItem(IPerson person)
        {
            Person = person;
            // An entry with no person shows the Unknown text, and its key is that text alone.
            Name = person?.Name?.ToString() ?? GlobalStrings.Unknown;
            // The id keeps people with the same name apart: "Ann Lee" with id 42 gives "Ann Lee_42".
            Key = person == null ? Name : $"{Name}_{(int)person.ID}";
            var thumbnail = person?.Photo?.Thumbnail;
            // The picture is fixed when the entry is built; a thumbnail is preferred over the
            // sex-based pictures.
            Picture = thumbnail != null ? thumbnail.ToBitmapSource()
                : person?.Sex == Sex.Male ? GlobalResources.male_blue.ToBitmapSource()
                : person?.Sex == Sex.Female ? GlobalResources.female_pink.ToBitmapSource()
                : GlobalResources.silhouette_unknown_connectWS.ToBitmapSource();
        }

        /// <summary>
        /// Ignores an id already held, so each id appears once.
        /// </summary>
        public void AddId(int personId)
        {
            if (!_ids.Contains(personId))
            {
                _ids.Add(personId);
            }
        }

        /// <summary>
        /// The person ids of the notes this entry stands for.
        /// </summary>
        public System.Collections.Generic.IEnumerable<int> GetIds() => Person == null ? _ids.ToArray() : new[] { (int)Person.ID };
    }
}
