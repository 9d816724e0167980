using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.Sort
{
    /// <summary>
    /// The links of one media file, sorted by the title of what each is linked to (person,
    /// relationship, citation, master source; a fact's link by the fact's owner).
    /// </summary>
    public interface IMediaLinksSortedByOwnerList : IDisposable
    {
        int Count { get; }
        MediaLinkData this[int index] { get; }

        /// <summary>
        /// Takes one more hold on the list; each holder disposes it once.
        /// </summary>
        void AddRef();

        /// <summary>The index of the first link to the fact, or -1.</summary>
        int FindFirstFactIndex(int factId);

        /// <summary>The index of the first link to the citation, or -1.</summary>
        int FindFirstCitationIndex(int citationId);

        /// <summary>The index of the first link to the person (or to one of the person's facts), or -1.</summary>
        int FindFirstPersonIndex(int personId);
    }

    /// <summary>
    /// One link of a media file: what it is linked to (type and id), and the fact when the link
    /// is a fact's.
    /// </summary>
    public class MediaLinkData
    {
        public int MediaFileId { get; set; }
        public Type OwnerType { get; set; }
        public int OwnerId { get; set; }

        /// <summary>0 when the link is not a fact's.</summary>
        public int FactId { get; set; }

        public string OwnerTitle { get; set; }
    }

    internal class MediaLinksSortedByOwnerList : IMediaLinksSortedByOwnerList
    {
        private readonly List<MediaLinkData> _links;

        public MediaLinksSortedByOwnerList(IEnumerable<MediaLinkData> links)
        {
            _links = links.OrderBy(l => l.OwnerTitle, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        public int Count => _links.Count;

        public MediaLinkData this[int index] => _links[index];

        public int FindFirstFactIndex(int factId) => _links.FindIndex(l => l.FactId == factId);

        public int FindFirstCitationIndex(int citationId) => _links.FindIndex(l => l.OwnerType == typeof(TaldaTor.Shared.Interfaces.ICitation) && l.OwnerId == citationId);

        public int FindFirstPersonIndex(int personId) => _links.FindIndex(l => l.OwnerType == typeof(TaldaTor.Shared.Interfaces.IPerson) && l.OwnerId == personId);

        private int _holders = 1;

        public void AddRef()
        {
            System.Threading.Interlocked.Increment(ref _holders);
        }

        public void Dispose()
        {
            if (System.Threading.Interlocked.Decrement(ref _holders) == 0)
            {
                _links.Clear();
            }
        }
    }
}
