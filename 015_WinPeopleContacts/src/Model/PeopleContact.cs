/*
 * Adapts a Windows Contact into the shared IContact shape. The constructor copies emails, phones,
 * the id, a name wrapper and the first complete birthday up front. The thumbnail reference is kept
 * and is only copied into memory the first time Photo is read. Group memberships start empty; the
 * contact manager fills them through MembershipsInternal, and the public Memberships view shows
 * the same list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using TaldaTor.Shared.Contacts;
using Windows.ApplicationModel.Contacts;
using Windows.Storage.Streams;
using System.IO;

namespace WinPeopleContacts.Model
{
    public class PeopleContact : IContact
    {
        /// <summary>
        /// Kept from the source contact; when the contact has no thumbnail this is null and Photo
        /// stays null.
        /// </summary>
        private IRandomAccessStreamReference _thumbnail;
        /// <summary>
        /// Cache for the copied image; once set, later Photo reads return this same stream without
        /// opening the thumbnail again.
        /// </summary>
        private MemoryStream _loadedThumbnail;
        /// <summary>
        /// Same list that Memberships returns, so groups added here are visible through the public
        /// property.
        /// </summary>
        internal IList<IContactGroup> MembershipsInternal { get; } = new List<IContactGroup>();

        public PeopleContact(Contact pContact)
        {
            EmailAddresses = pContact.Emails.Select(em => new PeopleEmail() { Address = em.Address }).ToList();
            Name = new PeopleContactName(pContact);

            // Only birthdays with year, month and day all set qualify, so one stored as day 3,
            // month 5 with no year is skipped. When several qualify, the first in ImportantDates
            // order wins; when none do, Birthday stays null.
            var birthdays = pContact
                .ImportantDates
                .Where(id =>
                    id.Kind == ContactDateKind.Birthday &&
                    id.Day.HasValue &&
                    id.Month.HasValue &&
                    id.Year.HasValue)
                .Select(id => new DateTime(id.Year.Value, (int)id.Month.Value, (int)id.Day.Value));

            if (birthdays.Any())
                Birthday = birthdays.First();

            Phones = pContact.Phones.Select(ph => ph.Number).ToList();
            _thumbnail = pContact.Thumbnail;
            ProviderID = pContact.Id;
        }

        public IEnumerable<IEmailAddress> EmailAddresses { get; }

        public IName Name { get; }

        public DateTime? Birthday { get; }

        public object Photo
        {
            get
            {
                // is not initialized
                if (_loadedThumbnail == null && _thumbnail != null)
                {
                    // Runs the async copy on the thread pool and blocks the caller until it
                    // finishes, so the getter returns a stream that is already loaded.
                    _loadedThumbnail = Task.Run(LoadThumbnail).Result;
                }

                return _loadedThumbnail;
            }
        }

        private async Task<MemoryStream> LoadThumbnail()
        {
            if (_thumbnail == null)
            {
                return null;
            }

            using (IRandomAccessStreamWithContentType imageStream = await _thumbnail.OpenReadAsync())
            {
                imageStream.Seek(0);
                // The image size is passed as the initial capacity; the stream still grows if more
                // bytes arrive.
                MemoryStream pic = new MemoryStream((int)imageStream.Size);
                Windows.Storage.Streams.Buffer b = new Windows.Storage.Streams.Buffer(1024);

                // read all bytes from input and copy them to the output stream
                while (imageStream.CanRead && imageStream.Position < imageStream.Size)
                {
                    // Each pass reads up to 1024 bytes into b, and b.Length then holds the count
                    // actually read, so only that many bytes are copied out.
                    await imageStream.ReadAsync(b, b.Capacity, InputStreamOptions.None);
                    if (b.Length > 0)
                    {
                        using (DataReader reader = DataReader.FromBuffer(b))
                        {
                            for (int i = 0; i < b.Length; i++)
                            {
                                pic.WriteByte(reader.ReadByte());
                            }
                        }
                    }
                }

                // go to start position
                pic.Position = 0;
                return pic;
            }
        }

        public IEnumerable<IContactGroup> Memberships
        {
            get
            {
                return this.MembershipsInternal;
            }
        }

        public IEnumerable<string> Phones { get; }

        public string ProviderID { get; }

        public ContactProvider Provider
        {
            get { return ContactProvider.WinPeople; }
        }

        public string Note { get; }

        public void Dispose()
        {
        }
    }
}
